// Stand-in for UnityEngine.AndroidJavaObject: a Java object reached by name. A Java class is a .NET class of
// the same full name in the stand-in assembly named after its Java package (e.g. jp.egg.lineplugin.LineLoginPlugin
// in assembly jp.egg.lineplugin); methods and fields are reached by name. A class that no stand-in provides
// throws AndroidJavaException, as on a device that lacks it.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly Type javaClass;
		protected readonly object instance;

		public AndroidJavaObject(string className, params object[] args) : this(FindClass(className), false, args) { }

		protected AndroidJavaObject(Type javaClass, bool isClass, object[] args)
		{
			this.javaClass = javaClass;
			if (!isClass) instance = Activator.CreateInstance(javaClass, args ?? new object[0]);
		}

		AndroidJavaObject(object instance) { this.instance = instance; javaClass = instance.GetType(); }

		protected static Type FindClass(string className)
		{
			var package = className;
			while (package.LastIndexOf('.') > 0)
			{
				package = package.Substring(0, package.LastIndexOf('.'));
				Type type = null;
				try { type = Type.GetType(className + ", " + package); } catch (System.IO.IOException) { }
				if (type != null) return type;
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		object Invoke(string methodName, object[] args, BindingFlags flags)
		{
			args = args ?? new object[0];
			var method = Array.Find(javaClass.GetMethods(BindingFlags.Public | flags), m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			return method.Invoke(flags == BindingFlags.Static ? null : instance, args);
		}

		static T Wrap<T>(object value)
		{
			if (value != null && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return value == null ? default(T) : (T)value;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, BindingFlags.Instance); }
		public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args, BindingFlags.Instance)); }

		public T GetStatic<T>(string fieldName)
		{
			var field = javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (field == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			return Wrap<T>(field.GetValue(null));
		}

		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args, BindingFlags.Static)); }

		public void Dispose() { }
	}
}
