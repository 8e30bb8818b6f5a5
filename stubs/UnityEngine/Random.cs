// Stand-in for UnityEngine.Random: a seedable pseudo-random source.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();
		static int _seed;

		public static int seed { get { return _seed; } set { _seed = value; source = new System.Random(value); } }
		public static void InitState(int seed) { Random.seed = seed; }

		public static float value { get { return (float)source.NextDouble(); } }

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }

		/// <summary>An int in [min, max): the upper end is excluded; min when the range is empty.</summary>
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}

		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

		public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
	}
}
