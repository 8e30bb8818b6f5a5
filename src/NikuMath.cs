/*
 * Static 2D geometry, angle and random-number helpers for a rectangular ring that spans x from
 * -300 to 300 and y from -260 to 440. Angles are in degrees, measured counterclockwise from +x.
 * Two seed values live in static fields, and UpdateSeed and UpdateSeedLogic each reseed the global
 * UnityEngine.Random from their own value and then advance it. Because of this, the order of logic
 * draws fixes their results, while GetRand reads whatever global state is current. GetPoint2Ang,
 * GetAng2Vect, ModRotVal and ChkSide's sign convention feed the hit tests, wall and rope searches
 * and ring clamping further down.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
 
public partial class NikuMath : MonoBehaviour {
    /// <summary>
    /// Four ring edges as (startX, startY, endX, endY), in the order top, right, bottom, left,
    /// walking clockwise around the corners. GetWallHitPos indexes this table and RingOfsTbl with
    /// the same wall number.
    /// </summary>
    public static Vector4[] RingAreaTbl = { new Vector4( -300, 440, 300, 440), new Vector4( 300, 440, 300, -260), new Vector4(300, -260, -300, -260), new Vector4( -300, -260, -300, 440) };
    /// <summary>
    /// Per-component signs that GetWallHitPos multiplies by the object's size and adds to
    /// RingAreaTbl, which moves each edge inward. For example, entry 0 with size 20 turns the top
    /// edge into (-280, 420, 280, 420).
    /// </summary>
    public static Vector4[] RingOfsTbl = { new Vector4(1f, -1f, -1f, -1f), new Vector4(-1f, -1f, -1f, 1f), new Vector4(-1f, 1f, 1f, 1f), new Vector4(1f, 1f, 1f, -1f) };

	/// <summary>
	/// Seed used by UpdateSeed, which reseeds UnityEngine.Random from it and then stores the next
	/// value.
	/// </summary>
	private static shielded_int _Seed;
	/// <summary>
	/// Seed for logic draws. It advances once per GetRandLogic and GetRandFLogic call and twice per
	/// GetRandFloatLogic call, so logic results depend on this value and on the count and order of
	/// logic draws.
	/// </summary>
	private static shielded_int _SeedLogic;
	
	// Singleton
	private static NikuMath _instance = null;
	public static NikuMath Instance {get {return _instance;}}

	public static shielded_int G_Seed {get {return _Seed; } set { _Seed = value; } }
	public static shielded_int G_SeedLogic {get { return _SeedLogic; } set { _SeedLogic = value; } }
	/// <summary>
	/// When true, UpdateSeed and UpdateSeedLogic step their seed by one instead of drawing the next
	/// seed from UnityEngine.Random.
	/// </summary>
	public static bool IsSyncSeed { get; set; }

	void Awake() {
		// Both seeds come from the current millisecond (0–999), with the logic seed offset by 1234
		// so the two start different; InitSeed can be called later to set known seeds.
		InitSeed(DateTime.Now.Millisecond, DateTime.Now.Millisecond+1234);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Sets both seeds and advances each once, so the first draws use the values after the given
	/// seeds rather than the seeds themselves.
	/// </summary>
	public static void InitSeed(int _seed, int _seedLogic) {
		_Seed = _seed;
		_SeedLogic = _seedLogic;
		UpdateSeed();
		UpdateSeedLogic();
	}
	public static shielded_int UpdateSeed() {
		// Reseeding before the step makes the next seed a function of _Seed alone, even when
		// IsSyncSeed is false.
		UnityEngine.Random.seed = _Seed;
		// In sync mode int.MaxValue wraps to int.MinValue instead of overflowing. Otherwise the
		// next seed is drawn from the freshly seeded generator, and the chained assignment also
		// reseeds UnityEngine.Random with it; the int Range excludes its upper bound, so
		// int.MaxValue is never drawn.
		_Seed = UnityEngine.Random.seed = IsSyncSeed ? (_Seed < int.MaxValue ? _Seed + 1 : int.MinValue ) : UnityEngine.Random.Range( int.MinValue , int.MaxValue );
		return _Seed;
	}

	/// <summary>
	/// Draws from the global UnityEngine.Random state as it stands, without touching _Seed. The int
	/// overload excludes max, so GetRand(3) gives 0, 1 or 2.
	/// </summary>
	public static shielded_int GetRand(int max, int min=0, bool _update=true) {
		int randval = UnityEngine.Random.Range(min, max);
		return randval;
	}
	public static bool GetRandBool() {
		// GetRand(2) yields 0 or 1, so this is a coin flip on the current global state.
		return GetRand(2, 0, true) == 1;
	}
	/// <summary>
	/// Float Random.Range includes both ends, so max itself can be returned.
	/// </summary>
	public static shielded_float GetRandF(float max , float min=0) {
		float randval = UnityEngine.Random.Range(min, max);
		return randval;
	}
	/// <summary>
	/// Returns a value whose magnitude lies between _from and _to, with either sign. One draw comes
	/// from [_from, _to] and one from its negation, and the larger magnitude is kept, the negative
	/// draw on a tie; for example, draws 2.5 and -1.2 for _from 1, _to 3 give 2.5.
	/// </summary>
	public static shielded_float GetRandFloat(float _from, float _to) {
		float wk1 = UnityEngine.Random.Range(_from,_to);
		float wk2 = UnityEngine.Random.Range(-_to,-_from);
		if (Mathf.Abs(wk1) > Mathf.Abs(wk2)) {
			return wk1;
		} else {
			return wk2;
		}
	}

	/// <summary>
	/// Same stepping as UpdateSeed but on _SeedLogic; in debug builds the new seed is printed
	/// through Log with the current update phase.
	/// </summary>
	public static shielded_int UpdateSeedLogic() {
		UnityEngine.Random.seed = _SeedLogic;
		_SeedLogic = UnityEngine.Random.seed = IsSyncSeed ? (_SeedLogic < int.MaxValue ? _SeedLogic + 1 : int.MinValue ) : UnityEngine.Random.Range( int.MinValue , int.MaxValue );
        if(Config.isDebug) Log("Seed Updated " + _SeedLogic);
		return _SeedLogic;
	}
	/// <summary>
	/// Advances the logic seed and reseeds before drawing, so the value depends only on the logic
	/// seed chain. The seed and result are passed to BattleLogger.LogLogicSeed, and as in GetRand,
	/// max is excluded.
	/// </summary>
	public static shielded_int GetRandLogic(int max, int min=0, bool _update=true) {
		int seed = UpdateSeedLogic();
		int randval = UnityEngine.Random.Range(min, max);
		BattleLogger.LogLogicSeed(seed , randval);
		return randval;
	}
	/// <summary>
	/// Coin flip on the logic chain, consuming one logic seed step.
	/// </summary>
	public static bool GetRandBoolLogic() {
		return GetRandLogic(2, 0, true) == 1;
	}
	/// <summary>
	/// Float counterpart of GetRandLogic; both ends of the range can occur.
	/// </summary>
	public static shielded_float GetRandFLogic(float max , float min=0) {
		int seed = UpdateSeedLogic();
		float randval = UnityEngine.Random.Range(min, max);
		BattleLogger.LogLogicSeed(seed , randval);
		return randval;
	}
	/// <summary>
	/// Picks x in [-300, 300] and y in [-260, 440], the ring's bounds, with z set to 0. C#
	/// evaluates arguments left to right, so x always takes the first of the two logic seed steps.
	/// </summary>
	public static Vector3 GetRandPosInRing() {
		return new Vector3(
			GetRandFLogic(300, -300),
			GetRandFLogic(440, -260)
		);
	}

	/// <summary>
	/// Logic version of GetRandFloat that consumes two logic seed steps, logging each draw
	/// separately. It keeps the draw of larger magnitude, or the negative one on a tie.
	/// </summary>
	public static shielded_float GetRandFloatLogic(float _from, float _to) {
		int seed1 = UpdateSeedLogic();
		float wk1 = UnityEngine.Random.Range(_from,_to);
		BattleLogger.LogLogicSeed(seed1 , wk1);
		int seed2 = UpdateSeedLogic();
		float wk2 = UnityEngine.Random.Range(-_to,-_from);
		BattleLogger.LogLogicSeed(seed2 , wk2);
		if (Mathf.Abs(wk1) > Mathf.Abs(wk2)) {
			return wk1;
		} else {
			return wk2;
		}
	}

	/// <summary>
	/// 距離・角度からベクトルを取得する
	/// </summary>
	/// <param name="_spd">距離</param>
	/// <param name="_ang">角度（0-360 float）</param>
	/// <returns></returns>
	public static Vector2 GetAng2Vect(double _spd, double _ang) {
		// C# % keeps the dividend's sign, so -90 stays -90 here and becomes 270 on the next line;
		// together the two lines map any angle into [0, 360).
		_ang = _ang % 360;
		_ang = (_ang + 360) % 360;
		Vector2 ret = Vector2.zero;
		// Rounding snaps angles within half a degree of an axis to exact axis vectors, so 89.6
		// gives exactly (0, _spd). An angle like 359.7 rounds to 360, not 0, so it takes the
		// trigonometric path.
		int iang = (int) Math.Round(_ang);
		if (iang == 0) {
			ret = new Vector2((float)_spd, 0);
		} else if (iang == 90) {
			ret = new Vector2(0, (float)_spd);
		} else if (iang == 180) {
			ret = new Vector2((float)-_spd, 0);
		} else if (iang == 270) {
			ret = new Vector2(0, (float)-_spd);
		} else {
			// Converts degrees to radians; positive angles turn counterclockwise from +x.
			ret = new Vector2((float)(_spd * Math.Cos((_ang / 180) * Math.PI)), (float)(_spd * Math.Sin((_ang / 180) * Math.PI)));
		}
		return ret;
	}

	/// <summary>
	/// ２地点間の角度を取得する（0-360）
	/// ターゲットが上のとき90、右のとき0、左のとき180 等が返ってくる
	/// </summary>
	/// <param name="_spt">始点</param>
	/// <param name="_ept">終点</param>
	/// <returns>角度</returns>
	public static double GetPoint2Ang(Vector2 _spt, Vector2 _ept) {
		double rad = 0;
		double ang = 0;
		// Identical points have no direction and return 0.
		if (_spt.x != _ept.x || _spt.y != _ept.y) {
			rad = Math.Atan2(_ept.y - _spt.y, _ept.x - _spt.x);
			// Converts radians to degrees. Atan2 already spans -180 to 180 and ModRotVal mode 0
			// keeps that range, so a target straight below gives -90.
			ang = rad * 360.0 / (Math.PI * 2);
			ang = ModRotVal(ang, 0);
		}
		return ang;
	}

	/// <summary>
	/// Adjusts the specified (continuous) angle to a specified fixed angle.
	/// </summary>
	/// <param name="angleLimit">
	/// The angles to adjust the specified angle to.
	/// </param>
	/// <param name="angleLimitArcOffset">
	/// The angle offset to the <paramref name="angleLimit"/>.
	/// </param>
	/// <returns>
	/// The angle adjusted to given fixed value.
	/// </returns>
	public static double ConvertFreeAngleToConstraintedAngle(double currentAngle, int angleLimit = 0, int angleLimitArcOffset = 0) {
		// A zero step means no snapping, and it also keeps the loop below from stepping by zero.
		if (angleLimit == 0)
			return currentAngle;

		// Folds the offset into [-180, 180] with a single adjustment.
		if (angleLimitArcOffset < -180)
			angleLimitArcOffset += 360;
		if (angleLimitArcOffset > 180)
			angleLimitArcOffset -= 360;

		// The loop walks candidate angles spaced angleLimit apart and snaps to the first one whose
		// window holds the shifted angle. For example, angleLimit 90, offset 0 and angle 100 stop
		// at 90, whose window is (45, 135]. If no window matches, the shifted angle is returned
		// unsnapped.
		currentAngle += angleLimitArcOffset;
		for (int check = -360 - angleLimitArcOffset; check < 360 - angleLimitArcOffset; check += angleLimit) {
			if (currentAngle > check - angleLimit * 0.5f && currentAngle <= check + angleLimitArcOffset + angleLimit * 0.5f) {
				currentAngle = check;
				break;
			}
		}

		return currentAngle;
	}

	/// <summary>
	/// Float version of GetPoint2Ang using Mathf; it returns -180 to 180, and 0 for identical
	/// points.
	/// </summary>
	public static float GetPoint2AngF(Vector2 _spt, Vector2 _ept) {
		float rad = 0;
		float ang = 0;
		if (_spt.x != _ept.x || _spt.y != _ept.y) {
			rad = Mathf.Atan2(_ept.y - _spt.y, _ept.x - _spt.x);
			ang = rad * 360.0f / (Mathf.PI * 2);
			ang = ModRotValF(ang, 0);
		}
		return ang;
	}

	/// <summary>
	///  ２地点間の距離を取得する
	/// </summary>
	/// <param name="_spt">始点</param>
	/// <param name="_ept">終点</param>
	/// <returns></returns>
	public static double GetPoint2Dist(Vector2 _spt, Vector2 _ept) {
		// The float component differences are widened to double before squaring.
		double w = _ept.x - _spt.x;
		double h = _ept.y - _spt.y;
		double dis = Math.Sqrt(w*w + h*h);
		return dis;
	}


	/// <summary>
	/// ２地点間の中間を取得する
	/// </summary>
	/// <param name="_pos1">地点１</param>
	/// <param name="_pos2">地点２</param>
	/// <returns>中間地点</returns>
	public static Vector2 GetMedPoint(Vector2 _pos1, Vector2 _pos2) {
		Vector2 ret;
		// Walks half the distance along the angle from _pos1, which matches (_pos1 + _pos2) / 2 up
		// to rounding. Identical points return _pos1, since the distance and angle are both 0.
		double _dst = GetPoint2Dist(_pos1, _pos2);
		double _ang = GetPoint2Ang(_pos1, _pos2);
		ret = GetAng2Vect(_dst/2, _ang);
		ret = new Vector2( ret.x + _pos1.x , ret.y + _pos1.y);
		return ret;
	}

	/// <summary>
	/// 値から正規化された値を取得する
	/// </summary>
	/// <param name="_nowvalue">現在の値</param>
	/// <param name="_maxvalue">最大とみなす値</param>
	/// <param name="_max">正規化最大</param>
	/// <param name="_min">正規化最小</param>
	/// <returns></returns>
	public static double GetVal2Norm(double _nowvalue, double _maxvalue, double _max = 1, double _min = 0) {
		double ret = 0.0;
		// Signs are dropped from all four inputs, so -5 against 10 normalizes like 5 against 10,
		// giving 0.5.
		if (_nowvalue < 0) _nowvalue *= -1;
		if (_maxvalue < 0) _maxvalue *= -1;
		if (_max < 0) _max *= -1;
		if (_min < 0) _min *= -1;
		// A zero maximum is treated as 1 to avoid dividing by zero, which leaves the raw value to
		// be clamped.
		if (_maxvalue == 0) _maxvalue = 1;
		ret = _nowvalue / _maxvalue;
		// Clamps the ratio into [_min, _max]; with the defaults, 15 against 10 gives 1.
		if (ret < _min) ret = _min;
		if (ret > _max) ret = _max;
		return ret;
	}

	/// <summary>
	/// 正規化できなかった値を_baseで正規化できるように修正する
	/// Normalizedで触れない部分を触れるように修正する
	/// </summary>
	/// <param name="_base"></param>
	/// <param name="_lower"></param>
	/// <returns></returns>
	public static float ModNormVal(float _base, float _lower = 0.5f) {
		// Clamps into [_lower, 1]; with the default lower bound, 0.2 becomes 0.5 and 1.3 becomes
		// 1.
		if (_base < _lower) {
			_base = _lower;
		} else if (_base > 1.0f) {
			_base = 1.0f;
		}
		return _base;
	}
	/// <summary>
	/// 与えられた角度からmodulo値を得る
	/// </summary>
	/// <param name="_nowdir"></param>
	/// <param name="mode">0=-180 to 180 , 1=0 to 360</param>
	/// <returns>修正した角度</returns>
	public static double ModRotVal(double _nowdir, int mode = 0) {
		double ret = 0;
		// C# % keeps the sign, so -450 gives -90 and 450 gives 90 before the range adjustment.
		ret = _nowdir % 360;
		// Mode 0 leaves exact 0, 180 and -180 as they are, so a half turn can come back as either
		// 180 or -180. Other values are folded in, so 270 becomes -90.
		if (mode == 0) {
			//-180 to 180
			if (ret != 0.0 && ret != 180.0 && ret != -180.0) {
				if (ret > 180) {
					ret -= 360;
				} else if (ret < -180) {
					ret += 360;
				}
			}
		} else {
			//0 to 360
			if (ret < 0) {
				// Mode 1 lifts negatives by a full turn, so -90 becomes 270 and the range is [0,
				// 360).
				ret += 360;
			}
		}
		return ret;
	}
	/// <summary>
	/// ModRotVal float バージョン
	/// </summary>
	/// <param name="_nowdir"></param>
	/// <param name="mode">0=-180 to 180 , 1=0 to 360</param>
	/// <returns>修正した角度</returns>
	public static float ModRotValF(float _nowdir, int mode = 0) {
		// Float twin of ModRotVal, with the same ranges and the same handling of 0 and ±180.
		float ret = 0;
		ret = _nowdir % 360;
		if (mode == 0) {
			//-180 to 180
			if (ret != 0.0f && ret != 180.0f && ret != -180.0f) {
				if (ret > 180) {
					ret -= 360;
				} else if (ret < -180) {
					ret += 360;
				}
			}
		} else {
			//0 to 360
			if (ret < 0) {
				ret += 360;
			}
		}
		return ret;
	}

	public static double GetRot2RotVal(double _srcdir, double _dstdir) {
		double ret = 0;
		// Directions equal after truncation to whole degrees return 0, so 10.2 and 10.9 count as
		// the same.
		if ((int)_srcdir == (int)_dstdir) {
			return 0;
		}
		// Truncated directions exactly 180 apart return +180 rather than -180, which fixes the
		// sign for half turns.
		if (Mathf.Abs((int)_srcdir - (int)_dstdir) == 180) {
			return 180;
		}
		// Both directions are mapped to [0, 360) before subtracting, and the difference is wrapped
		// into -180..180 to give the signed shortest turn. For example, 350 to 10 gives -340,
		// which wraps to 20.
		_srcdir = ModRotVal(_srcdir, 1);
		_dstdir = ModRotVal(_dstdir, 1);
		ret = _dstdir - _srcdir;
		ret = ModRotVal(ret, 0);
		return ret;
	}

	/// <summary>
	/// 方向の回転軸の向きを修正し、指定方向に回転するようにする
	/// </summary>
	/// <param name="_nowdir">今の方向</param>
	/// <param name="_moddir">変更したい方向</param>
	/// <returns></returns>
	public static double ChkTurnDir(double _nowdir, NIKU_ENUMS.NIKUDIR _moddir) {
		// The direction is first normalized to -180..180, and each case mirrors it only when it
		// points away from the wanted side.
		double ret = ModRotVal(_nowdir);
		switch (_moddir) {
		// RT mirrors across the vertical axis, so 120 becomes 60 and -150 becomes -30, giving a
		// rightward component.
		case NIKU_ENUMS.NIKUDIR.RT:
			if (ret > 90) {
				ret = 180-ret;
			} else if (ret < -90) {
				ret = -180-ret;
			}
			break;
		// LT mirrors directions below 90 across the vertical axis, so 30 becomes 150.
		case NIKU_ENUMS.NIKUDIR.LT:
			if (ret < 90) {
				ret = 180-ret;
			} else if (ret < -90) {
				ret = -180-ret;
			}
			break;
		// DW negates upward-pointing directions, so 45 becomes -45; 0 and 180 are left unchanged.
		case NIKU_ENUMS.NIKUDIR.DW:
			if (180 > ret && ret > 0) {
				ret *= -1;
			}
			break;
		// UP negates downward-pointing directions, so -45 becomes 45.
		case NIKU_ENUMS.NIKUDIR.UP:
			if (0 > ret && ret > -180) {
				ret *= -1;
			}
			break;
		}
		return ret;
	}
	/// <summary>
	/// 現在の壁を基準に、指定方向の壁を基準とする
	/// NIKATTACKERの方向修正で使用
	/// </summary>
	/// <param name="_mydir">現在の方向</param>
	/// <param name="_dir1">起点</param>
	/// <param name="_dir2">終点</param>
	/// <param name="_side">左右</param>
	/// <returns></returns>
	public static double ChkTurnDir2(double _mydir, double _dir1, double _dir2, int _side) {
		double ret = 0;
		// Re-expresses _mydir relative to _dir1 and rotates it onto _dir2, and the result is not
		// wrapped. For example, _side 1, _mydir 30, _dir1 0 and _dir2 90 give 90 + (90 - (0 - 30))
		// = 210.
		if (_side > 0) {
			ret = _dir2 + (90 - (_dir1 - _mydir ));
		} else {
			ret = _dir2 - (90 - (_mydir - _dir1));
		}
		return ret;
	}

	/// <summary>
	/// 点の座標を元に回転を修正する
	/// NIKATTACKERの方向修正で使用
	/// </summary>
	/// <param name="_mydir"></param>
	/// <param name="_pos1"></param>
	/// <param name="_pos2"></param>
	/// <returns></returns>
	public static double ChkTurnDir3(double _mydir, Vector2 _pos1, Vector2 _pos2) {
		//壁との角度で修正される方向を変える
		float distXA = Math.Abs(_pos1.x - _pos2.x);
		// Whichever axis separates the two points more decides the wall type. _mydir is
		// sign-tested as given, without normalization, before ChkTurnDir mirrors it.
		float distYA = Math.Abs(_pos1.y - _pos2.y);
		double newrotA = 0;
		if (distYA > distXA) {
			//上下の壁
			if (_mydir > 0) {
				//右から
				newrotA = ChkTurnDir(_mydir, NIKU_ENUMS.NIKUDIR.DW);
			} else {
				//左から
				newrotA = ChkTurnDir(_mydir, NIKU_ENUMS.NIKUDIR.UP);
			}
		} else {
			//左右の壁
			if (_mydir > 90 || _mydir < -90) {
				//上から
				newrotA = ChkTurnDir(_mydir, NIKU_ENUMS.NIKUDIR.RT);
			} else {
				//下から
				newrotA = ChkTurnDir(_mydir, NIKU_ENUMS.NIKUDIR.LT);
			}
		}
		return newrotA;
	}

	/// <summary>
	/// 線の左右を調べる 線の終点から始点を見た時左にあるか右にあるか
	/// </summary>
	/// <param name="_chk">調べたい点</param>
	/// <param name="_st">線の始点</param>
	/// <param name="_ed">線の終点</param>
	/// <returns>左をtrue</returns>
	public static int ChkSide(Vector2 _chk, Vector2 _st, Vector2 _ed) {
		// s is the cross product of (_ed - _st) and (_chk - _st). It is positive when _chk lies
		// left of the line walking from _st to _ed, negative when right, and zero when on it; for
		// example, _st (0,0), _ed (0,1) and _chk (1,0) give s = -1.
		float s = _chk.x * (_st.y - _ed.y) + _st.x * (_ed.y - _chk.y) + _ed.x * (_chk.y - _st.y);
		if (s > 0) return 1;
		if (s < 0) return -1;
		return 0;
	}
	/// <summary>
	/// あるポイントに対し指定した線が正面にあるかチェックします
	/// </summary>
	/// <param name="_chk">ターゲット</param>
	/// <param name="_st">角度起点</param>
	/// <param name="_ed">角度指定位置</param>
	/// <returns>線の真上ならばfalse</returns>
	public static bool ChkFront(Vector2 _chk, Vector2 _st, Vector2 _ed) {
		// pt lies 1000 units from _st at the _st→_ed angle plus 90, so the line _st→pt is
		// perpendicular to that direction. A point to its right is ahead along _st→_ed, and points
		// level with _st give false.
		Vector2 pt = _st + NikuMath.GetAng2Vect(1000, NikuMath.GetPoint2Ang(_st, _ed) + 90);
		if (NikuMath.ChkSide(_chk, _st, pt) < 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 与えられた座標が扇型の中に入っているかどうかを調べる
	/// </summary>
	/// <param name="_tgtPos">調べたい点</param>
	/// <param name="_basePos">起点</param>
	/// <param name="_lastAng">扇の一辺</param>
	/// <param name="_nowAng">扇の反対側の一辺</param>
	/// <param name="_range">線の終点</param>
	/// <param name="_side">線の始点</param>
	/// <returns></returns>
	public static bool ChkFanAreaHit(Vector2 _tgtPos, Vector2 _basePos, float _lastAng, float _nowAng, float _range, bool _leftDir) {
		// Each fan edge becomes a 10000-unit ray from _basePos, and _leftDir decides which angle
		// becomes ray 1 and which ray 2.
		Vector2 rangePoint1 = _basePos + NikuMath.GetAng2Vect(10000, _leftDir?_nowAng:_lastAng);
		Vector2 rangePoint2 = _basePos + NikuMath.GetAng2Vect(10000, _leftDir?_lastAng:_nowAng);
		int side1 = NikuMath.ChkSide(_tgtPos, _basePos, rangePoint1);
		int side2 = NikuMath.ChkSide(_tgtPos, _basePos, rangePoint2);
		bool front1 = !NikuMath.ChkFront(_tgtPos, _basePos, rangePoint1);
		bool front2 = !NikuMath.ChkFront(_tgtPos, _basePos, rangePoint2);

		// A point is rejected when it is farther than _range, left of ray 1, right of ray 2, or on
		// either ray's line but not ahead of _basePos. What remains is the intersection of two
		// half-planes: the wedge turning counterclockwise from ray 2 to ray 1. For example,
		// _leftDir false with _lastAng 90 and _nowAng 0 accepts points at or above and right of
		// _basePos within _range.
		bool result =
			(Vector2.Distance(_basePos, _tgtPos) > _range ||
			side1 > 0 ||
			side2 < 0 ||
			side1 == 0 && front1 ||
			side2 == 0 && front2 );
		return !result;
	}
	/// <summary>
	/// 与えられたdouble型（主にラジアン値）を扇型の値に変更する
	/// </summary>
	/// <param name="_rot"></param>
	/// <returns></returns>
	public static NIKU_ENUMS.DISPDIR ChgRot2Dir8(double _rot) {
		int idir = 0;
		// The angle is mapped to [0, 360) and shifted by half a sector, so each 45-degree sector
		// is centered on a multiple of 45. For example, 30 gives 52.5 / 45 → 1, and 350 gives 8,
		// which wraps to 0.
		double ret = ModRotVal(_rot, 1);
		ret += 45.0/2;
		idir = (int)(ret / 45);
		if (idir >= 8) {
			idir = 0;
		}
		return (NIKU_ENUMS.DISPDIR)idir;
	}

	public static bool ChkConer(Vector2 _pos1, Vector2 _pos2) {
		float distXA = Math.Abs(_pos1.x - _pos2.x);
		float distYA = Math.Abs(_pos1.y - _pos2.y);
		// A ratio |dx|/|dy| between 0.8 and 1.2 means the points lie near a diagonal, so dx 10 and
		// dy 9 give 1.11 and true. With dy 0 the float division yields infinity, or NaN when both
		// are 0, and both fail the test.
		float ret = distXA/distYA;
		float maxAng = 1.2f;
		if (maxAng >= ret &&  ret >= 2-maxAng) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// 対象の方向が自分の方向の90度確認枠の中にあるかそんなことをチェックします
	/// </summary>
	/// <param name="_mydir">自分の方向</param>
	/// <param name="_otdir">対象方向</param>
	/// <param name="_mypos">自分の位置</param>
	/// <param name="_otpos">対象位置</param>
	/// <returns></returns>
	public static bool ChkEqualDir(double _mydir, double _otdir, Vector2 _mypos, Vector2 _otpos) {
		bool isRet = false;
		// Both directions are normalized to -180..180 before the window test.
		_mydir = ModRotVal(_mydir);
		_otdir = ModRotVal(_otdir);
		// If _otdir lies strictly within 90 degrees of _mydir, a line is drawn from _mypos toward
		// _mydir - 90. ChkSide <= 0 then holds for _otpos level with or behind _mypos relative to
		// _mydir, so with _mydir 0 any _otpos whose x is at or below _mypos.x passes.
		if (_mydir+90 > _otdir && _otdir > _mydir-90) {
			_mydir-=90;
			_mydir = NikuMath.ModRotVal(_mydir);
			Vector2 fakepos = NikuMath.GetAng2Vect(10000, _mydir);
			fakepos = new Vector2(_mypos.x + fakepos.x, _mypos.y + fakepos.y);
			if (NikuMath.ChkSide(_otpos, _mypos, fakepos) <= 0) {
				isRet = true;
			}
		}
		return isRet;
	}
	/// <summary>
	/// 二つの円が交差しているかをチェックする
	/// </summary>
	/// <param name="_pt1">円１座標</param>
	/// <param name="_half1">円１サイズ</param>
	/// <param name="_pt2">円２座標</param>
	/// <param name="_half2">円２サイズ</param>
	/// <returns>交差していた場合true</returns>
	public static bool ChkHitCircle(Vector2 _pt1, double _half1, Vector2 _pt2, double _half2) {
		bool retval = false;
		float distX = _pt1.x - _pt2.x;
		float distY = _pt1.y - _pt2.y;
		// Touching circles count as hitting, since the test is distance <= sum of radii.
		double dist = Math.Sqrt(distX * distX + distY * distY);
		double halfdist = _half1 + _half2;
		if (dist <= halfdist) {
			retval = true;
		}
		return retval;
	}
	/// <summary>
	/// 与えられた座標が指定範囲に入っているか調べる
	/// </summary>
	/// <param name="_sx">チェック始点</param>
	/// <param name="_sy">チェック始点</param>
	/// <param name="_ex">チェック終点</param>
	/// <param name="_ey">チェック終点</param>
	/// <param name="_len">長さ</param>
	/// <returns></returns>
	public static bool ChkHitPosition(float _sx, float _sy, float _ex, float _ey, float _len) {
		bool retbool = false;
		float dstckx = _ex - _sx;
		float dstcky = _ey - _sy;
		// Inclusive range test: a distance exactly equal to _len is a hit.
		double dst = Math.Sqrt(dstckx*dstckx + dstcky*dstcky);
		if (dst <= _len) {
			retbool = true;
		}
		return retbool;
	}

	/// <summary>
	/// サイン曲線分。_framをもとに_lenを返す
	/// </summary>
	/// <param name="_len">返す目標値</param>
	/// <param name="_dir">角度</param>
	/// <param name="_frame">0～1の値を期待</param>
	/// <returns></returns>
	public static Vector2 GetAng2VectSinFrame(double _len, double _dir, float _frame) {
		// Only the upper end is clamped. 180 * _frame / 180 reduces to _frame, so the length
		// follows sin(_frame·π): 0 at frame 0, full _len at 0.5 and back to 0 at 1.
		if (_frame > 1.0f) _frame = 1.0f;
		float rt = (float)_len * (float)Math.Sin(180 * _frame / (180) * Math.PI);
		return NikuMath.GetAng2Vect(rt, _dir);
	}

	/// <summary>
	/// 四角を回転した際に左上の位置をあわせる
	/// </summary>
	/// <param name="_size"></param>
	/// <param name="_ang"></param>
	/// <returns></returns>
	public static Vector2 ChgRot2Ofs(Vector2 _size, float _ang) {
		// Rotates the height vector a quarter turn past _ang and derives the offset from it. For
		// example, _ang 0 gives vector (0, size.y) and offset (0, 0), while _ang 90 gives
		// (-size.y, 0) and offset (size.y/2, size.y/2).
		_ang += 90;
		Vector2 availPoints = GetAng2Vect((double)_size.y, (double)_ang);
		Vector2 ret = new Vector2((float)(-availPoints.x/2), (float)((_size.y-availPoints.y)/2));//機械ねこでずれたのでy移動
		return ret;
	}

	/// <summary>
	/// 2つの矩形が交差しているかどうかを判定する
	/// </summary>
	/// <param name="X0">１つ目の矩形の左上隅</param>
	/// <param name="Y0">１つ目の矩形の左上隅</param>
	/// <param name="X1">１つ目の矩形の左下隅</param>
	/// <param name="Y1">１つ目の矩形の左下隅</param>
	/// <param name="X2">２つ目の矩形の右上隅</param>
	/// <param name="Y2">２つ目の矩形の右上隅</param>
	/// <param name="X3">２つ目の矩形の右下隅</param>
	/// <param name="Y3">２つ目の矩形の右下隅</param>
	/// <returns></returns>
	public static bool ChkHitRectPos(float X0, float Y0, float X1, float Y1, float X2, float Y2, float X3, float Y3) {
		// As ChkHitRect passes them, rectangle 1 is (left X0, top Y0, right X1, bottom Y1) and
		// rectangle 2 is (left X2, top Y2, right X3, bottom Y3), with y increasing upward. They
		// overlap when their spans intersect on both axes, and shared edges count.
		if ((X0 <= X3) && (X2 <= X1) && (Y0 >= Y3) && (Y2 >= Y1)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ２つの矩形が交差しているか調べる
	/// </summary>
	/// <param name="_pos1">１つ目の矩形中心座標</param>
	/// <param name="_sizeH1">１つ目の矩形の高さの１／２の長さ（幅と高さは同じこと）</param>
	/// <param name="_pos2">２つ目の矩形中心座標</param>
	/// <param name="_sizeH2">２つ目の矩形の高さの１／２の長さ（幅と高さは同じこと）</param>
	/// <returns></returns>
	public static bool ChkHitRect(Vector2 _pos1, float _sizeH1, Vector2 _pos2, float _sizeH2) {
		bool retbool = false;
		// Each square is expanded from its center by its half size into left, top, right and
		// bottom.
		retbool = ChkHitRectPos(_pos1.x - _sizeH1, _pos1.y + _sizeH1, _pos1.x + _sizeH1, _pos1.y - _sizeH1,
		                        _pos2.x - _sizeH2, _pos2.y + _sizeH2, _pos2.x + _sizeH2, _pos2.y - _sizeH2);
		return retbool;
	}


	/// <summary>
	/// PNIXとボールが接触しているか調べる
	/// </summary>
	/// <param name="_pniXRect">PNIXの侵入可能RECT</param>
	/// <param name="_ballPos">ボールのポジション</param>
	/// <param name="_ballSize">ボールのサイズ</param>
	/// <returns></returns>
	public static bool ChkPniXHitRect(Vector4 _pniXRect, Vector2 _ballPos, float _ballSize) {
		bool retbool = false;
		// The Vector4 is read in argument order as x = left, y = top, w = right, z = bottom, and
		// the ball becomes a square of half size _ballSize.
		retbool = ChkHitRectPos(_pniXRect.x, _pniXRect.y, _pniXRect.w, _pniXRect.z,
		                        _ballPos.x - _ballSize, _ballPos.y + _ballSize, _ballPos.x + _ballSize, _ballPos.y - _ballSize);
		return retbool;
	}

	/// <summary>
	/// pos1からpos2に向けた距離（_len）の点を返す
	/// </summary>
	/// <param name="_pos1"></param>
	/// <param name="_pos2"></param>
	/// <param name="_len"></param>
	/// <returns></returns>
	public static Vector2 GetFarPos(Vector2 _pos1, Vector2 _pos2, float _len) {
		float len = _len + 2;//壁めり込まない用
		float _movx = 0;
		float _movy = 0;
		float ptofx = 0;
		float ptofy = 0;
		float realx = 0;
		float realy = 0;
		// For coincident points, each nonzero coordinate moves len toward 0, and a result that
		// would land on the origin becomes (0, -len). For example, (5, -8) with _len 10 gives (-7,
		// 4).
		if (_pos1.x == _pos2.x && _pos1.y == _pos2.y) {
			//同じ地点のためlen分進んだ結果を返す
			if (_pos1.x < 0) {
				realx = _pos2.x + len;
			} else if (_pos1.x > 0) {
				realx = _pos2.x - len;
			}
			if (_pos1.y < 0) {
				realy = _pos2.y + len;
			} else if (_pos1.y > 0) {
				realy = _pos2.y - len;
			}
			if (realx == 0 && realy == 0) {
				realy = -len;
			}
			return new Vector2(realx, realy);
		} else {
			//方向でpos2から長さ分の地点を求める

			double dir = NikuMath.GetPoint2Ang(_pos1, _pos2);
			// pt is the unit direction from _pos1 to _pos2, and _movx and _movy take the opposite
			// signs, so the result is offset from _pos2 back toward _pos1's side.
			Vector2 pt = NikuMath.GetAng2Vect(1, dir);
			if (pt.x < 0) {
				_movx = 1;
			} else if (pt.x > 0) {
				_movx = -1;
			} else {
				_movx = 0;
			}
			if (pt.y < 0) {
				_movy = 1;
			} else if (pt.y > 0) {
				_movy = -1;
			} else {
				_movy = 0;
			}
			ptofx = Math.Abs(pt.x);
			ptofy = Math.Abs(pt.y);
			// The dominant axis moves the full len and the other moves proportionally, so the step
			// is len along the longer axis, not len in straight-line distance. For example, _pos1
			// (0,0), _pos2 (100,0) and _len 10 give (88, 0).
			if (ptofx < ptofy) {
				realx = _pos2.x + _movx * (len * ptofx / ptofy);
				realy = _pos2.y + _movy * len;
			} else if (ptofx > ptofy) {
				realx = _pos2.x + _movx * len;
				realy = _pos2.y + _movy * (len * ptofy/ptofx);
			} else {
				realx = _pos2.x + _movx * len;
				realy = _pos2.y + _movy * len;
			}
			// Coordinates beyond ±2000 are logged as errors and replaced by 0.
			if (realx < -2000 || realx > 2000) {
				Debug.LogError("異常値を検出B");
				realx = 0;
			}
			if (realy < -2000 || realy > 2000) {
				Debug.LogError("異常値を検出B");
				realy = 0;
			}
			return new Vector2(realx, realy);
		}
	}


	/// <summary>
	/// +0 ～ +- ～ -0 を繰り返す値をフレームから求める
	/// </summary>
	/// <param name="_nowfm">入れるフレーム値</param>
	/// <param name="_cycle">ある比較値にあたるフレーム値</param>
	/// <param name="_width">最大値</param>
	/// <returns></returns>
	public static float GetWaveVal(float _nowfm , float _cycle, float _width) {
		// A zero cycle is treated as 1. The output is a triangle wave of period 4·_cycle: 0 rising
		// to _width, back to 0, down to -_width, and back. With cycle 10 and width 5, frame 15
		// gives 2.5 and frame 25 gives -2.5.
		if (_cycle == 0) _cycle = 1;
		// % keeps the sign, so negative frames fall into the first branch and give negative
		// values; frame -5 with cycle 10 and width 5 gives -2.5.
		float wkFrame = _nowfm % (_cycle*4);
		float ofsVal = 0;
		if (wkFrame < _cycle) {
			ofsVal = _width*((wkFrame % _cycle)/_cycle);
		} else if (wkFrame < _cycle*2) {
			ofsVal = _width*(((_cycle-(wkFrame % _cycle))/_cycle));
		} else if (wkFrame < _cycle*3) {
			ofsVal = -_width*((wkFrame % _cycle)/_cycle);
		} else {
			ofsVal = -_width*(((_cycle-(wkFrame % _cycle))/_cycle));
		}
		return ofsVal;
	}

	/// <summary>
	/// ２つの円が重なるかどうかを、角度と距離で判断する
	/// </summary>
	/// <param name="_mypos">自分の位置</param>
	/// <param name="_enpos">敵の位置</param>
	/// <param name="_angle">自分の向き</param>
	/// <param name="_mysize">自分のサイズ</param>
	/// <param name="_ensize">敵の大きさ</param>
	/// <returns></returns>
	public static bool ChkBeamHit(Vector2 _mypos, Vector2 _enpos, double _angle, float _mysize, float _ensize, float _length=-1) {
		// ofsPos is the sideways vector of length sum, perpendicular to _angle.
		float sum = _mysize + _ensize;

		Vector2 ofsPos = NikuMath.GetAng2Vect(
			sum
			,_angle + 90);

		// Overlapping circles hit regardless of facing.
		if (NikuMath.GetPoint2Dist(_mypos, _enpos) <= sum) {
			return true;
		}

		//_lengthが指定されていない場合は感知距離判定は行わない
		if (_length != -1 && NikuMath.GetPoint2Dist(_mypos, _enpos) > _length) {
			return false;
		}


		Vector2 pos1L, pos1R, pos2T, pos2B;
		// The first test rejects targets behind the line through _mypos perpendicular to _angle.
		// The next two reject targets left of the band edge at +sum or right of the edge at -sum,
		// leaving a strip of half-width sum ahead of _mypos. For example, _angle 0 and sum 10 at
		// the origin accept (50, 9) and reject (50, 11) and (-20, 0).
		pos2B = _mypos - ofsPos * 10;
		pos2T = _mypos + ofsPos * 10;
		//首から下はない
		if (ChkSide(_enpos, pos2B, pos2T) > 0) {
			return false;
		}
		pos1L = _mypos + NikuMath.GetAng2Vect(
			sum * 10
			,_angle);
		pos1R = _mypos + ofsPos;
		pos2T = pos1L + ofsPos;
		//首から下はない
		if (ChkSide(_enpos, pos1R, pos2T) > 0) {
			return false;
		}
		pos1R = _mypos - ofsPos;
		pos2B = pos1L - ofsPos;
		//首から上もない
		if (ChkSide(_enpos, pos1R, pos2B) < 0) {
			return false;
		}
		return true;
	}

	public static Vector2 GetWallHitPos(Vector2 _mypos, double _angle, float _mysize) {
		Vector2 retval = Vector2.zero;
		float retx = 0;
		float rety = 0;
		// The bounds are the ring edges pulled in by _mysize.
		float leftDen = -300+ _mysize;
		float rightDen = 300- _mysize;
		float upDen = 440- _mysize;
		float downDen = -260+ _mysize;
		// A position already on or past a pulled-in bound is clamped to it per axis, without using
		// _angle.
		if ( !( _mypos.x > leftDen && _mypos.x < rightDen && _mypos.y < upDen && _mypos.y > downDen) ) {
			//すでに壁に入っているような形になっている場合は、即その座標を返す
			if (_mypos.x <= leftDen) {
				retx = leftDen;
			} else if (_mypos.x >= rightDen) {
				retx = rightDen;
			} else {
				retx = _mypos.x;
			}
			if (_mypos.y >= upDen) {
				rety = upDen;
			} else if (_mypos.y <= downDen) {
				rety = downDen;
			} else {
				rety = _mypos.y;
			}
		} else {
			// Otherwise a 2600-unit segment is cast along _angle and tested against each pulled-in
			// wall, and a miss scores 2600. BallID records the wall index alongside its distance.
			List<NikuValueSort> distSortList = new List<NikuValueSort>(); 
			List<Vector2> posSortList = new List<Vector2>();
			distSortList.Clear();
			posSortList.Clear();
			Vector2 extpos = _mypos + GetAng2Vect(2600, _angle);
			for (NIKU_ENUMS.NIKUDIR i = NIKU_ENUMS.NIKUDIR.UP; i < NIKU_ENUMS.NIKUDIR.CNT; i++) {
				Vector2 hitPos = new Vector2(0, 0);
				float val = 0;
				// Moves this wall inward by _mysize using the signs in RingOfsTbl.
				Vector4 chkHitArea = new Vector4(
					RingAreaTbl[(int)i].x + (_mysize*RingOfsTbl[(int)i].x),
					RingAreaTbl[(int)i].y + (_mysize*RingOfsTbl[(int)i].y),
					RingAreaTbl[(int)i].z + (_mysize*RingOfsTbl[(int)i].z),
					RingAreaTbl[(int)i].w + (_mysize*RingOfsTbl[(int)i].w)
					);
				if (ChkLineHit(_mypos, extpos , chkHitArea, ref hitPos)) {
					val = (float)NikuMath.GetPoint2Dist(_mypos , hitPos);
				} else {
					val = 2600;
				}
				NikuValueSort valsort = new NikuValueSort();
				valsort.BallID = (int)i;
				valsort.ValueF = val;
				distSortList.Add(valsort);
				posSortList.Add(hitPos);
			}
			// The ordering comes from NikuValueSort's comparison, and the first element's BallID
			// picks which stored hit position is returned.
			distSortList.Sort();
			retx = posSortList[distSortList[0].BallID].x;
			rety = posSortList[distSortList[0].BallID].y;
		}
		retval = new Vector2(retx, rety);
		return retval;
	}

	public static Vector2 PointPerpendicularToLine(Vector2 startLine, Vector2 endLine, Vector2 pointPos) {
	    float linePoint1X = startLine.x; 
        float linePoint1Y = startLine.y;
        float linePoint2X = endLine.x; 
        float linePoint2Y = endLine.y;
        float crossPointX = pointPos.x; 
        float crossPointY = pointPos.y;
        
        // k is the point's signed offset from the line divided by the squared line length, and
        // stepping by k along the line's normal lands on the perpendicular foot on the infinite
        // line. The two line points must differ, as the denominator is the squared length. For
        // example, line (0,0)–(10,0) and point (3,4) give k = -0.4 and the foot (3, 0).
        float k = ((linePoint2Y - linePoint1Y) * (crossPointX - linePoint1X) - (linePoint2X - linePoint1X) * (crossPointY - linePoint1Y)) / (Mathf.Pow(linePoint2Y - linePoint1Y, 2) + Mathf.Pow(linePoint2X - linePoint1X, 2));
        
        float x4 = crossPointX - k * (linePoint2Y - linePoint1Y); 
        float y4 = crossPointY + k * (linePoint2X - linePoint1X);

	    return new Vector2(x4, y4);
	}
	
    //円と線分が交差しているかどうかを判定する関数
    public static bool ChkLineCircleIntersect(Vector2 startLine, Vector2 endLine, Vector2 circleCenter, float circleRadius)
    {
	    Vector2 perpendicularPos = PointPerpendicularToLine(startLine, endLine, circleCenter); // 線分と垂直に交わる点の座標
	    
	    // The segment's bounding box decides whether the foot lies on the segment itself rather
	    // than on its extension.
	    float xMin = Mathf.Min(startLine.x, endLine.x);
	    float xMax = Mathf.Max(startLine.x, endLine.x);
	    float yMin = Mathf.Min(startLine.y, endLine.y);
	    float yMax = Mathf.Max(startLine.y, endLine.y);

        // 始点もしくは終点が円の中にあったら接触していると見なす
        if (Vector2.Distance(circleCenter, startLine) <= circleRadius || Vector2.Distance(circleCenter, endLine) <= circleRadius)
        {
            return true;
        }

        // 垂線が線分よりも外側にあるので、流石に接触しないと判断して良い
        if (perpendicularPos.x < xMin || xMax < perpendicularPos.x)
        {
            return false;
        }
        if (perpendicularPos.y < yMin || yMax < perpendicularPos.y)
        {
            return false;
        }
        
        // 垂線の長さが半径以下であれば円に接触している 
        if (Vector2.Distance(perpendicularPos, circleCenter) <= circleRadius)
        {
            return true;
        }

        return false;
    }
    
    
    public static bool ChkPointInPolygon(List<Vector2> verts, Vector2 test)
    {
        int i, j;
        int nvert = verts.Count;
        bool c = false;
        // Even-odd ray casting toward +x: each edge straddling test.y whose crossing lies right of
        // the point flips c. Edges with both ends on one side of test.y are skipped by the first
        // condition, so horizontal edges never reach the division, and an empty list returns
        // false.
        for (i = 0, j = nvert - 1; i < nvert; j = i++) {
            if (((verts[i].y > test.y) != (verts[j].y > test.y)) &&
                (test.x < ((verts[j].x - verts[i].x) * (test.y - verts[i].y) / (verts[j].y - verts[i].y) + verts[i].x)))
                c = !c;
        }
        return c;
    }

    /// <summary>
    /// 中心・大きさ・回転(ラジアン)から四角形の四隅を求める, going round the corners in order.
    /// </summary>
    public static List<Vector2> GetFourPointFromCenter(Vector2 center, Vector2 size, float radian)
    {
        // Rotates the half-size corners with the standard 2D rotation and offsets them by center.
        // The order (-,-), (+,-), (+,+), (-,+) runs counterclockwise with y up, so the list forms
        // an outline usable by ChkPointInPolygon.
        Vector2 half = size * 0.5f;
        float cos = Mathf.Cos(radian);
        float sin = Mathf.Sin(radian);
        List<Vector2> ret = new List<Vector2>();
        foreach (Vector2 corner in new Vector2[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(half.x, half.y), new Vector2(-half.x, half.y) })
        {
            ret.Add(center + new Vector2(corner.x * cos - corner.y * sin, corner.x * sin + corner.y * cos));
        }
        return ret;
    }

    /// <summary>
    /// 四角形の四隅がすべて多角形の中にあるか (ChkPointInPolygon for each corner).
    /// </summary>
    public static bool Is4PointRectInPolygon(List<Vector2> rect, List<Vector2> polygon)
    {
        // Only the listed points are tested, and an empty rect list returns true.
        foreach (Vector2 point in rect)
        {
            if (!ChkPointInPolygon(polygon, point))
            {
                return false;
            }
        }
        return true;
    }
    
    // 四角形と円が交差しているかどうかを判定する関数
    public static bool ChkRectCircleIntersect(Vector2 rectA, Vector2 rectB, Vector2 rectC, Vector2 rectD, Vector2 circleCenter, float circleRadius)
    {
        // 四角形内に図形の中心が入っていたら明らかに当たっている
        bool isRectInCircle = ChkPointInPolygon(new List<Vector2>{rectA, rectB, rectC, rectD}, circleCenter);
        
        // 円の直径よりも長い壁はないと仮定して、線分と円の交差判定にかかる
        bool isLineABInCircle = ChkLineCircleIntersect(rectA, rectB, circleCenter, circleRadius);
        bool isLineBCInCircle = ChkLineCircleIntersect(rectB, rectC, circleCenter, circleRadius);
        bool isLineCDInCircle = ChkLineCircleIntersect(rectC, rectD, circleCenter, circleRadius);
        bool isLineDAInCircle = ChkLineCircleIntersect(rectD, rectA, circleCenter, circleRadius);
        
        // A hit occurs if the center lies inside the quad or any edge passes within circleRadius.
        // The corners must be given in outline order for the polygon test and the edges to match.
        return isRectInCircle || isLineABInCircle || isLineBCInCircle || isLineCDInCircle || isLineDAInCircle;
    }

    /// <summary>
    /// かべぶろっく１座標をポジションに変換する
    /// </summary>
    /// <param name="block_x"></param>
    /// <param name="block_y"></param>
    /// <returns></returns>
    public static Vector2 StageBlocktoPos(int block_x = 0, int block_y = 0) {
        // Blocks are 30 wide and 35 tall, counted from the ring's bottom-left corner (-300, -260),
        // so block (2, 3) starts at (-240, -155).
        Vector2 ret = Vector2.zero;
		
        ret.x = -300 + (30 * block_x);
        ret.y = -260 + (35 * block_y);
        
        return ret;
    }
	
    /// <summary>
    /// 座標をかべぶろっくコマ位置に変換する
    /// </summary>
    /// <param name="_pos_x"></param>
    /// <param name="_pos_y"></param>
    /// <returns></returns>
    public static int PostoStageBlockX(float pos_x) {
        float tmp = 0; 
         
        // The cast truncates toward zero, so -315 gives -0.5 and maps to block 0, while x -240
        // gives 2.
        tmp = (pos_x - (-300)) / 30;
        return ((int) tmp);
    }
 
    /// <summary>
    /// 座標をかべぶろっくコマ位置に変換する
    /// </summary>
    /// <param name="_pos_x"></param>
    /// <param name="_pos_y"></param>
    /// <returns></returns>
    public static int PostoStageBlockY(float pos_y) {
        float tmp = 0; 
         
        // Same truncation on 35-unit rows from y -260, so y -155 gives 3.
        tmp = (pos_y - (-260)) / 35;
        return ((int) tmp);
    }

    /// <summary>
    /// エリア番号から座標変換する
    /// </summary>
    /// <param name="_area_num"></param>
    /// <returns></returns>
    public static Vector2 AreaNumtoPos(int _area_num_x = 0, int _area_num_y = 0){
        Vector2 ret = Vector2.zero;
		
        // Areas are 200 by 233 and counted from the top-left corner (-300, 440), with area numbers
        // growing downward in y. The +100 and -116 place the point inside the area, so area (1, 2)
        // gives (0, -142).
        ret.x = (-300 + (200 * _area_num_x) + 100);
        ret.y = (440 - (233 * _area_num_y) - 116);
        
        return ret;
    }

    /// <summary>
    /// 座標をエリア番号に変換する (X座標)
    /// </summary>
    /// <param name="_pos_x"></param>
    /// <returns></returns>
    public static int PostoAreaNumX(float _pos_x) {
        // Truncates (x + 300) / 200, so x 0 gives 1.5 → 1.
        int ret = ((int) ( (_pos_x - (-300) ) / 200));
        return ret;
    }

    /// <summary>
    /// 座標をエリア番号に変換する (Y座標)
    /// </summary>
    /// <param name="_pos_y"></param>
    /// <returns></returns>
    public static int PostoAreaNumY(float _pos_y) {
        // Rows count down from y 440, so y -142 gives 582 / 233 ≈ 2.5 → 2, which inverts
        // AreaNumtoPos.
        int ret = ((int) ( (440 - _pos_y) / 233));
        return ret;
    }
    
    

	/// <summary>
	/// intの配列をシャッフルします
	/// _Seedは更新しない、毎回 5 5 5 ぐらいの値を渡して使用します
	/// </summary>
	/// <param name="array"></param>
	/// <param name="forLogic"></param>
	/// <returns></returns>
	public static int[] Shuffle(int[] array, bool forLogic=false) {
		// Works on a copy, so the caller's array is unchanged, and arrays of length 0 or 1 come
		// back as plain copies.
		int len = array.Length;
		int[] newArray = new int[len];
		Array.Copy(array, newArray, len);
		
		// Fisher–Yates from the end: each step swaps the last unshuffled slot with a random slot
		// at or below it. Both a logic draw and a GetRand draw happen at every step whatever
		// forLogic is, so the logic seed advances Length - 1 times. The GetRand draw reads the
		// global state the logic draw just left.
		while(1 < len){
			len--;
			int rndLogic = GetRandLogic(len+1, 0, true);
			int rndVisual = GetRand(len+1, 0, true);
			int idx = forLogic ? rndLogic : rndVisual;
			int tmp = newArray[idx];
			newArray[idx] = newArray[len];
			newArray[len] = tmp;
		}
		return newArray;
	}
	/// <summary>
	/// Vector2の配列をシャッフルします
	/// _Seedは更新しない、毎回 5 5 5 ぐらいの値を渡して使用します
	/// </summary>
	/// <param name="array"></param>
	/// <param name="forLogic"></param>
	/// <returns></returns>
	public static Vector2[] Shuffle(Vector2[] array, bool forLogic=false) {
		// Same shuffle as the int overload, over a copy of Vector2 elements, with the same two
		// draws per step.
		int len = array.Length;
		Vector2[] newArray = new Vector2[len];
		Array.Copy(array, newArray, len);
		
		while(1 < len){
			len--;
			int rndLogic = GetRandLogic(len+1, 0, true);
			int rndVisual = GetRand(len+1, 0, true);
			int idx = forLogic ? rndLogic : rndVisual;
			Vector2 tmp = newArray[idx];
			newArray[idx] = newArray[len];
			newArray[len] = tmp;
		}
		return newArray;
	}
	/// <summary>
	/// Vector4の配列をシャッフルします
	/// _Seedは更新しない、毎回 5 5 5 ぐらいの値を渡して使用します
	/// </summary>
	/// <param name="array"></param>
	/// <param name="forLogic"></param>
	/// <returns></returns>
	public static Vector4[] Shuffle(Vector4[] array, bool forLogic=false) {
		// Same shuffle again for Vector4 elements, with the same logic seed consumption.
		int len = array.Length;
		Vector4[] newArray = new Vector4[len];
		Array.Copy(array, newArray, len);
		
		while(1 < len){
			len--;
			int rndLogic = GetRandLogic(len+1, 0, true);
			int rndVisual = GetRand(len+1, 0, true);
			int idx = forLogic ? rndLogic : rndVisual;
			Vector4 tmp = newArray[idx];
			newArray[idx] = newArray[len];
			newArray[len] = tmp;
		}
		return newArray;
	}
	/// <summary>
	/// Forces the logic-seeded index, so the order follows the logic seed chain.
	/// </summary>
	public static int[] ShuffleLogic(int[] array) {
		return Shuffle(array, true);
	}
	/// <summary>
	/// Vector2の配列をシャッフルします
	/// _SeedLogicは更新する、那由多 5 5 5 ぐらいを渡して使用します
	/// </summary>
	/// <param name="array"></param>
	/// <param name="forLogic"></param>
	/// <returns></returns>
	public static Vector2[] ShuffleLogic(Vector2[] array) {
		// Vector2 form of the logic-seeded shuffle.
		return Shuffle(array, true);
	}
	/// <summary>
	/// Vector4の配列をシャッフルします
	/// _Seedは更新しない、毎回 5 5 5 ぐらいの値を渡して使用します
	/// </summary>
	/// <param name="array"></param>
	/// <param name="forLogic"></param>
	/// <returns></returns>
	public static Vector4[] ShuffleLogic(Vector4[] array) {
		// Vector4 form of the logic-seeded shuffle.
		return Shuffle(array, true);
	}


	/// <summary>
	/// 掛け算をして小数点を丸める
	/// </summary>
	/// <param name="_basevalI"></param>
	/// <param name="_ratevalF"></param>
	/// <returns></returns>
	public static shielded_int MulIntFloat(int _basevalI, float _ratevalF) {
		// The product is formed in double and rounded with Math.Round's default mode, which rounds
		// halves to even: 5 × 0.5 gives 2 and 7 × 0.5 gives 4.
		double basevalI = _basevalI;
		double ratevalF = _ratevalF;
		basevalI *= ratevalF;
		int retval = (int)Math.Round(basevalI);
		return retval;
	}
	/// <summary>
	/// 掛け算をして小数点を切り上げる
	/// </summary>
	/// <param name="_basevalI"></param>
	/// <param name="_ratevalF"></param>
	/// <returns></returns>
	public static shielded_int MulIntFloatCeiling(int _basevalI, float _ratevalF) {
		double basevalI = _basevalI;
		double ratevalF = _ratevalF;
		basevalI *= ratevalF;
		// Ceiling rounds toward positive infinity, so 3 × 0.5 gives 2 and -3 × 0.5 gives -1.
		int retval = (int)Math.Ceiling(basevalI);
		return retval;
	}

	/// <summary>
	/// Easeァンクを呼び出し、値を算出する
	/// </summary>
	/// <param name="_from"></param>
	/// <param name="_to"></param>
	/// <param name="_t"></param>
	/// <param name="_ease"></param>
	/// <returns></returns>
    public static float LerpWave(float _from, float _to, float _t, EASINGWAVE _ease = EASINGWAVE.LinearWave)
    {
        // The wave maps _t to 0 at both ends and 1 at 0.5, so the result starts at _from, reaches
        // _to halfway and returns; Mathf.Lerp clamps its parameter. For example, LinearWave at _t
        // 0.25 yields the midpoint of _from and _to.
        return Mathf.Lerp(_from, _to, EaseFuncWave(_ease).Invoke(_t));
    }
    /// <summary>
    /// Shapes for EaseFuncWave; CNT has no case and falls through to the identity function.
    /// </summary>
    public enum EASINGWAVE
    {
        LinearWave,
        QuadWave,
        SinWave,
        CNT
    }

    public static Func<float, float> EaseFuncWave( EASINGWAVE _easeMode)
    {
        switch (_easeMode)
        {
        // Doubles x, rising linearly to 1 over the first half and falling back over the second, so
        // 0.75 gives 0.5.
        case EASINGWAVE.LinearWave:
            return (float x) =>
            {
                x = x * 2;
                if (x <= 1) { return  x; }
                x--;
                return 1 - x;
            };
        // Quadratic ease-out up and its mirror down: x 0.25 gives 0.75, and 0.75 also gives 0.75.
        case EASINGWAVE.QuadWave:
            return (float x) =>
            {
                x = x * 2;
                if (x <= 1) { return -x * (x - 2); }
                x--;
                return 1 - x * x;
            };
        // A quarter sine up and back down, symmetric about 0.5.
        case EASINGWAVE.SinWave:
            return (float x) =>
            {
                x *= 2;
                if (x <= 1) { return Mathf.Sin(x*Mathf.PI/2);}
                x--;
                return Mathf.Sin((1-x)*Mathf.PI/2);
            };
        }
        // Unlisted modes return x unchanged, which makes LerpWave a plain Lerp.
        return (float x) => { return x; };
    }

	/// <summary>
	/// 基準の長さに対して可変長さってコレ想定時間になるくない？ぐらいで計算する
	/// </summary>
	/// <param name="_baseLength"></param>
	/// <param name="_baseTime"></param>
	/// <param name="_chkLength"></param>
	/// <param name="_limitTime"></param>
	/// <returns></returns>
	public static float ModTimeLength( float _baseLength, float _baseTime, float _chkLength, float _limitTime = 0.0f) {
		// Scales time in proportion to length, so base 100 over 2 seconds with a check length of
		// 150 gives 3. A non-positive base length leaves the time unscaled, and the result never
		// drops below _limitTime.
		if (_baseLength > 0) {
			_baseTime *= (_chkLength / _baseLength);
		}
		if (_baseTime < _limitTime) _baseTime = _limitTime;
		return _baseTime;
	}

	/// <summary>
	/// どこにいっても戻っていく位置
	/// </summary>
	/// <param name="rcvPos"></param>
	/// <returns></returns>
	public static Vector2 GetBackToRopePos(Vector2 atkPos, Vector2 rcvPos) {
		// The ray starts at atkPos and continues away from rcvPos.
		Vector2 vect = (atkPos - rcvPos).normalized;

		// 0 でないなら X は 300(+) or -300(-) を算出、X が 0 なら計算 NG なので正の無限大
		var calcLenToEdgeX = vect.x > 0 ? 300 : -300;
		// Distance along the ray to the left or right rope, chosen by the side vect.x points to;
		// it is infinity when the motion is purely vertical.
		var lenToEdgeX = vect.x != 0 ? (calcLenToEdgeX - atkPos.x) / vect.x : Mathf.Infinity;
		// Y は 反対側
		var calcLenToEdgeY = vect.y > 0 ? 440 : -260;
		var lenToEdgeY = vect.y != 0 ? (calcLenToEdgeY - atkPos.y) / vect.y : Mathf.Infinity;

		// X or Y の終着点のうち lenX までであれば
		var len = Mathf.Min(lenToEdgeX, lenToEdgeY);

		return atkPos + vect * len;
	}

	/// <summary>
	/// 押し出しを行う(pushまでの長さ)
	/// </summary>
	/// <param name="rcvPos"></param>
	/// <returns></returns>
	public static Vector2 GetOverEnemyPos(Vector2 atkPos, Vector2 rcvPos, float overLength, float padding) {
		// Pushes rcvPos further along the attacker-to-receiver direction by up to overLength,
		// stopping padding units short of the first edge reached.
		Vector2 vect = (rcvPos - atkPos).normalized;

		// 0 でないなら X は 300(+) or -300(-) を算出、X が 0 なら計算 NG なので正の無限大
		var calcLenToEdgeX = vect.x > 0 ? 300 - padding : -300 + padding;
		var lenToEdgeX = vect.x != 0 ? (calcLenToEdgeX - rcvPos.x) / vect.x : Mathf.Infinity;
		// Y は 反対側
		var calcLenToEdgeY = vect.y > 0 ? 440 - padding : -260 + padding;
		var lenToEdgeY = vect.y != 0 ? (calcLenToEdgeY - rcvPos.y) / vect.y : Mathf.Infinity;

		// X or Y の終着点を超えない場合
		var len = Mathf.Min(lenToEdgeX, lenToEdgeY, overLength);

		return rcvPos + vect * len;
	}

	/// <summary>
	/// リング上に位置を詰めます.
	/// </summary>
	/// <param name="_posToClamp"> 対象位置</param>
	/// <param name="_dirAngleToPos"> _posToClamp が中心付近の位置を表している想定で、そこへの方向角度</param>
	/// <param name="_centerX"> リングの中心のX座標</param>
	/// <param name="_centerY"> リングの中心のY座標</param>
	/// <returns>リング上に収められた位置</returns>
	public static Vector3 ClampPositionAroundRing(UnityEngine.Vector3 _posToClamp, float _dirAngleToPos, float _centerX = 0, float _centerY = 85, float _additionalMargin = 0)
	{
		// Turns the angle into a direction vector with GetZRotated and forwards the center and
		// margin to the vector overload.
		return ClampPositionAroundRing(_posToClamp, Vector3.right.GetZRotated(_dirAngleToPos), new Vector3(_centerX, _centerY), _additionalMargin);
	}

	/// <summary>
	/// リング上に位置を詰めます.
	/// </summary>
	/// <param name="_posToClamp"> 対象位置</param>
	/// <param name="_dirToPos"> _posToClamp が中心付近の位置を表している想定で、そこへの方向ベクトル</param>
	/// <param name="_center"> リングの中心位置</param>
	/// <returns>リング上に収められた位置</returns>
	public static Vector3 ClampPositionAroundRing(UnityEngine.Vector3 _posToClamp, UnityEngine.Vector3 _dirToPos, UnityEngine.Vector3 _center, float _additionalMargin = 0)
	{
		// Flags a direction whose x or y component is near zero; when both are, both candidates
		// collapse to _center.
		bool lookHorizontal = Mathf.Abs(_dirToPos.x) < 0.001;
		bool lookVertical = Mathf.Abs(_dirToPos.y) < 0.001;

		// X軸に対して補正を行った場合、Y軸がリング範囲内に存在するか
		Vector3 onXCorrectedPos;
		// Candidate 1 clamps x to the ring plus margin, then takes y on the line through _center
		// along _dirToPos at that x.
		float correctedX = Mathf.Clamp(_posToClamp.x, -300 - _additionalMargin, 300 + _additionalMargin);
		float correctedY;
		if (lookHorizontal)
		{
			if (lookVertical)
			{
				// 方向が指定されていない場合は画面中央に戻す
				correctedX = _center.x;
				correctedY = _center.y;
			}
			else
			{
				correctedY = Mathf.Clamp(_posToClamp.y, -260 - _additionalMargin, 440 + _additionalMargin);
			}
		}
		else
		{
			correctedY = _center.y + _dirToPos.y * ((correctedX - _center.x) / _dirToPos.x);
		}
		onXCorrectedPos = new Vector3(correctedX, correctedY);

		// Y軸に対して補正を行った場合、X軸がリング範囲内に存在するか
		Vector3 onYCorrectedPos;
		// Candidate 2 clamps y instead and solves for x on the same line through _center.
		correctedY = Mathf.Clamp(_posToClamp.y, -260 - _additionalMargin, 440 + _additionalMargin);
		if (lookVertical)
		{
			if (lookHorizontal)
			{
				correctedY = _center.y;
				correctedX = _center.x;
			}
			else
			{
				correctedX = Mathf.Clamp(_posToClamp.x, -300 - _additionalMargin, 300 + _additionalMargin);
			}
		}
		else
		{
			correctedX = _center.x + (_dirToPos.x) * ((correctedY -  _center.y) / _dirToPos.y);
		}
		onYCorrectedPos = new Vector3(correctedX, correctedY);
		
		// If only one candidate lies inside the margin-expanded ring it is returned; if both do,
		// the X-clamped one; if neither, _center. For example, center (0, 85), direction (1, 0)
		// and position (500, 20) give candidates (300, 85) and (300, 20), both inside, so (300,
		// 85) is returned.
		bool xInside = IsAroundRing(onXCorrectedPos, _additionalMargin);
		bool yInside = IsAroundRing(onYCorrectedPos, _additionalMargin);

		// more optimal pattern will be found, but it seems to be enough.
		if (xInside && !yInside)
		{
			return onXCorrectedPos;
		}
		else if (!xInside && yInside)
		{
			return onYCorrectedPos;
		}
		else if (xInside && yInside)
		{
			return xInside ? onXCorrectedPos : onYCorrectedPos;
		}

		return _center;
	}

	public static bool IsAroundRing(UnityEngine.Vector3 _pos, float _additionalMargin = 0)
	{
		// Inclusive bounds widened by the margin plus 0.001, so points computed right on an edge
		// still count as inside.
		if(_pos.x < -300 - _additionalMargin - 0.001 || _pos.x > 300 + _additionalMargin + 0.001
			|| _pos.y < -260 - _additionalMargin - 0.001 || _pos.y > 440 + _additionalMargin + 0.001)
			return false;
		return true;
	}

	private static void Log(string log) {
		// Prefixes the message with the current update phase and the matching counter; FixedUpdate
		// uses fixedUpdateCount, and other phase values print nothing.
		switch (BattleLogger.currentUpdateType) {
		case BattleLogger.CurrentUpdateType.Update:
			Debug.Log("[Update:r] " + BattleLogger.updateCount + "> " + log);
			break;
		case BattleLogger.CurrentUpdateType.CoroutineUpdate:
			Debug.Log("[Coroutine:m] " + BattleLogger.updateCount + "> " + log);
			break;
		case BattleLogger.CurrentUpdateType.LateUpdate:
			Debug.Log("[LateUpdate:c] " + BattleLogger.updateCount + "> " + log);
			break;
		case BattleLogger.CurrentUpdateType.FixedUpdate:
			Debug.Log("[FixedUpdate:b] " + BattleLogger.fixedUpdateCount + "> " + log);
			break;
		}
	}

	/// <summary>
	/// ロジック用杭位置配列から最も近い杭位置を返します
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も近い杭位置</return>
	public static Vector2 GetNearestPostPos(Vector2 nowPos)
	{
		// Delegates to GetNearestPos with NIKU's post list; the top and bottom variants differ
		// only in the list passed.
		Vector2 nearestPos = GetNearestPos(nowPos, NIKU.PostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用上部杭位置配列から最も近い杭位置を返します
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も近い杭位置</return>
	public static Vector2 GetNearestTopPostPos(Vector2 nowPos)
	{
		Vector2 nearestPos = GetNearestPos(nowPos, NIKU.TopPostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用下部杭位置配列から最も近い杭位置を返します
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も近い杭位置</return>
	public static Vector2 GetNearestBottomPostPos(Vector2 nowPos)
	{
		Vector2 nearestPos = GetNearestPos(nowPos, NIKU.BottomPostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用杭位置配列から最も遠い杭位置を返します
    /// GetNearestPostPos の逆
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も遠い杭位置</return>
	public static Vector2 GetFarthestPostPos(Vector2 nowPos)
	{
		// The farthest variants delegate to GetFarthestPos with the same three lists.
		Vector2 nearestPos = GetFarthestPos(nowPos, NIKU.PostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用上部杭位置配列から最も遠い杭位置を返します
    /// GetNearestTopPostPos の逆
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も遠い杭位置</return>
	public static Vector2 GetFarthestTopPostPos(Vector2 nowPos)
	{
		Vector2 nearestPos = GetFarthestPos(nowPos, NIKU.TopPostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用下部杭位置配列から最も遠い杭位置を返します
    /// GetNearestBottomPostPos の逆
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も遠い杭位置</return>
	public static Vector2 GetFarthestBottomPostPos(Vector2 nowPos)
	{
		Vector2 nearestPos = GetFarthestPos(nowPos, NIKU.BottomPostPosList);
		return nearestPos;
	}

	/// <summary>
	/// ロジック用杭位置配列から、指定した位置から最も近い杭位置を返します
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も近い杭位置</return>
	public static Vector2 GetNearestPos(Vector2 nowPos, List<Vector2> posList)
	{
		Vector2 nearestPos = Vector2.zero;
		float minMagnitude = Mathf.Infinity;
		// Linear scan in which strict < keeps the first of equally near positions; an empty list
		// returns Vector2.zero.
		foreach (Vector2 pos in posList)
		{
			float mag = Vector2.Distance(pos, nowPos);
			if (mag < minMagnitude)
			{
				minMagnitude = mag;
				nearestPos = pos;
			}
		}
		return nearestPos;
	}

	/// <summary>
	/// ロジック用杭位置配列から、指定した位置から最も遠い杭位置を返します
	/// @note 遅くなるので炎などでは使わないように
	/// </summary>
	/// <param name="nowPos">基準位置</param>
	/// <return>最も遠い杭位置</return>
	public static Vector2 GetFarthestPos(Vector2 _nowPos, List<Vector2> _posList)
	{
		Vector2 nearestPos = Vector2.zero;
		float maxMagnitude = 0;
		// The maximum starts at 0, so an empty list, or one whose positions all equal _nowPos,
		// returns Vector2.zero; ties keep the first.
		foreach (Vector2 pos in _posList)
		{
			float mag = Vector2.Distance(pos, _nowPos);
			if (mag > maxMagnitude)
			{
				maxMagnitude = mag;
				nearestPos = pos;
			}
		}
		return nearestPos;
	}

	/// <summary>
	/// リング内にいるかを確認します
	/// </summary>
	/// <param name="pos">確認対象の座標</param>
	/// <param name="margin">リング内判定に使用するマージン</param>
	/// <returns>リング内にいる場合はtrue, リング外にいる場合はfalse</returns>
    public static bool IsInRing(UnityEngine.Vector2 pos, float margin = 0.0f)
    {
		    // Inclusive bounds, where a positive margin shrinks the area and a negative one widens
		    // it; margin 10 accepts x from -290 to 290.
		    return -300 + margin <= pos.x && pos.x <= 300 - margin && -260 + margin <= pos.y && pos.y <= 440 - margin;
    }

	/// <summary>
	/// どの象限にいるかを返します
	/// </summary>
	/// <param name="_pos">現在地</param>
	/// <returns>0:LD, 1:RD, 2:RU, 3:LU</returns>
	public static NIKU_ENUMS.RING_AREA GetRingArea(Vector2 _pos)
	{
		NIKU_ENUMS.RING_AREA ringArea;
		// Splits at x 0 and y 85, and points exactly on a split go right or up.
		if (_pos.x < 0)
		{
			if(_pos.y < 85)
			{
				ringArea = NIKU_ENUMS.RING_AREA.LD;
			}
			else
			{
				ringArea = NIKU_ENUMS.RING_AREA.LU;
			}
		}
		else
		{
			if(_pos.y < 85)
			{
				ringArea = NIKU_ENUMS.RING_AREA.RD;
			}
			else
			{
				ringArea = NIKU_ENUMS.RING_AREA.RU;
			}
		}
		return ringArea;
	}

	/// <summary>
	/// 指定した地点がリング四辺より外にある場合、リング上で反射させ返します
	/// 瞬間移動などをした際に有効です
	/// リング外から入ってくるのは想定していません
	/// </summary>
	/// <param name="_givenPos">現在地</param>
	/// <returns>反射後の位置</returns>
	public static Vector2 BouncePositionToRing(UnityEngine.Vector2 _givenPos)
	{
		Vector2 reflectedPos = _givenPos;
		// Each coordinate past an edge is mirrored across it once, so x -320 becomes -280 and y
		// 460 becomes 420.
		if (_givenPos.x < -300) reflectedPos.x -= 2 * (_givenPos.x - -300);
		if (300 < _givenPos.x) reflectedPos.x -= 2 * (_givenPos.x - 300);
		if (_givenPos.y < -260) reflectedPos.y -= 2 * (_givenPos.y - -260);
		if (440 < _givenPos.y) reflectedPos.y -= 2 * (_givenPos.y - 440);
		return reflectedPos;
	}

	/// <summary>
	/// X^2 + Y^2 = Z^2 とみなして計算します
	/// （囲い部分を避けているように見えるのは、囲いは半径のマージンがあるためです）
	/// </summary>
	/// <param name="_pos">落ちを考慮したい点</param>
	/// <returns>象限中心両脇の杭に対してコート内可動位置の長さを計算し、短い方向を返す</returns>
	public static NIKU_ENUMS.NIKUDIR GetNearestRope(Vector2 _pos)
	{
		NIKU_ENUMS.NIKUDIR nearestRope = NIKU_ENUMS.NIKUDIR.NONE;
		if (_pos.x < 0) // Left part of ring
		{
			// In the left half, LT wins when the left rope is strictly closer than the top or
			// bottom rope on the same side of y 85. For example, (-250, 0) is 50 from the left
			// rope and 260 from the bottom, so LT.
			if (_pos.y < 85 && _pos.x - -300 < _pos.y - -260
				|| 85 <= _pos.y && _pos.x - -300 < 440 - _pos.y)
			{
				nearestRope = NIKU_ENUMS.NIKUDIR.LT;
			}
		}
		if (0 <= _pos.x) // Right part of ring
		{
			
			// The right half mirrors the left, measuring the side distance as 300 - x.
			if (_pos.y < 85 && 300 - _pos.x < _pos.y - -260
				|| 85 <= _pos.y && 300 - _pos.x < 440 - _pos.y)
			{
				nearestRope = NIKU_ENUMS.NIKUDIR.RT;
			}
		}
		// Otherwise the top or bottom rope is chosen by the same y split at 85, and ties with the
		// side rope also land here. For example, (-100, -240) is 200 from the left and 20 from the
		// bottom, so DW.
		if (nearestRope == NIKU_ENUMS.NIKUDIR.NONE)
		{
			if (_pos.y < 85)
			{
				nearestRope = NIKU_ENUMS.NIKUDIR.DW;
			}
			else
			{
				nearestRope = NIKU_ENUMS.NIKUDIR.UP;
			}
		}
		return nearestRope;
	}
}
