/*
 * Lazily creates, per component type, one GameObject kept across scene loads, adds that component
 * to it, and caches the component under the type's full name so later calls get the same one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIクラスで利用するシングルトンクラス
/// </summary>
public static class SingletonComponentContainer
{
	static Dictionary<string, Component> container = new Dictionary<string, Component>();

	/// <summary>
	/// GameObjectにコンポーネントを動的にAddするuGUIのシングルトンなインスタンスを取得
	/// </summary>
	/// <returns>シングルトンのインスタンス</returns>
	public static T GetInstance<T>() where T : Component
	{
		string key = typeof(T).FullName;
		if(!container.ContainsKey(key))
		{
			var go = new GameObject(GetGameObjectName(typeof(T)));
			GameObject.DontDestroyOnLoad(go);
			container[key] = go.AddComponent<T>();
		}
		return (T)container[key];
	}

	/// <summary>
	/// コンポーネント名からGameObject名を取得
	/// </summary>
	/// <param name="type">コンポーネントの型情報</param>
	/// <returns></returns>
	public static string GetGameObjectName(System.Type type)
	{
		// For example, a type named Foo gives "_Foo".
		return string.Format("_{0}", type.Name);
	}
}
