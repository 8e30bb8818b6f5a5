/*
 * Base class for UI parts that initialise themselves after Start. Awake caches the transform and
 * clears the ready flag. Start launches WaitForInitialize, which calls the overridable Initialize
 * once per frame for up to 30 frames until it returns true, and exposes the result through
 * Initialized. Send forwards a message by name to TargetGameObj, or to every active object under
 * it when IncludeChildren is set. The class also repeats UIBase's child lookup and vector
 * tolerance helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 初期化処理はStartで実行したあとフラグ立てて
/// 任意で Inからやる方策 待つ方策 AutoにやるかStartでこっちから呼ぶか
/// ParentからChildを呼ぶ方策　ChildからParentを呼ぶ方策
/// </summary>
public class UIPartsBase : MonoBehaviour
{
    protected Transform MyTransform;
    /// <summary>
    /// Message target for Send. If left empty, it becomes this object on the first send and stays
    /// set.
    /// </summary>
    public GameObject TargetGameObj;
    protected bool _Initialized = false;
    /// <summary>
    /// When true, Send reaches TargetGameObj and all its active descendants instead of only
    /// TargetGameObj.
    /// </summary>
    public bool IncludeChildren;

    public bool Initialized { get { return _Initialized; } }

    protected virtual void Awake()
    {
        MyTransform = transform;
        // Reset here so that Initialized reads false until WaitForInitialize succeeds.
        _Initialized = false;
    }

    protected virtual void Start()
    {
        StartCoroutine(WaitForInitialize());
    }

    protected virtual void FixedUpdate()
    {
        // This guard only ends the base body, so overrides need their own check of _Initialized.
        if (!_Initialized) { return; }
    }

    protected virtual Boolean Initialize()
    {
        // The default succeeds at once, so WaitForInitialize finishes within Start's own frame.
        return true;
    }

    protected IEnumerator WaitForInitialize()
    {
        // Makes up to 30 attempts, one per frame. For example, an Initialize that first succeeds
        // on its fifth call sets the flag four frames after Start, and 30 failures log a warning.
        for (Int32 i = 0; i < 30; i++)
        {
            _Initialized = Initialize();
            if (_Initialized) { break; }
            yield return null;
        }
        if (!_Initialized)
        {
            Debug.LogWarning("[UIPartsBase]初期化失敗" + name);
        }
        yield break;
    }

    /// <summary>
    /// スクリプト参照系
    /// </summary>
    /// <param name="_path"></param>
    /// <param name="_trans"></param>
    /// <returns></returns>

    protected virtual Boolean TryGetChild(String _path, out Transform _trans)
    {
        // The path is relative to this transform, and a null result returns false.
        _trans = transform.FindChild(_path);
        if (_trans == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false when either the path or the component is missing, with _trans null in both
    /// cases.
    /// </summary>
    protected virtual Boolean TryGetChildComponent<TYPE>(String _path, out TYPE _trans) where TYPE : Component
    {
        Transform findTrans = transform.FindChild(_path);
        if (findTrans == null)
        {
            _trans = null;
            return false;
        }
        _trans = findTrans.GetComponent<TYPE>();
        if (_trans == null)
        {
            return false;
        }
        return true;
    }

    protected virtual Boolean TryGetChild(Transform _targetTrans, String _path, out Transform _trans)
    {
        // Same lookup as above, starting from _targetTrans.
        _trans = _targetTrans.FindChild(_path);
        if (_trans == null)
        {
            return false;
        }
        return true;
    }

    protected virtual Boolean TryGetChildComponent<TYPE>(Transform _targetTrans, String _path, out TYPE _trans) where TYPE : Component
    {
        Transform findTrans = _targetTrans.FindChild(_path);
        if (findTrans == null)
        {
            _trans = null;
            return false;
        }
        _trans = findTrans.GetComponent<TYPE>();
        if (_trans == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ベクトルの比較を行っています。9割がた合っていれば良しとする
    /// </summary>

    protected virtual Boolean IsNearlyVector(Vector3 _targetPos, Vector3 _myPos, float reminder = 1f)
    {
        // Passes only if each axis differs by at most reminder. For example, with reminder 1,
        // (2,0,0) vs (3,0,0) passes and (3.5,0,0) fails.
        Boolean ret = true;
        if (Math.Abs(_targetPos.x - _myPos.x) > reminder) { ret = false; }
        if (Math.Abs(_targetPos.y - _myPos.y) > reminder) { ret = false; }
        if (Math.Abs(_targetPos.z - _myPos.z) > reminder) { ret = false; }

        return ret;
    }

    protected virtual void Send(String functionName)
    {
        if (!enabled) { return; }             // 非アクティブなら実行しない

        if (String.IsNullOrEmpty(functionName)) { return; }
        // An empty target defaults to this object and stays that way for later calls.
        if (TargetGameObj == null) { TargetGameObj = gameObject; }
        if (IncludeChildren)
        {
            // The result includes TargetGameObj itself and, by default, skips inactive objects, so
            // each active object in the tree gets the message once.
            Transform[] objs = TargetGameObj.GetComponentsInChildren<Transform>();
            for (Int32 i = 0, imax = objs.Length; i < imax; i++)
            {
                Transform trans = objs[i];
                // In the children branch the sender's GameObject is passed as the argument, while
                // the single-target branch passes null. In both branches, receivers need not
                // exist.
                trans.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            TargetGameObj.SendMessage(functionName, null, SendMessageOptions.DontRequireReceiver);
        }
    }

}
