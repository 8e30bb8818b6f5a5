// Not a HOTween type: one named property or field of a tween's target, read and written by reflection.
using System;
using System.Reflection;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal class PropertyTween
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		readonly object target;
		readonly PropertyInfo property;
		readonly FieldInfo fieldInfo;
		readonly object value;
		readonly ABSTweenPlugin plugin;
		readonly bool relative;
		float[] start, end, fromValue;

		public readonly string name;
		public Type type { get { return property != null ? property.PropertyType : fieldInfo.FieldType; } }

		PropertyTween(object target, string name, PropertyInfo property, FieldInfo fieldInfo, object value, bool relative)
		{
			this.target = target; this.name = name; this.property = property; this.fieldInfo = fieldInfo;
			this.value = value; this.relative = relative;
			plugin = value as ABSTweenPlugin;
		}

		/// <summary>The property or field of that name on the target, when its type can be tweened; else null and a warning.</summary>
		public static PropertyTween Find(object target, string name, object value, bool relative)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && TweenValue.CanTween(p.PropertyType))
					return new PropertyTween(target, name, p, null, value, relative);
				var f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
				if (f != null && TweenValue.CanTween(f.FieldType))
					return new PropertyTween(target, name, null, f, value, relative);
			}
			Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property or field \"" + name + "\" that can be tweened");
			return null;
		}

		object Get() { return property != null ? property.GetValue(target) : fieldInfo.GetValue(target); }

		void Set(float[] floats)
		{
			object v = TweenValue.FromFloats(type, floats);
			if (property != null) property.SetValue(target, v); else fieldInfo.SetValue(target, v);
		}

		float[] EndFrom(float[] from)
		{
			if (plugin != null) return plugin.EndFrom(from, relative);
			var given = TweenValue.ToFloats(value);
			if (relative) return TweenValue.Add(from, given);
			if (given.Length >= from.Length) return given;
			var result = (float[])from.Clone();
			Array.Copy(given, result, given.Length);
			return result;
		}

		/// <summary>For a From tween: jumps to the given value now and goes back to the present one.</summary>
		public void SetFrom()
		{
			var present = TweenValue.ToFloats(Get());
			fromValue = EndFrom(present);
			end = present;
			Set(fromValue);
		}

		public void Startup()
		{
			if (fromValue != null) { start = fromValue; return; }
			start = TweenValue.ToFloats(Get());
			end = EndFrom(start);
		}

		/// <summary>Sets the value at the given factor between start and end (whole loops added for incremental loops).</summary>
		public void Render(float factor)
		{
			if (start == null) return;
			Set(TweenValue.Mix(start, end, factor));
		}
	}
}
