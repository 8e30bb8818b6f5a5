// Not a HOTween type: the arithmetic of tweened values. Each value type is taken apart into floats
// (numbers, vectors, colours, quaternions, rects), mixed, and put together again.
using System;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal static class TweenValue
	{
		public static bool CanTween(Type type)
		{
			// Strings are not accepted here, unlike HOTween, which tweens string properties with
			// its string plugin; a string property or field is skipped with a warning.
			return type == typeof(float) || type == typeof(double) || type == typeof(int) || type == typeof(long) || type == typeof(short)
				|| type == typeof(byte) || type == typeof(uint) || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4)
				|| type == typeof(Color) || type == typeof(Color32) || type == typeof(Quaternion) || type == typeof(Rect);
		}

		public static float[] ToFloats(object value)
		{
			switch (value)
			{
				case Vector2 v: return new[] { v.x, v.y };
				case Vector3 v: return new[] { v.x, v.y, v.z };
				case Vector4 v: return new[] { v.x, v.y, v.z, v.w };
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case Color32 c: return new[] { c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f };
				case Quaternion q: return new[] { q.x, q.y, q.z, q.w };
				case Rect r: return new[] { r.x, r.y, r.width, r.height };
				case null: return new float[0];
				default: return new[] { Convert.ToSingle(value) };
			}
		}

		public static object FromFloats(Type type, float[] f)
		{
			float F(int i) { return i < f.Length ? f[i] : 0f; }
			if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
			if (type == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
			if (type == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
			if (type == typeof(Color)) return new Color(F(0), F(1), F(2), F(3));
			if (type == typeof(Color32)) return (Color32)new Color(F(0), F(1), F(2), F(3));
			if (type == typeof(Quaternion)) return new Quaternion(F(0), F(1), F(2), F(3)).normalized;
			if (type == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
			if (type == typeof(float)) return F(0);
			return Convert.ChangeType(Math.Round(F(0)), type);
		}

		/// <summary>from + (to - from) * factor, component by component; the factor may pass 0..1.</summary>
		public static float[] Mix(float[] from, float[] to, float factor)
		{
			var result = new float[Math.Max(from.Length, to.Length)];
			for (int i = 0; i < result.Length; i++)
			{
				float a = i < from.Length ? from[i] : 0f, b = i < to.Length ? to[i] : 0f;
				result[i] = a + (b - a) * factor;
			}
			return result;
		}

		public static float[] Add(float[] a, float[] b)
		{
			var result = new float[Math.Max(a.Length, b.Length)];
			for (int i = 0; i < result.Length; i++) result[i] = (i < a.Length ? a[i] : 0f) + (i < b.Length ? b[i] : 0f);
			return result;
		}
	}
}
