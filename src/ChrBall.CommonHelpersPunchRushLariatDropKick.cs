/*
 * Combo, landing and target-cursor behaviour for a ring character. The `SetCombo_*` methods are
 * entry points: they fill the shared `G_Move*`, `G_StartPOS` and `G_TargetID` fields and pick a
 * first `CONF_STS` state. The `_ChrBallSub_*` handlers then advance that state each frame with
 * `Time.deltaTime`, and coroutines take over for timed sequences and hand control back through
 * `SetConf`. Every cursor helper stores its cursor in `G_AimTransform`, which the stop and hide
 * helpers act on later. The same object also provides a landing squash, an electric-shock display
 * loop, combo bullet collection and geometry lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	// キャラ登場時に実施する処理
	public IEnumerator DoBendAndStretchMotion(Action onBendEnd = null) {

		// Captured once, so both halves of the squash offset from the same base point and the body
		// ends back exactly where it started.
		var initPos = this.chrStatus.nowpos;

		// Idle is switched off before the squash; nothing in this method switches it back on.
		ChgChrIdleOFF();

		// キャラ登場時、着地短のモーションを入れる
		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// First 0.1 s: height scale eases from 1 to 0.75 and the body sinks up to 17 units,
			// both with QuadOut, so most of the drop happens early.
			SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

			var moveDistance = Vector3.down * NORVIRIX.Fade.Lerp(0f, 17, _t, NORVIRIX.Easing.QuadOut);
			this.chrStatus.setNowPos(initPos + moveDistance);
		}, 0.1f));

		// 着地モーション中で処理を挟みたい時は、コールバックで入れられるようにしておく
		onBendEnd.Call();

		// Second 0.1 s mirrors the first with QuadIn: scale returns to 1 and the offset goes from
		// 17 back to 0, so at t = 1 the position is `initPos` again.
		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadIn)));

			var moveDistance = Vector3.down * NORVIRIX.Fade.Lerp(17, 0f, _t, NORVIRIX.Easing.QuadIn);
			this.chrStatus.setNowPos(initPos + moveDistance);
		}, 0.1f));
	}

	#region 汎用タゲ表示関数
	/// <summary>
	/// 汎用タゲ表示関数
	/// </summary>
	/// <param name="execInfo">Exec info.</param>
	/// <param name="target">Target.</param>
	/// <param name="isHoming">If set to <c>true</c> is homing.</param>
	/// <param name="moveTime">Move time.</param>
	public IEnumerator CommonCursorAim(AcAttackVar execInfo, ChrStatus target, bool isHoming = false, float moveTime = 0.1f)
	{
		// Takes a cursor from the pool before the move so it can still be referenced for homing
		// afterwards. The position overload does not fetch another because one is passed in.
		var tmpTargetAim = TargetAimManager.GetIdleObj(execInfo.myChrId);

		// `StartCoroutine` makes this wait for the whole move, including its fixed 0.3 s tail,
		// before homing starts.
		yield return StartCoroutine(CommonCursorAim(execInfo, target.nowpos, moveTime, tmpTargetAim));

		// Homing begins only after the tween has reached the target's position as it was at call
		// time, then follows the target ball's transform.
		if (isHoming) {
			tmpTargetAim.Homing(target.chrBall.transform);
		}
	}
	/// <summary>
	/// キャラ攻撃時のタゲ表示
	/// </summary>
	/// <param name="execInfo">発動キャラ情報</param>
	/// <param name="targetPos">ターゲットのポジション</param>
	/// <param name="moveTime">移動にかかる時間</param>
	/// <param name="_targetAim">カーソルのインスタンス</param>
	public IEnumerator CommonCursorAim(AcAttackVar execInfo, Vector3 targetPos, float moveTime = 0.1f, TargetAim _targetAim = null) {
		// Unity runs a yielded `IEnumerator` as a nested coroutine, so this just forwards to the
		// id-based overload using the attacker's `myChrId`.
		yield return CommonCursorAim(execInfo.myChrId, targetPos, moveTime, _targetAim);
	}

	/// <summary>
	/// キャラ側から指定した位置に攻撃範囲を移動するタゲ表示
	/// </summary>
	/// <param name="useId">攻撃を行うキャラID</param>
	/// <param name="targetPos">ターゲットのポジション</param>
	/// <param name="moveTime">移動にかかる時間</param>
	/// <param name="_targetAim">カーソルのインスタンス</param>
	public IEnumerator CommonCursorAim(int useId, Vector3 targetPos, float moveTime = 0.1f, TargetAim _targetAim = null)
	{
		// 与えられていなかったらオブジェプールから取得
		var tmpTargetAim = _targetAim;
		// A null argument means the caller has no cursor yet, so one is taken from the pool for
		// this character id.
		if (tmpTargetAim == null) {
			tmpTargetAim = TargetAimManager.GetIdleObj(useId);
		}

		tmpTargetAim.ManualActive();
		// The cursor is placed on the character first, so the tween visibly travels from the
		// attacker to the target.
		tmpTargetAim.transform.localPosition = G_Transform.localPosition;

		// Stored so `StopCursorAim`, `StopCursor` and `HideCursor` can act on the most recently
		// aimed cursor. A later aim replaces it.
		G_AimTransform = tmpTargetAim.transform;
		if (G_AimTransform != null) {
			var tmpTween = G_AimTransform.GetComponent<TweenPosition>();
			// Without a `TweenPosition` the cursor stays on the character; the 0.3 s wait below
			// still happens.
			if (tmpTween != null) {
				tmpTween.from = G_Transform.localPosition;
				tmpTween.to = targetPos;
				tmpTween.duration = moveTime;
				tmpTween.ResetToBeginning();
				tmpTween.PlayForward();
			}
		}

		// The wait is fixed at 0.3 s whatever `moveTime` is, so a move longer than 0.3 s is still
		// running when this returns.
		yield return this.WaitForFixedSeconds(0.3f);
	}

	/// <summary>
	/// リンク行動中にタゲを動かす
	/// </summary>
	/// <param name="linkId"></param>
	/// <param name="target"></param>
	/// <param name="isHoming"></param>
	/// <param name="moveTime"></param>
	public IEnumerator CommonCursorAim(int linkId, ChrStatus target, bool isHoming = false, float moveTime = 0.1f)
	{
		// Same flow as the `AcAttackVar` overload, but keyed by a link id. The `ChrStatus` second
		// argument is what selects this overload over the `Vector3` one.
		var tmpTargetAim = TargetAimManager.GetIdleObj(linkId);

		yield return StartCoroutine(CommonCursorAim(linkId, target.nowpos, moveTime, tmpTargetAim));

		if (isHoming) {
			tmpTargetAim.Homing(target.chrBall.transform);
		}
	}

	/// <summary>
	/// ホーミングのターゲットをnullにしてやる
	/// 攻撃を当てたいときに使うやつ
	/// </summary>
	public void StopCursorAim() {
		// Clears the homing target, so the cursor stops following and stays where it is. Does
		// nothing if no cursor has been aimed yet.
		if (G_AimTransform != null) {
			var tmpTragetAim = G_AimTransform.gameObject.GetComponent<TargetAim>();
			if (tmpTragetAim != null) {
				tmpTragetAim.Homing(null);
			}
		}
	}

	/// <summary>
	/// キャラタゲ表示を非表示にするやつ
	/// </summary>
	public void StopCursor() {
		// Calls `Stop` on the current cursor. It differs from `HideCursor`, which calls `Hide`;
		// which one to use depends on what `TargetAim` does in each.
		if (G_AimTransform != null) {
			var tragetAim = G_AimTransform.gameObject.GetComponent<TargetAim>();
			if (tragetAim != null) {
				tragetAim.Stop();
			}
		}
	}

	/// <summary>
	/// 汎用タゲを非表示にする
	/// </summary>
	public void HideCursor() {
		// Acts only on the cursor in `G_AimTransform`, not on every cursor in the pool.
		if (G_AimTransform != null) {
			var tmpTragetAim = G_AimTransform.gameObject.GetComponent<TargetAim>();
			if (tmpTragetAim != null) {
				tmpTragetAim.Hide();
			}
		}
	}
	#endregion

	/// <summary>
	/// 汎用感電処理
	/// </summary>
	public IEnumerator SetCommonElectricStatus(float _time = 3.5f) {
		// 爆発エフェクトと同期させるためにwaitForFixedUpdateを入れている
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Resets the shock counters before the loop, so each shock starts the display pattern from
		// its first step.
		G_ElectricTime = 0.1f;
		G_ElectricCnt = 0;
		// Side is chosen from the x sign; x exactly 0 counts as left.
		if (GetPos().x <= 0f) {
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_LT;
		} else {
			G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_RT;
		}

		//感電音を鳴らす
		SoundManagerUI.Instance.PlaySE(SeId.SE_51);

		// 感電パターンにして
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ELECTORIC);

		// 指定時間は0.1秒間隔で_UpdateChrDispを行う

		float _innerTime = _time;
		// With the default 3.5 s this runs about 35 refreshes 0.1 s apart. Float rounding in the
		// repeated subtraction can leave a small remainder instead of exactly 0.
		while (_innerTime >= 0.1f) {
			yield return this.WaitForFixedSeconds(0.1f);
			_UpdateChrDisp();
			_innerTime -= 0.1f;
		}
		
		// Waits out any remainder below 0.1 s, so the total time matches `_time`.
		if (_innerTime >= 0f) {
			yield return this.WaitForFixedSeconds(_innerTime);
		}

		//パターン値は各攻撃後のように初期化されないため、
		//ここで初期化しとく。（しないと不自然な表示になったりする）
		G_ElectricCnt = 0;
		// Counters go back to their starting values and the direction to `ROPE_NONE`, so the next
		// display does not continue from this pattern.
		G_ElectricTime = 0.1f;
		G_ElectricDir = NIKU_ENUMS.ROPEINF.ROPE_NONE;
	}

	/// <summary>
	/// Creates `_bulletNumber` shared combo bullets, then collects their ids into the caller's set
	/// across fixed updates.
	/// </summary>
	public IEnumerator CommonGetComboBullet(IHaveBulletIdSet _bulletIdSet, int _bulletNumber) {
		for (int i = 0; i < _bulletNumber; i++) {
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		var retryCount = 0;
		// Polls once per fixed update, at most 100 times. If free bullets are not found in time
		// the set ends with fewer ids, so callers should check `Count`. Ids already in the set
		// count toward the target.
		while (retryCount < 100 && _bulletIdSet.BulletIdSet.Count < _bulletNumber) {
			var id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
			if (id != -1) {
				_bulletIdSet.BulletIdSet.Add(id);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
			retryCount++;
		}
	}

	/// <summary>
	/// Returns the index of the nearest of the first four `ComboPostArea` points. Strict `&lt;`
	/// keeps the lower index on ties, and index 0 is returned if every distance is NaN.
	/// </summary>
	int GetNearestPostId(Vector2 _currentPos) {
		int nearestId = 0;
		float nearestDistance = float.MaxValue;

		// Requires `ComboPostArea` to hold at least four entries.
		for (int i = 0; i < 4; i++) {
			var distance = Vector2.Distance(_currentPos, COMBO_DATA.ComboPostArea[i]);
			if (distance < nearestDistance) {
				nearestDistance = distance;
				nearestId = i;
			}
		}

		return nearestId;
	}

	/// <summary>
	/// 汎用確保
	/// </summary>
	NIKU_ENUMS.ROPEINF GetNearestPost(Vector2 _currentPos) {
		int nearestId = 0;
		float nearestDistance = float.MaxValue;

		for (int i = 0; i < 4; i++) {
			var distance = Vector2.Distance(_currentPos, COMBO_DATA.ComboPostArea[i]);
			if (distance < nearestDistance) {
				nearestDistance = distance;
				nearestId = i;
			}
		}

		// Same search as `GetNearestPostId`; the index is cast straight to `ROPEINF`, which relies
		// on enum values 0 to 3 matching the post order.
		return (NIKU_ENUMS.ROPEINF)nearestId;
	}

	/// <summary>
	/// Each case returns two points, start then end. A point lies either on a horizontal edge (y
	/// 685 or -515) with a random x, or on a vertical edge (x 400 or -400) with y 85 plus a random
	/// offset. The sign in front of each random part sets which side it falls on.
	/// </summary>
	private List<Vector2> GetFlyingOrbitData(NIKU_ENUMS.FlyPatternType _flyType) {
		switch (_flyType) {
		case NIKU_ENUMS.FlyPatternType.NNE2SSW:
			return new List<Vector2>() {
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true)  , 685),
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), -515),
			};

		case NIKU_ENUMS.FlyPatternType.NNE2WSW:
			return new List<Vector2>() {
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true),  685),
				new Vector2(-400,      85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.ENE2SSW:
			return new List<Vector2>() {
				new Vector2(400,       85 + (int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), -515),
			};

		case NIKU_ENUMS.FlyPatternType.ENE2WSW:
			return new List<Vector2>() {
				new Vector2(400,       85 + (int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2(-400,      85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.SSE2NNW:
			return new List<Vector2>() {
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true), -515),
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), 685),
			};

		case NIKU_ENUMS.FlyPatternType.SSE2WNW:
			return new List<Vector2>() {
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true), -515),
				new Vector2(-400,      85 + (int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.ESE2NNW:
			return new List<Vector2>() {
				new Vector2(400,       85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), 685),
			};

		case NIKU_ENUMS.FlyPatternType.ESE2WNW:
			return new List<Vector2>() {
							   new Vector2(400,       85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
								new Vector2(-400,      85 + (int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.NNW2SSE:
			return new List<Vector2>() {
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), 685),
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true),  -515),
			};

		case NIKU_ENUMS.FlyPatternType.NNW2ESE:
			return new List<Vector2>() {
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), 685),
				new Vector2(400,       85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.WNW2SSE:
			return new List<Vector2>() {
				new Vector2(-400,      85 + (int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true),  -515),
			};

		case NIKU_ENUMS.FlyPatternType.WNW2ESE:
			return new List<Vector2>() {
				new Vector2(-400,      85 + (int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2(400,       85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.SSW2NNE:
			return new List<Vector2>() {
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), -515),
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true),  685),
			};

		case NIKU_ENUMS.FlyPatternType.SSW2ENE:
			return new List<Vector2>() {
				new Vector2(-(int)NikuMath.GetRandLogic(400, 0, true), -515),
				new Vector2(400,       85 + (int)NikuMath.GetRandLogic(600, 0, true)),
			};

		case NIKU_ENUMS.FlyPatternType.WSW2NNE:
			return new List<Vector2>() {
				new Vector2(-400,      85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2((int)NikuMath.GetRandLogic(400, 0, true),  685),
			};

		// This starts like WSW2NNE but ends on the east side rope.
		case NIKU_ENUMS.FlyPatternType.WSW2ENE:
			return new List<Vector2>() {
				new Vector2(-400,      85 + -(int)NikuMath.GetRandLogic(600, 0, true)),
				new Vector2(400,       85 + (int)NikuMath.GetRandLogic(600, 0, true)),
			};
		// Unknown pattern types return an empty list, so callers must handle a count of zero.
		default:
			return new List<Vector2>();
		}
	}

	/// <summary>
	/// 汎用パンチコンボ
	/// </summary>
	public void SetCombo_PunchRush() {
		// A zero wait makes `PUNCHSTART` move on to `PUNCHEXEC` on its first tick.
		G_MoveWait = 0f;
		SetConf(CONF_STS.CONF_PUNCHSTART);
	}

	void _ChrBallSub_PUNCHSTART() {
		// The counter goes 0 to negative on the first frame, so the combo counters reset and the
		// state advances immediately.
		if (G_MoveWait >= 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait <= 0f) {
				G_AtkComCnt = 0;
				G_AtkComFrame = 0f;
				G_AtkComIndex = 1;

				SetConf(CONF_STS.CONF_PUNCHEXEC);
			}
		}
	}

	/// <summary>
	/// パンチ攻撃モーション
	/// </summary>
	void _ChrBallSub_PUNCHEXEC() {
		// The coroutine runs the whole rush. Parking the state machine in `GENERALCOMBOWAIT` stops
		// this handler from starting it again next frame.
		StartCoroutine(_PuncheRushAnime());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	private IEnumerator PlaySePunchRush(int _puncheNum) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// One sound per attack, spaced 0.25 s apart, matching the interval between hit passes in
		// `_PuncheRushAnime`.
		for (int _i = 0; _i < _puncheNum; _i++) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_27);

			yield return this.WaitForFixedSeconds(0.25f);
		}
	}

	/// <summary>
	/// ラリアットコンボ（縦横共通）
	/// </summary>
	/// <param name="comboid">コンボデータセットID</param>
	/// <param name="postid">敵のどの位置に打つか？</param>
	/// <param name="_lariattype">汎用タックル攻撃種別</param>
	public void SetCombo_Lariat(int comboid, int postid, ComboData.Type _lariattype = ComboData.Type.VerticalTackleAttack) {
		// `AURA_BASE_TIME` is the delay counted down by the lariat wait handlers before the attack
		// starts.
		G_MoveWait = AURA_BASE_TIME;
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_StartPOS = G_MoveST;
		// `G_StartPOS` is the return point the attack handlers clamp to at the end. `G_MoveED`
		// holds the post's lariat position.
		G_MoveED = COMBO_DATA.ComboLariatPos[postid];
		G_MoveSPD = COMBO_LARIAT_SPD;
		G_MoveFRM = 0f;
		G_TargetID = postid;

		// 攻撃種別ごとの処理分岐
		switch (_lariattype) {
		// Vertical and horizontal types only differ in which wait state runs next.
		case ComboData.Type.VerticalTackleAttack:
			SetConf(CONF_STS.CONF_LARIATWAIT);
			break;

		case ComboData.Type.HorizontalTackleAttack:
			SetConf(CONF_STS.CONF_LARIATWAIT_HORIZONTAL);
			break;

		// The puppet-doll type also reserves a shared combo bullet before its state starts. Any
		// other type sets the move fields but leaves the state unchanged.
		case ComboData.Type.PuppetDoll:
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
			SetConf(CONF_STS.CONF_LARIATREADY_PUPPETDOLL);
			break;
		}
	}

	#region 縦ラリアット
	void _ChrBallSub_LARIATWAIT() {
		// Counts the aura delay down each frame. Once it is zero or below, later frames fall
		// straight through to the attack setup.
		if (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0f) {
				return;
			}
		}

		SeqBattle.SetComboAtack(G_ObjIndex);

		// The combo value is turned into a 0-based level clamped to 0..3. For example, values 0 or
		// 1 give 0, and values of 4 or more give 3.
		var BasePat = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) - 1;
		if (BasePat < 0) {
			BasePat = 0;
		} else if (BasePat > 3) {
			BasePat = 3;
		}

		var Attrib = RingCashManager.GetCharaAttribute(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		// Effect id is `FRIEND_LARIATLV1` plus four per attribute step plus the level. For
		// example, attribute 2 with level 2 gives an offset of (2-1)*4+2 = 6.
		StartComboRariat((ChrBall.PART_EFC)((int)(ChrBall.PART_EFC.FRIEND_LARIATLV1)+((int)(Attrib)-1)*4+BasePat), 180.0);
		SetOffsetRotZ(180f);
		G_AtkComIndex = 0;

		Vector3 orgPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		// The onomatopoeia effect is placed at a random offset around the character so repeated
		// hits don't stack exactly.
		float offsetX = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float nextX = orgPos.x + offsetX;
		float offsetY = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float nextY = orgPos.y + offsetY;
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_09, nextX, nextY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

		// `G_AtkComIndex` was set to 0 above, so the attack starts with the upward leg.
		SetConf(CONF_STS.CONF_LARIATATACK);
	}

	void _ChrBallSub_LARIATATACK() {
		float tmpx = 0f;
		float tmpy = 0f;
		// A three-leg bounce: index 0 goes up to the top rope, 1 goes down to the bottom rope, and
		// 2 goes back up to the start height and ends the combo.
		switch (G_AtkComIndex) {
		case 1:
			tmpx = G_Transform.localPosition.x;
			// While the boss KO animation plays, every leg moves at one tenth of `G_MoveSPD`.
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpy = G_Transform.localPosition.y - Time.deltaTime * G_MoveSPD;
			} else {
				tmpy = G_Transform.localPosition.y - Time.deltaTime * (G_MoveSPD / 10f);
			}

			// 衝突前に曲がる
			if (tmpy < -260f) {
				// Passing -260 clamps the position to -220 and sends a rope hit there, so the
				// character turns before reaching the rope line.
				SetOffsetRotZ(180f);
				SeqBattle.Instance.SetHitRope(tmpx, -220f, false, true, true);
				tmpy = -220f;

				G_AtkComIndex++;
			}

			break;

		case 2:
			tmpx = G_Transform.localPosition.x;
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpy = G_Transform.localPosition.y + Time.deltaTime * (G_MoveSPD);
			} else {
				tmpy = G_Transform.localPosition.y + Time.deltaTime * (G_MoveSPD / 10f);
			}
			// Clamped to the starting height. The combo flag is then cleared and `COMBORET` takes
			// over, moving from here back to `G_StartPOS` with speed 4.
			if (tmpy > G_StartPOS.y) {
				tmpy = G_StartPOS.y;
				StopComboRariat();
				SeqBattle.ClrComboAtack(G_ObjIndex);
				G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
				G_MoveED = G_StartPOS;
				G_MoveSPD = 4f;
				G_MoveFRM = 1f;
				SetConf(CONF_STS.CONF_COMBORET);
			}
			break;

		default:
			tmpx = G_Transform.localPosition.x;
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpy = G_Transform.localPosition.y + Time.deltaTime * G_MoveSPD;
			} else {
				tmpy = G_Transform.localPosition.y + Time.deltaTime * (G_MoveSPD / 10f);
			}
			// Passing 440 clamps the position to 410 and registers a rope hit at that height.
			if (tmpy > 440f) {
				SetOffsetRotZ(0f);
				SeqBattle.Instance.SetHitRope(tmpx, 410f, false, true, true);
				tmpy = 410f;

				// Set to 1 rather than incremented, so the downward leg follows even though this
				// leg ran as index 0.
				G_AtkComIndex = 1;
			}
			break;
		}
		Vector3 nextpos = new Vector3(tmpx, tmpy, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, nextpos);
	}
	#endregion
	#region 横ラリアット
	void _ChrBallSub_LARIATWAIT_Horizontal() {
		if (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0f) {
				return;
			}
		}

		SeqBattle.SetComboAtack(G_ObjIndex);

		var BasePat = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) - 1;
		if (BasePat < 0) {
			BasePat = 0;
		} else if (BasePat > 3) {
			BasePat = 3;
		}

		var Attrib = RingCashManager.GetCharaAttribute(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);

		// ターゲットは一列しかないため、表示位置ずらしていくのは無し
		StartComboRariat((ChrBall.PART_EFC)((int)(ChrBall.PART_EFC.FRIEND_LARIATLV1) + ((int)(Attrib) - 1) * 4 + BasePat), 90.0);
		SetOffsetRotZ(90f);
		G_AtkComIndex = 0;

		Vector3 orgPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		float offsetX = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float nextX = orgPos.x + offsetX;
		float offsetY = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float nextY = orgPos.y + offsetY;
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_09, nextX, nextY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

		// The state is parked until `_LariatCreateEffect` finishes and switches to the horizontal
		// attack.
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT);

		StartCoroutine(_LariatCreateEffect());
	}

	void _ChrBallSub_LARIATATACK_Horizontal() {
		// Re-activated every frame while the prefab exists, and the character sprite is hidden so
		// only the effect shows.
		if (_HorizontalLariatTmpObj != null) {
			_HorizontalLariatTmpObj.SetActive(true);
			SetCharaDispOFF();
		}

		float tmpx = 0f;
		float tmpy = 0f;
		switch (G_AtkComIndex) {
		case 1:
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpx = G_Transform.localPosition.x - Time.deltaTime * G_MoveSPD;
			} else {
				tmpx = G_Transform.localPosition.x - Time.deltaTime * (G_MoveSPD / 10f);
			}
			tmpy = G_Transform.localPosition.y;

			// 衝突前に曲がる
			if (tmpx < -300f) {
				SetOffsetRotZ(90f);
				SeqBattle.Instance.SetHitRope(-325f, tmpy, false, true, true);
				tmpx = -325f;

				G_AtkComIndex++;
			}
			break;

		case 2:
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpx = G_Transform.localPosition.x + Time.deltaTime * (G_MoveSPD);
			} else {
				tmpx = G_Transform.localPosition.x + Time.deltaTime * (G_MoveSPD / 10f);
			}
			tmpy = G_Transform.localPosition.y;
			// Reaching the start x ends the combo the same way as the vertical version, with the
			// return handled by `COMBORET`.
			if (tmpx > G_StartPOS.x) {
				tmpx = G_StartPOS.x;
				StopComboRariat();

				// Deletion is deferred to a coroutine, because it waits for the state to become
				// ready before destroying the effect.
				if (_HorizontalLariatTmpObj != null) {
					StartCoroutine(_LariatDeleteEffect());
				}

				SeqBattle.ClrComboAtack(G_ObjIndex);
				G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
				G_MoveED = G_StartPOS;
				G_MoveSPD = 4f;
				G_MoveFRM = 1f;
				SetConf(CONF_STS.CONF_COMBORET);
			}
			break;

		default:
			if (!SeqBattle.Instance.G_BossKoAnimeFlag) {
				tmpx = G_Transform.localPosition.x + Time.deltaTime * G_MoveSPD;
			} else {
				tmpx = G_Transform.localPosition.x + Time.deltaTime * (G_MoveSPD / 10f);
			}
			tmpy = G_Transform.localPosition.y;
			// Passing 300 clamps the position to 325 and registers a rope hit on the right side.
			if (tmpx > 300f) {
				SetOffsetRotZ(-90f);
				SeqBattle.Instance.SetHitRope(325f, tmpy, false, true, true);
				tmpx = 325f;

				G_AtkComIndex = 1;
			}
			break;
		}
		Vector3 nextpos = new Vector3(tmpx, tmpy, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, nextpos);
	}

	/// <summary>
	/// ラリアットエフェクト呼び出し
	/// </summary>
	IEnumerator _LariatCreateEffect() {
		// エフェクトプレハブ呼び出し
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Cleared first, so the attack handler does not treat a previous effect as present while a
		// new one is being created.
		_HorizontalLariatTmpObj = null;
		GameObject _ComboObj = _getComboPrefab(true);

		// Without a usable prefab the attack runs with the plain character sprite, which is still
		// shown.
		if (_ComboObj == null || _ComboObj.name == "blank") {
			UnityEngine.Debug.Log("エフェクトプレハブは無いので、通常の水平タックル");
			SetConf(CONF_STS.CONF_LARIATATACK_HORIZONTAL, false);
			yield break;
		}

		// Tries instantiation up to 100 times, waiting a fixed update after each miss. If every
		// attempt fails, the attack still starts without an effect.
		for (int _G_MoveWait = 0; _G_MoveWait < 100; _G_MoveWait++) {
			if (_HorizontalLariatTmpObj == null) {
				_HorizontalLariatTmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;

				if (_HorizontalLariatTmpObj == null) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			if (_HorizontalLariatTmpObj != null) {
				// The effect is parented to this object and kept inactive on the character's
				// layer; the attack handler activates it on its first frame.
				_HorizontalLariatTmpObj.transform.parent = this.transform;
				_HorizontalLariatTmpObj.transform.Identify();
				_HorizontalLariatTmpObj.SetActive(false);
				NGUITools.SetLayer(_HorizontalLariatTmpObj, G_TransChrBase.gameObject.layer);
				break;
			} else {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		// Switching to the attack state only after setup keeps the attack handler from running
		// before the effect exists.
		SetConf(CONF_STS.CONF_LARIATATACK_HORIZONTAL, false);
	}

	/// <summary>
	/// ラリアットエフェクト削除
	/// </summary>
	IEnumerator _LariatDeleteEffect() {
		// Waits for the state to reach ready after `COMBORET`, so the effect stays visible until
		// the return finishes. Then it restores the sprite.
		yield return StartCoroutine(WaitForConfReady());

		Destroy(_HorizontalLariatTmpObj);
		_HorizontalLariatTmpObj = null;

		SetCharaDispON();
	}
	#endregion

	/// <summary>
	/// ドロキックコンボ
	/// </summary>
	public void SetCombo_DropKick(int comboid, NIKU_ENUMS.ROPEINF _postid) {
		G_MoveWait = AURA_BASE_TIME;
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_StartPOS = G_MoveST;
		// The target is the top point of the chosen rope post.
		G_MoveED = NIKU_DATA.ComboPostTop[(int)_postid];
		// Speed 3 makes `G_MoveFRM` reach 1 after about a third of a second in `DROPAIMING`.
		G_MoveSPD = 3f;
		G_MoveFRM = 0f;
		G_MoveRopePost = _postid;

		SetConf(CONF_STS.CONF_DROPJUMP);
	}

	void _ChrBallSub_DROPJUMP() {
		// Only runs while the aura delay is positive; after the jump starts, the next state takes
		// over.
		if (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait <= 0f) {
				SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
				SeqBattle.SetCharaDir(G_ObjIndex, -90.0);

				// Starts a jump of 160 timed by the same speed used for the horizontal move, so
				// both parts of the motion use one rate.
				G_JumpBody.SetJump(160f, G_MoveSPD);
				SetConf(CONF_STS.CONF_DROPAIMING);
				SeqBattle.SetCharaStatus(G_ObjIndex, 131072ul);
			}
		}
	}

	void _ChrBallSub_DROPAIMING() {
		float tmpx = 0f;
		float tmpy = 0f;
		// `G_MoveFRM` is the 0..1 fraction of the straight move from `G_MoveST` to `G_MoveED`. The
		// frame it reaches 1 switches to aiming instead of moving.
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1f) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_24);

			// Target -1 makes the cursor aim at the fixed point (0, 85).
			G_TargetID = SeqBattle.GetHomingAttackTarget();

			var tmpTargetAim = TargetAimManager.GetIdleObj(G_ObjIndex);
			tmpTargetAim.ManualActive();
			tmpTargetAim.transform.localPosition = G_Transform.localPosition;

			G_AimTransform = tmpTargetAim.transform;
			if (G_AimTransform != null) {

				Vector3 chgor = G_Transform.localPosition;
				Vector3 tagpos;

				if (G_TargetID == -1) {
					tagpos = new Vector3(0, 85, 0);
				} else {
					tagpos = SeqBattle.GetCharaPosi(G_TargetID);
				}
				TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition>();
				if (tmpTween != null) {
					tmpTween.from = new Vector3(chgor.x, chgor.y, 0f);
					tmpTween.to = new Vector3(tagpos.x, tagpos.y, 0f);
					tmpTween.duration = 0.1f;
					// When the 0.1 s tween ends, `FinishedAim` is sent to this object.
					tmpTween.eventReceiver = gameObject;
					tmpTween.callWhenFinished = "FinishedAim";
					tmpTween.ResetToBeginning();
					tmpTween.PlayForward();
				}
			}

			// Resets the counter so `DROPWAITAIM` can reuse it as elapsed time counting up.
			G_MoveWait = 0f;
			SetConf(CONF_STS.CONF_DROPWAITAIM);
			return;
		} else {
			tmpx = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			tmpy = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		}

		Vector3 nextpos = new Vector3(tmpx, tmpy, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, nextpos);
	}

	void _ChrBallSub_DROPWAITAIM() {
		// After 0.2 s the state moves on to `DROPAIM`, which leaves time for the 0.1 s cursor
		// tween to finish first.
		G_MoveWait += Time.deltaTime;
		if (G_MoveWait > 0.2f) {
			SetConf(CONF_STS.CONF_DROPAIM);
		}
	}

	//--------------------------------------------------
	public abstract partial class AcAttackVar {
		/// <summary>
		/// Both properties read live from the cached status, so they reflect the character's
		/// current position and height size.
		/// </summary>
		public Vector3 myPos { get{ return myStatus.nowpos; }}
		public float   mySize{ get{ return myStatus.sizeH; }}


		/// <summary>
		/// Must run before the other members are used, because it caches the status, ball and start
		/// position for `_myChrId`.
		/// </summary>
		public virtual void Initialize( int _myChrId ){
			this.myChrId = _myChrId;
			this.myStatus = RingStatus.Instance.ChrList[ _myChrId ];
			this.myBall   = myStatus.chrBall;
			this.initialPos = myStatus.nowpos;
			int _chrComboValue = RingCashManager.GetCharaComboValueB( myStatus.chrid, myStatus.isBreakOn );
			// The combo value is clamped to 1..4, so out-of-range data still gives a valid rank.
			this.comboRank = Mathf.Clamp( _chrComboValue, 1, 4 );
		}
	}

	//逆風突き処理
	IEnumerator _PuncheRushAnime(){

		// Starts on a fixed update so the effects line up with the physics step.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//plrの位置取得
		var plrRelPos = SeqBattle.GetCharaPosi( G_ObjIndex );
		//攻撃数計算
		var attackCount = RingCashManager.GetCharaComboValueB(
			G_ObjIndex,
			SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn
		);
		// Sized at five entries per attack. The pass loop below reads every slot, so the
		// `ComboPunchePosRot` rows used are expected to fill it. An attack count of 0 gives an
		// empty array, and only the onomatopoeia passes run.
		Vector4[] eftPosAndFlickAngles = new Vector4[attackCount * 5];
		StartCoroutine( PlaySePunchRush(attackCount) );

		int k = 0;

		for( int _pazcnt = 0; _pazcnt < attackCount; _pazcnt++ ){
			// Each `Vector4` holds an x and y offset from the character, a z rotation and a w
			// scale for one punch effect.
			foreach( Vector4 _posang in NIKU.ComboPunchePosRot[ _pazcnt ] ){
				eftPosAndFlickAngles[k] = _posang;
				k++;
			}
		}

		//シャッフル
		eftPosAndFlickAngles = NikuMath.ShuffleLogic(eftPosAndFlickAngles);

		// `_coinAssistI` walks the shuffled array across all passes, from 0 up to `attackCount*5 -
		// 1`.
		int _coinAssistI = 0;
		float _coinAssistDir = DH_SPD_BULLET2NDDOWN;
		// Five passes 0.25 s apart, each firing `attackCount` punches, so the rush lasts about
		// 1.25 s.
		for( int _pazz = 0; _pazz < 5 ; _pazz++ ){

			for( int _cntt = 0 ; _cntt < attackCount ; _cntt++ ){

				//エフェクト表示
				float _flickdx = eftPosAndFlickAngles[_coinAssistI].x;
				float _flickdy = eftPosAndFlickAngles[_coinAssistI].y;
				float _scal_f  = eftPosAndFlickAngles[_coinAssistI].w;
				float _angl_z  = eftPosAndFlickAngles[_coinAssistI].z;

				HitEffectManager.Instance.SetHitEffectPos (
					HitEffectManager.HIT_TYPE_STS.NEW_PUNCH,
					plrRelPos.x + _flickdx,
					plrRelPos.y + _flickdy,
					0.5f, 
					_scal_f,
					_angl_z, 
					1.0f, 1.0f,
					HitEffect.HIT_REGIST_MODE.COMMON
				);

				//本命攻撃
				SeqBattle.Instance._PuncheRushHitJudge( G_ObjIndex, new Vector2(plrRelPos.x + _flickdx,plrRelPos.y + _flickdy) );

				// Advanced once per punch, so no effect entry is used twice in one rush.
				_coinAssistI++;

			}

			// The x offset starts at `DH_SPD_BULLET2NDDOWN` and flips sign each pass, so this
			// effect alternates sides. The y offset is random, within 20 either way.
			float _rdmPos_x = plrRelPos.x + _coinAssistDir;
			float _rdmPos_y = plrRelPos.y + (float)NikuMath.GetRandFloat(20.0f, -20.0f);
			HitEffectManager.Instance.SetHitEffectPos (
				HitEffectManager.HIT_TYPE_STS.ONOMATOPE_06,
				_rdmPos_x, _rdmPos_y, 0.55f, 
				0.0f, 0.0f,
				1.0f, 1.0f,
				HitEffect.HIT_REGIST_MODE.COMMON
			);

			yield return this.WaitForFixedSeconds( 0.25f );

			// The sign flips after the wait, so pass 1 uses the positive offset, pass 2 the
			// negative one, and so on.
			_coinAssistDir *= -1.0f;
		}
		
		//終端処理
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		// Restores the character's pattern, direction, speed, rotation and combo flags, then
		// returns the state machine to ready.
		SeqBattle.SetCharaDir( G_ObjIndex, -90.0d );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0.0d );
		SetOffsetRotZ(0, false);
		SeqBattle.ClrComboUse( G_ObjIndex );
		SeqBattle.ClrCharaStatus( G_ObjIndex, 0x00800000UL );
		SetConf(CONF_STS.CONF_READY, false);
	}
}
