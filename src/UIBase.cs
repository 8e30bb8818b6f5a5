/*
 * Base class for UI windows. Awake caches the UIPanel on the same object, and Show and Hide toggle
 * the whole GameObject. OnOpenUI and OnCloseUI are coroutines that by default just call Show or
 * Hide and end at once, so subclasses can replace them with animated versions. The other Unity
 * callbacks are empty virtual hooks, and the class also offers child lookup helpers and a per-axis
 * vector tolerance check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class UIBase : MonoBehaviour {
	/// <summary>
	/// このウィンドウのパネル
	/// </summary>
    [NonSerialized]
	public UIPanel g_Panel;
    [NonSerialized]
	public Boolean Initialized;


	protected virtual void Awake()
	{
		// g_Panel is null when no UIPanel is present. Subclasses that override Awake must call the
		// base version to get it.
		g_Panel = GetComponent<UIPanel>();
	}
	protected virtual void Start()
	{
	}

	protected virtual void FixedUpdate()
	{

	}
	protected virtual void LateUpdate()
	{

	}
	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}
	protected virtual void OnDestroy()
	{
		
	}

	/// <summary>
	/// ウィンドウを非表示にします
	/// </summary>
	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ウィンドウを表示します
	/// </summary>
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// ウィンドウが開くときのコルーチンです。必要に応じてオーバーライドすると、ウィンドウが開くときの挙動を定義することができます。
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerator OnOpenUI()
	{
		// The window is active before the coroutine's first step returns, and no frame is waited.
		Show();
        yield break;
	}

	/// <summary>
	/// ウィンドウが閉じるときのコルーチンです。必要に応じてオーバーライドすると、ウィンドウが閉じるときの挙動を定義することができます。
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerator OnCloseUI()
	{
		Hide();
        yield break;
	}

	/// <summary>
	/// ウィンドウパーツ内のGameObjectを参照するのに便利なメソッド
	/// </summary>

	protected virtual Boolean TryGetChild(String _path, out Transform _trans)
	{
		// FindChild takes a slash-separated path relative to this transform, and false means
		// nothing exists at that path.
		_trans = transform.FindChild(_path);
		if (_trans == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false both when the path is missing and when the found child lacks the component,
	/// and _trans is null in both cases.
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

	/// <summary>
	/// Same lookup as above, but starting from _targetTrans instead of this transform.
	/// </summary>
	protected virtual Boolean TryGetChild(Transform _targetTrans, String _path, out Transform _trans)
	{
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
	protected virtual Boolean IsNearlyVector(Vector3 _targetVec, Vector3 _myVec, float reminder = 1f)
	{
		// Passes only if each axis differs by at most reminder (default 1). For example, (0,0,0)
		// vs (1,0.5,0) passes, while (1.1,0,0) fails.
		Boolean ret = true;
        if (Math.Abs(_targetVec.x - _myVec.x) > reminder) { ret = false; }
        if (Math.Abs(_targetVec.y - _myVec.y) > reminder) { ret = false; }
        if (Math.Abs(_targetVec.z - _myVec.z) > reminder) { ret = false; }

		return ret;
	}
}
