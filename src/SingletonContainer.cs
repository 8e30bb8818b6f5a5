/*
 * Caches one instance per type, keyed by its full name and created on first request. For value
 * types default(T) is non-null, so the default value is stored instead of calling new T().
 */
using System.Collections.Generic;

/// <summary>
/// NewするシングルトンUIクラスで利用するシングルトンクラス
/// </summary>
public static class SingletonContainer
{
	static Dictionary<string, object> container = new Dictionary<string, object>();

	/// <summary>
	/// コンストラクタで初期化を行うシングルトンなインスタンスを取得
	/// </summary>
	/// <returns>シングルトンのインスタンス</returns>
	public static T GetInstance<T>() where T : new()
	{
		string key = typeof(T).FullName;
		if( !container.ContainsKey( key ) )
		{
			container[key] = (default(T) != null) ? default(T) : new T();
		}
		return (T)container[key];
	}
}
