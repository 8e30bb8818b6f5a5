// Not a HOTween type: the easing equations behind EaseType, as functions of the part of the time gone (0..1).
using System;

namespace Holoville.HOTween
{
	static class Easing
	{
		const float Back = 1.70158f;

		public static float Apply(EaseType ease, UnityEngine.AnimationCurve curve, float t)
		{
			if (curve != null) return curve.Evaluate(t);
			switch (ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return 1f - (1f - t) * (1f - t);
				case EaseType.EaseInOutQuad: return InOut(t, 2);
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return Out(t, 3);
				case EaseType.EaseInOutCubic: return InOut(t, 3);
				case EaseType.EaseInQuart: case EaseType.EaseInStrong: return (float)Math.Pow(t, 4);
				case EaseType.EaseOutQuart: case EaseType.EaseOutStrong: return Out(t, 4);
				case EaseType.EaseInOutQuart: case EaseType.EaseInOutStrong: return InOut(t, 4);
				case EaseType.EaseInQuint: return (float)Math.Pow(t, 5);
				case EaseType.EaseOutQuint: return Out(t, 5);
				case EaseType.EaseInOutQuint: return InOut(t, 5);
				case EaseType.EaseInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case EaseType.EaseInOutExpo:
					if (t <= 0f || t >= 1f) return t;
					return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
				case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case EaseType.EaseOutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
				case EaseType.EaseInOutCirc:
					return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
				case EaseType.EaseInElastic: return 1f - Elastic(1f - t);
				case EaseType.EaseOutElastic: return Elastic(t);
				case EaseType.EaseInOutElastic: return t < 0.5f ? 0.5f * (1f - Elastic(1f - 2f * t)) : 0.5f * (1f + Elastic(2f * t - 1f));
				case EaseType.EaseInBack: return t * t * ((Back + 1f) * t - Back);
				case EaseType.EaseOutBack: { float u = t - 1f; return u * u * ((Back + 1f) * u + Back) + 1f; }
				case EaseType.EaseInOutBack:
					{
						float s = Back * 1.525f;
						if (t < 0.5f) { float u = 2f * t; return 0.5f * u * u * ((s + 1f) * u - s); }
						float v = 2f * t - 2f; return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
					}
				case EaseType.EaseInBounce: return 1f - Bounce(1f - t);
				case EaseType.EaseOutBounce: return Bounce(t);
				case EaseType.EaseInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
				default: return t;
			}
		}

		static float Out(float t, int power) { return 1f - (float)Math.Pow(1f - t, power); }

		static float InOut(float t, int power)
		{
			return t < 0.5f ? 0.5f * (float)Math.Pow(2f * t, power) : 1f - 0.5f * (float)Math.Pow(2f - 2f * t, power);
		}

		static float Elastic(float t)
		{
			if (t <= 0f || t >= 1f) return t;
			return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}
}
