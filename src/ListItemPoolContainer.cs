/*
 * Shared pool, reached through SingletonComponentContainer, that parks unused list items and
 * separators under an inactive child object so they can be reused instead of instantiated. Put
 * adds an entry to its list and reparents it to the hidden container; Get removes and returns the
 * oldest entry, or null when the list is empty. Clear destroys the pooled entries and the
 * container.
 */
using UnityEngine;
using System.Collections.Generic;


public class ListItemPoolContainer : MonoBehaviour
{
	GameObject _poolContainer;
	
	List<ListItemBase> listItemCacheList = new List<ListItemBase>();
	// セパレーターはListItemBaseの継承ではないため、GameObject格納
	List<GameObject> listItemSeparatorList = new List<GameObject>();
	
	public static ListItemPoolContainer instance {
		get { 
			return SingletonComponentContainer.GetInstance<ListItemPoolContainer>();
		}
	}
	
	GameObject poolContainer
	{
		get {
			if( _poolContainer == null)
			{
				_poolContainer = new GameObject("ListItemCacheContainer");
				// An inactive parent hides every pooled child in the hierarchy without changing
				// the children's own active flags.
				_poolContainer.SetActive(false);
				_poolContainer.transform.parent = transform;
			}
			return _poolContainer;
		}
	}
	
	public ListItemBase GetListItemCache()
	{
		if(listItemCacheList.Count == 0){return null;}

		return GetCache( listItemCacheList );
	}
	
	public GameObject GetListItemSeparatorCache()
	{
		if(listItemSeparatorList.Count == 0){return null;}

		return GetCache( listItemSeparatorList );
	}
	
	public void PutListItemCache( ListItemBase listItem )
	{
		PutCache(listItemCacheList,listItem,listItem.gameObject.transform );
	}
	
	public void PutSeparatorCache( GameObject listItem )
	{
		PutCache(listItemSeparatorList,listItem,listItem.gameObject.transform );
	}
	
	public void Clear(){
		for (int i = 0; i < listItemSeparatorList.Count; i++) {
			GameObject.Destroy(listItemSeparatorList[i]);
		}
		for (int i = 0; i < listItemCacheList.Count; i++) {
			GameObject.Destroy(listItemCacheList[i]);
		}
		listItemSeparatorList.Clear();
		listItemCacheList.Clear();
		if(_poolContainer != null)
		{
			Destroy(_poolContainer);
		}
	}
	
	void PutCache<T>( List<T> list , T item , Transform t )
	{
		// Null items are ignored and not pooled.
		if( item != null && poolContainer != null)
		{
			list.Add(item);
			t.parent = poolContainer.transform;
		}
	}
	
	T GetCache<T>( List<T> list )
	{
		// First in, first out: the first entry put in is the first given back. Both public getters
		// check for an empty list before calling here.
		var item = list[0];
		list.RemoveAt(0);
		return item;
	}
}
