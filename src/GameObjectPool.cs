/*
 * Pools GameObjects in named groups on a singleton component. Put appends an object to its group
 * and parents it under the pool. Get removes and returns the first entry in the list, and
 * HasGameObject reports whether a group has any entries. Every access goes through
 * GetObjectCacheList, which creates the group when needed and drops destroyed objects first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameObjectをプールしておくシングルトンコンポーネント。
/// </summary>
public class GameObjectPool : MonoBehaviour {

	public static GameObjectPool instance {
		get {
			return SingletonComponentContainer.GetInstance<GameObjectPool>();
		}
	}

	Dictionary <string, List <GameObject>> objectCacheListDict = new Dictionary <string, List <GameObject>>(); 
	
	List <GameObject> GetObjectCacheList (string groupName)	{
		if (objectCacheListDict.ContainsKey (groupName) == false) {
			objectCacheListDict [groupName] = new List<GameObject>();
		}

		// Unity's bool conversion treats destroyed objects as false, so they are purged here
		// before anything is counted or taken.
		objectCacheListDict[groupName].RemoveAll(aObjectCache => aObjectCache == false);

		return objectCacheListDict[groupName];
	}

	public T Get<T>(string groupName) where T : Component
	{
		return Get (groupName).SafeGetComponent<T> ();
	}

	public GameObject Get (string groupName) {
		var list = this.GetObjectCacheList (groupName);
		
		// An empty group throws ArgumentOutOfRangeException, so check HasGameObject first.
		var gameObj = list [0];
		list.RemoveAt (0);
		return gameObj;
	}

	/// <summary>
	/// オブジェクトを参照から外す
	/// </summary>
	public void Put (string groupName, GameObject gameObject) {
		var list = this.GetObjectCacheList (groupName);
		list.Add (gameObject);
		gameObject.SetParent (this);
	}

	public bool HasGameObject (string groupName) {
		var list = this.GetObjectCacheList (groupName);
		return list.Count > 0;
	}
}
