// Stand-in for UnityEngine.AndroidJavaObject: a Java object reached by name. A Java class is a .NET class of
// the same full name in the stand-in assembly named after its Java package (e.g. jp.egg.lineplugin.LineLoginPlugin
// in assembly jp.egg.lineplugin), or in this assembly for Android's own classes (android.content.Intent,
// com.unity3d.player.UnityPlayer); methods and fields are reached by name, and an AndroidJavaObject handed to
// a method stands for its Java object. A class that no stand-in provides throws AndroidJavaException, as on a
// device that lacks it.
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
			if (typeof(AndroidJavaObject).Assembly.GetType(className) != null) return typeof(AndroidJavaObject).Assembly.GetType(className);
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
			args = Array.ConvertAll(args ?? new object[0], a => a is AndroidJavaObject j ? j.instance : a);
			var method = Array.Find(javaClass.GetMethods(BindingFlags.Public | flags), m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			try { return method.Invoke(flags == BindingFlags.Static ? null : instance, args); }
			catch (TargetInvocationException e) when (e.InnerException is AndroidJavaException) { throw e.InnerException; }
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
