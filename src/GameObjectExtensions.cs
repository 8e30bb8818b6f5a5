using UnityEngine;

/// <summary>
/// GameObject拡張メソッド集
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The component of the type on the object, added when it has none.
	/// </summary>
	public static T SafeGetComponent<T>(this GameObject thisValue) where T : Component
	{
		T component = thisValue.GetComponent<T>();
		return (component != null) ? component : thisValue.AddComponent<T>();
	}

	public static T SafeGetComponent<T>(this Component thisValue) where T : Component
	{
		return thisValue.gameObject.SafeGetComponent<T>();
	}

	/// <summary>
	/// Destroys the first component of the type on the component's object.
	/// </summary>
	public static void RemoveComponent<T>(this Component thisValue) where T : Component
	{
		T component = thisValue.GetComponent<T>();
		if (component != null) {
			Object.Destroy(component);
		}
	}

	/// <summary>
	/// Destroys every component of the type on the object.
	/// </summary>
	public static void RemoveComponents<T>(this GameObject thisValue) where T : Component
	{
		foreach (T component in thisValue.GetComponents<T>()) {
			Object.Destroy(component);
		}
	}

	public static void RemoveComponents<T>(this Component thisValue) where T : Component
	{
		thisValue.gameObject.RemoveComponents<T>();
	}

	/// <summary>
	/// Puts the object under the given component's transform.
	/// </summary>
	public static void SetParent(this GameObject thisValue, Component parent)
	{
		thisValue.transform.parent = (parent != null) ? parent.transform : null;
	}

	/// <summary>
	/// The parent's GameObject, or null at the top of the hierarchy.
	/// </summary>
	public static GameObject GetParent(this GameObject thisValue)
	{
		return thisValue.transform.parent.GetGameObject();
	}

	public static GameObject GetParent(this Component thisValue)
	{
		return thisValue.gameObject.GetParent();
	}

	/// <summary>
	/// The GameObject of the child at the index under the object's transform.
	/// </summary>
	public static GameObject GetChild(this GameObject thisValue, int index)
	{
		return thisValue.transform.GetChild(index).gameObject;
	}
}
