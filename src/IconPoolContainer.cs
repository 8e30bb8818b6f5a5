using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Icon pool container.
/// </summary>
public class IconPoolContainer : MonoBehaviour
{
    /// <summary>
    /// The pool container.
    /// </summary>
    GameObject _poolContainer;

    /// <summary>
    /// アイコンのオブジェクトプールのキャッシュを作ります.
    /// </summary>
    private List<PlayerHeroGridIcon> iconCacheList = new List<PlayerHeroGridIcon>();

    /// <summary>
    /// IconPoolContainer属性はSingletonなので、毎回IconPoolManagerを呼ばなくていい.
    /// </summary>
    public static IconPoolContainer instance
    {
        get
        {
            return SingletonComponentContainer.GetInstance<IconPoolContainer>();
        }
    }

    /// <summary>
    /// Gets the pool container.
    /// </summary>
    /// <value>The pool container.</value>
    GameObject poolContainer
    {
        get
        {
            if (_poolContainer == null)
            {
                _poolContainer = new GameObject("CacheContainer");
                // The container is inactive, so pooled icons under it are hidden without having
                // SetActive called on each one.
                _poolContainer.SetActive(false);
                _poolContainer.transform.parent = transform;
            }
            return _poolContainer;
        }
    }

    /// <summary>
    /// Gets the cache.
    /// </summary>
    /// <returns>The cache.</returns>
    public PlayerHeroGridIcon GetIconCache()
    {
        if (iconCacheList.Count == 0)
        {
            return null;
        }
        // Icons are handed out first-in first-out. Nothing checks for duplicates, so putting the
        // same icon twice would let it be handed out twice.
        var result = iconCacheList[0];
        iconCacheList.RemoveAt(0);
        return result;
    }

    /// <summary>
    /// Puts the cache.
    /// </summary>
    /// <param name="icon">Icon to cache.</param>
    public void PutIconCache(PlayerHeroGridIcon icon)
    {
        iconCacheList.Add(icon);
        icon.transform.parent = poolContainer.transform;
    }

    /// <summary>
    /// Determines whether this instance has icon cacha.
    /// </summary>
    /// <returns><c>true</c> if this instance has icon cacha; otherwise, <c>false</c>.</returns>
    public bool HasIconCacha()
    {
        return iconCacheList.Count > 0;
    }
}
