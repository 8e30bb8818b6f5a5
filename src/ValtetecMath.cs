using UnityEngine;

/// <summary>
/// 計算処理: the members of NikuMath that the combo and effect scripts call under this name, and a
/// sine wave of their own.
/// </summary>
public static class ValtetecMath
{
	public enum EASINGWAVE
	{
		/// <summary>0 → 1 → 0 along half a sine wave</summary>
		SinWave,
	}

	/// <summary>
	/// Goes from _from to _to and back as _t runs 0 to 1; _t = 0.5 gives _to.
	/// </summary>
	public static float LerpWave(float _from, float _to, float _t, EASINGWAVE _wave)
	{
		float t = Mathf.Clamp01(_t);
		return _from + (_to - _from) * Mathf.Sin(t * Mathf.PI);
	}

	public static float GetPoint2AngF(Vector2 _spt, Vector2 _ept)
	{
		return NikuMath.GetPoint2AngF(_spt, _ept);
	}

	public static Vector2 GetAng2Vect(double _spd, double _ang)
	{
		return NikuMath.GetAng2Vect(_spd, _ang);
	}

	public static Vector2 GetMedPoint(Vector2 _pos1, Vector2 _pos2)
	{
		return NikuMath.GetMedPoint(_pos1, _pos2);
	}

	public static bool ChkFanAreaHit(Vector2 _tgtPos, Vector2 _basePos, float _lastAng, float _nowAng, float _range, bool _leftDir)
	{
		return NikuMath.ChkFanAreaHit(_tgtPos, _basePos, _lastAng, _nowAng, _range, _leftDir);
	}

	public static shielded_int GetRand(int max, int min = 0, bool _update = true)
	{
		return NikuMath.GetRand(max, min, _update);
	}

	public static bool GetRandBoolLogic()
	{
		return NikuMath.GetRandBoolLogic();
	}

	public static shielded_float GetRandFLogic(float max, float min = 0)
	{
		return NikuMath.GetRandFLogic(max, min);
	}
}
