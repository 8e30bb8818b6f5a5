using UnityEngine;
using System.Collections;
using System;

namespace NORVIRIX
{
	public class Fade
	{
		public static float FadeTimeScale = 1f;
		public float InstanceFadeTimeScale { get; set; }

		private bool _stop = false;
		private bool _isFading = false;
		public bool IsFading { get { return _isFading; } }

		public Fade()
		{
			InstanceFadeTimeScale = 1f;
		}

		/// <summary>
		/// Callers also name the time mode ignoreTimeScale (the same as _isUnscaledTime) or
		/// isScaledTime (its opposite); linearF and destroy are accepted and change nothing.
		/// </summary>
		public static IEnumerator FloatFade(Action<float> _TargetAction, float duration, bool _isUnscaledTime = false, bool ignoreTimeScale = false, bool isScaledTime = true, bool linearF = false, bool destroy = false)
		{
			_isUnscaledTime = _isUnscaledTime || ignoreTimeScale || !isScaledTime;
			float _elapsedTime = 0.0f;
			// With duration of zero or less, this waits one fixed step, the loop is skipped and the
			// action gets only 1. That also keeps the division in the loop from ever seeing a zero
			// duration.
			if (_elapsedTime >= duration) { yield return YieldInstructionCache.WaitForFixedUpdate; }

			while (_elapsedTime < duration) {
				// The action gets progress from 0 up to just under 1. For example, a duration of 0.5
				// in unscaled mode gives 0, 0.046875, 0.09375 and so on, and the exact 1 only
				// arrives after the loop.
				_TargetAction(_elapsedTime / duration);
				yield return YieldInstructionCache.WaitForFixedUpdate;
				// Unscaled mode adds a fixed 0.0234375 per step instead of Time.deltaTime, so the
				// fade takes the same number of fixed steps whatever Time.timeScale is.
				// FadeTimeScale still multiplies both modes.
				_elapsedTime += (_isUnscaledTime ? 0.0234375f : Time.deltaTime) * FadeTimeScale;
			}
			_TargetAction(1.0f);
		}

		//same as the static FloatFade, but can be stopped with StopCurrentFade.
		//Use this if you wanna do instance stepping.
		public IEnumerator FloatFade_Stoppable(Action<float> _TargetAction, float _Time, bool _isUnscaledTime = false)
		{
			// Resetting here clears any stop requested before the start. Two fades run on one
			// instance share these flags.
			_stop = false;
			_isFading = true;
			float _elapsedTime = 0.0f;
			if (_elapsedTime >= _Time) { yield return YieldInstructionCache.WaitForFixedUpdate; }

			while (_elapsedTime < _Time) {
				_TargetAction(_elapsedTime / _Time);
				yield return YieldInstructionCache.WaitForFixedUpdate;
				// Stopping leaves the value at the last progress sent and never calls the action
				// with 1.
				if(_stop) { _isFading = false; yield break; }
				_elapsedTime += (_isUnscaledTime ? 0.0234375f : Time.deltaTime) * InstanceFadeTimeScale;
			}
			_TargetAction(1.0f);
			_isFading = false;
		}

		public void StopCurrentFade()
		{
			_stop = true;
		}

		/// <summary>
		/// Every curve maps 0 to 0 and 1 to 1. An unknown mode falls back to linear.
		/// </summary>
		public static Func<float, float> EaseFunc(Easing _easeMode)
		{
			switch (_easeMode)
			{
				case Easing.Linear:
					return (x) => x;
				case Easing.QuadOut:
					return (x) => (-x) * (x - 2.0f);
				case Easing.QuadIn:
					return (x) => (x) * (x);
				case Easing.QuadInOut:
					return (x) =>
					{
						x *= 2.0f;
						if (x < 1.0f) return x * x / 2.0f;
						--x;
						return (-1.0f) * (x * (x - 2.0f) - 1.0f) / 2.0f;
					};
				case Easing.SinOut:
					return (x) => Mathf.Sin((x) * ((float)Math.PI) / 2.0f);
				case Easing.SinIn:
					return (x) => (-1.0f) * Mathf.Cos((x) * ((float)Math.PI) / 2.0f) + 1.0f;
				case Easing.SinInOut:
					return (x) => (-0.5f) * (Mathf.Cos(((float)Math.PI) * (x)) - 1.0f);
				case Easing.CubicOut:
					return (x) =>
					{
						--x;
						return (x) * (x) * (x) + 1.0f;
					};
				case Easing.CubicIn:
					return (x) => (x) * (x) * (x);
				case Easing.CubicInOut:
					return (x) =>
					{
						x *= 2.0f;
						if (x < 1.0f) return x * x * x / 2.0f;
						x -= 2.0f;
						return (x * x * x + 2.0f) / 2.0f;
					};
				case Easing.CircuOut:
					return (x) =>
					{
						--x;
						return Mathf.Sqrt(1.0f - x * x);
					};
				case Easing.CircuIn:
					// An input outside 0 to 1 makes the square root take a negative number and
					// return NaN.
					return (x) => (-1.0f) * (Mathf.Sqrt(1.0f - x * x) - 1.0f);
				case Easing.CircuInOut:
					return (x) =>
					{
						x *= 2.0f;
						if (x < 1.0f) return (-1.0f) * (Mathf.Sqrt(1.0f - x * x) - 1.0f) / 2.0f;
						x -= 2.0f;
						return (Mathf.Sqrt(1.0f - x * x) + 1.0f) / 2.0f;
					};
				default:
					return (x) => x;
			}
		}
		public static float Lerp(float _from, float _to, float _t, Easing _ease = Easing.Linear)
		{
			return Mathf.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}

		public static Vector2 Lerp(Vector2 _from, Vector2 _to, float _t, Easing _ease = Easing.Linear)
		{
			return Vector2.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}

		public static Vector3 Lerp(Vector3 _from, Vector3 _to, float _t, Easing _ease = Easing.Linear)
		{
			return Vector3.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}

		public static Vector4 Lerp(Vector4 _from, Vector4 _to, float _t, Easing _ease = Easing.Linear)
		{
			return Vector4.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}

		public static Quaternion Lerp(Quaternion _from, Quaternion _to, float _t, Easing _ease = Easing.Linear)
		{
			return Quaternion.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}

		public static Color Lerp(Color _from, Color _to, float _t, Easing _ease = Easing.Linear)
		{
			return Color.Lerp(_from, _to, EaseFunc(_ease)(_t));
		}
	}
}
