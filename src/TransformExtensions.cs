/*
 * Transform helpers: null-safe GameObject access, a reset of the local transform, destroying or
 * listing direct children, a fixed character scale, and setters that change one position axis
 * while keeping the other two.
 */
using UnityEngine;

/// <summary>
/// Transform拡張メソッド集
/// </summary>
public static class TransformExtensions
{
	public static GameObject GetGameObject(this Transform thisValue)
	{
		// A null Transform yields null instead of throwing.
		return (thisValue != null) ? thisValue.gameObject : null;
	}

	/// <summary>
	/// ローカル座標変換のための不可逆関数
	/// </summary>
	public static void Identify(this Transform thisValue)
	{
		// Afterwards the object sits on its parent's origin, with no rotation and unit scale.
		thisValue.localPosition = UnityEngine.Vector3.zero;
		thisValue.localRotation = UnityEngine.Quaternion.identity;
		thisValue.localScale = UnityEngine.Vector3.one;
	}

    /// <summary>
    /// 取得したすべての子Objectを破壊してから切り離す。
    /// </summary>
	public static void DestroyAllChildren(this UnityEngine.Transform thisValue)
	{
		// Object.Destroy is deferred until the end of the frame, so childCount does not change
		// inside the loop and every child is visited. DetachChildren then unparents them at once,
		// leaving childCount at 0.
		for (int i = 0; i < thisValue.childCount; i++) {
			UnityEngine.Object.Destroy((thisValue.GetChild(i)).gameObject);
		}
		thisValue.DetachChildren();
	}

    /// <summary>
    /// The GameObjects of the direct children, without their own children.
    /// </summary>
	public static System.Collections.Generic.List<GameObject> GetChildrenWithoutGrandchildren(this Transform thisValue)
	{
		var children = new System.Collections.Generic.List<GameObject>();
		// Only direct children are collected, in sibling order.
		for (int i = 0; i < thisValue.childCount; i++) {
			children.Add(thisValue.GetChild(i).gameObject);
		}
		return children;
	}

    /// <summary>
    /// SNR002でのAssetを等倍表示にするための拡大率を与える
    /// </summary>
    /// <param name="thisValue"></param>
    public static void NormalizeChrBaseScale(this Transform thisValue)
    {
        const float normalizeScaleParameter = 0.392f;
        // This sets each axis to 1/0.392, about 2.551. It replaces the existing scale rather than
        // multiplying it.
        thisValue.localScale = Vector3.one * ( 1 / normalizeScaleParameter );
    }

	#region Position
	public static void SetPositionX(this Transform thisValue, float x)
	{
		// Transform.position returns a copy, so a whole new vector is built and assigned back.
		Vector3 p = new UnityEngine.Vector3(x, thisValue.position.y, thisValue.position.z);
		thisValue.position = p;
	}
	public static void SetPositionY(this Transform thisValue, float y)
	{
		UnityEngine.Vector3 p = new Vector3(thisValue.position.x, y, thisValue.position.z);
		thisValue.position = p;
	}
	public static void SetPositionZ(this Transform thisValue, float z)
	{
		UnityEngine.Vector3 p = new Vector3(thisValue.position.x, thisValue.position.y, z);
		thisValue.position = p;
	}
	#endregion
	
	#region LocalPosition
	public static void SetLocalPositionX(this Transform thisValue, float x)
	{
		// The same pattern as the world setters, applied to localPosition, which is relative to
		// the parent.
		Vector3 p = new UnityEngine.Vector3(x, thisValue.localPosition.y, thisValue.localPosition.z);
		thisValue.localPosition = p;
	}
	public static void SetLocalPositionY(this Transform thisValue, float y)
	{
		UnityEngine.Vector3 p = new Vector3(thisValue.localPosition.x, y, thisValue.localPosition.z);
		thisValue.localPosition = p;
	}
	public static void SetLocalPositionZ(this Transform thisValue, float z)
	{
		UnityEngine.Vector3 p = new Vector3(thisValue.localPosition.x, thisValue.localPosition.y, z);
		thisValue.localPosition = p;
	}
	#endregion	
}
