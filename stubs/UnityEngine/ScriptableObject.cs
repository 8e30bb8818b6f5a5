// Stand-in for UnityEngine.ScriptableObject: a data object that lives outside the scene.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}
}
