/*
 * Hands out GameObjects built from a prefab, reusing any pooled object whose IReusableObject
 * component reports isReusable before creating a new one. New instances are parented under the
 * pool, put on its layer and passed to Identify. A prefab instance without IReusableObject is
 * replaced in the pool by an empty object that carries EmptyReusableObject. CleanPool destroys
 * every pooled object after one fixed update and empties the list.
 */
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SimpleObjectPool : BaseScript
{
    [SerializeField] private GameObject reusableObjectPrefab;

    private List<GameObject> objectPool = new List<GameObject>();

    private bool IsReusableObjectExists
    {
        get {
            // Objects lacking IReusableObject never count as reusable.
            return objectPool.Exists(_obj => {
                IReusableObject _iReusableObject = _obj.GetComponent<IReusableObject>();
                if (_iReusableObject != null) {
                    return _iReusableObject.isReusable;
                } else {
                    return false;
                }
            });
        }
    }

    private GameObject ReusableObject
    {
        get {
            List<GameObject> reusableObjectList =
                objectPool.Where(_obj => {
                    IReusableObject _iReusableObject = _obj.GetComponent<IReusableObject>();
                    if (_iReusableObject != null) {
                        return _iReusableObject.isReusable;
                    } else {
                        return false;
                    }
                }).ToList();
            // Returns the first match in pool order; indexing throws when nothing matches, so
            // GetObject checks IsReusableObjectExists first.
            return reusableObjectList[0];
        }
    }

    public GameObject GetObject()
    {
        GameObject _gameObject = null;
        // GetObject does not change isReusable, so the next call hands back the same object until
        // that object sets its own flag false.
        if (IsReusableObjectExists)
        {
            _gameObject = ReusableObject;
        }
        else
        {
            // LookRotation(Vector3.forward) is the identity rotation.
            GameObject prefabGameObject = Instantiate(reusableObjectPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            NGUITools.SetLayer(prefabGameObject, gameObject.layer);
            prefabGameObject.transform.parent = transform;
            prefabGameObject.transform.Identify();
            IReusableObject _iReusableObject = prefabGameObject.GetComponent<IReusableObject>();
            if (_iReusableObject != null)
            {
                _gameObject = prefabGameObject;
            }
            else
            {
                _gameObject = this.GetEmptyGameObject();
            }
            objectPool.Add(_gameObject);
        }
        return _gameObject;
    }

    private GameObject GetEmptyGameObject()
    {
        GameObject emptyObject = new GameObject();
        emptyObject.AddComponent<EmptyReusableObject>();
        NGUITools.SetLayer(emptyObject, gameObject.layer);
        emptyObject.transform.parent = transform;
        emptyObject.transform.Identify();

        // Returns a clone of the configured template, not the template itself.
        return Instantiate(emptyObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
    }

    public Coroutine CleanPool()
    {
        // Returns the coroutine so a caller can yield on it until the pool is cleared.
        return StartCoroutine(CleanPool_Inner());
    }

    private IEnumerator CleanPool_Inner()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        objectPool.ForEach(_go => {
            // Unity's Destroy takes effect at the end of the frame, so the objects still exist
            // when the list is cleared.
            Destroy(_go);
        });
        objectPool.Clear();
    }
}
