/*
 * Runs three special-skill sequences for the battle sequencer as Unity coroutines: FatalSquare
 * (the enemy is dropped, shrunk into a door effect and later thrown back out), MakaiOlap (a jump
 * onto the enemy's head and a spinning stamp), and the start of SleeperHoldKai. Each sequence is a
 * chain of StartCoroutine calls that only continue once the previous step has finished. Per-skill
 * info objects carry the participants, looked-up transforms and damage totals between the steps.
 * Draw priorities are set by hand only after SortFlag is cleared and a frame end has passed.
 * MakaiOlap and SleeperHoldKai finish by setting the phase to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;
using Beltelio;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Instantiates the skill effect at the origin and parents it under the given ball's character
	/// base, on that base's layer. It is returned inactive with unit scale and zero local position,
	/// so the caller decides when it appears.
	/// </summary>
	private GameObject _GetFatalSquareStrawEffect(ChrBall _myball)
	{
		GameObject game_object = null;
		game_object = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		game_object.SetActive(false);
		NGUITools.SetLayer(game_object, _myball.G_TransChrBase.gameObject.layer);
		game_object.transform.parent = _myball.G_TransChrBase;
		game_object.transform.localScale = new Vector3(1f, 1f, 1f);
		game_object.transform.localPosition = new Vector3(0f, 0f, 0f);
		return game_object;
	}

	private Dictionary<string, GameObject> GetFatalSquareOtherEffect()
	{
		// The lookup key "FatalSquare" must match the one ChangeCharaFatalSquare reads, or that
		// lookup throws KeyNotFoundException.
		return new Dictionary<string, GameObject> { { "FatalSquare", _GetSpOtherEffectPrefab("FatalSquare", "1") } };
	}

	/// <summary>
	/// Results reach the caller only through the two callbacks, and both run after the whole
	/// sequence has finished.
	/// </summary>
	private IEnumerator CoDamageFatalSquare(FatalSquareInfo param, Dictionary<string, GameObject> _tmpEffectObjDic, ChrStatus _mySts, ChrBall _myBall, ChrStatus _enSts, ChrBall _enBall, GameObject _chreffectObj, bool _tmpweak, int _skldmg, Action<List<GameObject>> _callback, Action<int> _callback2)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<GameObject> result = new List<GameObject>();
		int alldmg = 0;
		_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		// Passing false gives the receiving ball priority 856 and the attacker 848.
		yield return StartCoroutine(_FatalSquare_ChangePriority(false, param));
		yield return StartCoroutine(ChangeCharaFatalSquare(_tmpEffectObjDic, _mySts, _enSts, _enBall, delegate(GameObject _t)
		{
			result.Add(_t);
		}));
		_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		// result[0] is the effect that ChangeCharaFatalSquare has just added, so that call must
		// run first.
		yield return StartCoroutine(FatalSquareInDenshiRenji(param, _mySts, _myBall, _enSts, _enBall, _chreffectObj, result[0], _tmpweak, _skldmg, delegate(int _t)
		{
			alldmg = _t;
		}));
		_callback(result);
		_callback2(alldmg);
	}

	private IEnumerator ChangeCharaFatalSquare(Dictionary<string, GameObject> _tmpEffectObjDic, ChrStatus _mySts, ChrStatus _enSts, ChrBall _enBall, Action<GameObject> callback)
	{
		GameObject result = null;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Puts the attacker on the enemy's position before the effect is spawned, and turns
		// SortFlag back on after _FatalSquare_ChangePriority cleared it.
		_mySts.nowpos = _enSts.nowpos;
		SortFlag = true;
		_mySts.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);
		_enSts.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);
		// The effect is spawned under the enemy's base rather than the attacker's, and on its
		// layer, so it follows the enemy's transform.
		result = Instantiate(_tmpEffectObjDic["FatalSquare"], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		result.transform.parent = _enBall.G_TransChrBase;
		result.transform.Identify();
		NGUITools.SetLayer(result, _enBall.G_TransChrBase.gameObject.layer);
		result.SetActive(true);
		// The callback receives the effect only after it has been parented, reset and activated.
		callback(result);
	}

	private IEnumerator FatalSquareInDenshiRenji(FatalSquareInfo param, ChrStatus _mySts, ChrBall _myBall, ChrStatus _enSts, ChrBall _enBall, GameObject _chreffectObj, GameObject _FatalSquareeffectObj, bool _tmpweak, int _skldmg, Action<int> _callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 _RCV_TARGET_Y = _enSts.nowpos;
		// The drop target lies below the enemy by both characters' heights combined. For example,
		// an enemy at y 100 with heights 40 and 60 drops to y 0 over 0.1 seconds.
		Vector3 posMoveEnd = _enSts.nowpos + new Vector3(0f, -(_mySts.sizeH + _enSts.sizeH), 0f);
		_mySts.setStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHRCMN_BUFCHR_HIDEALL);
		_enSts.chrBall.ChgChrIdleOFF();
		_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			_enSts.setNowPos(Fade.Lerp(_RCV_TARGET_Y, posMoveEnd, _t, Easing.Linear), _forceF: false);
		}, 0.1f));
		// The position reached is read back instead of reusing posMoveEnd, because the later rise
		// starts from wherever setNowPos actually left the enemy.
		Vector3 posMoveEndInitial = _enSts.nowpos;
		yield return StartCoroutine(StartToEndCutinCo());
		_myBall.SetCharaDispOFF();
		_myBall.BackFireStop();
		// The boss fire is hidden only when the boss slot is in use and belongs to the skill user.
		if (RingCashManager.ChkBossUse() && RingCashManager.GetBossSlot() == G_SklUseID)
		{
			DispBossFire(G_SklUseID, false);
		}
		_chreffectObj.SetActive(true);
		Transform transDoorOpen = _chreffectObj.transform.GetChild(0).FindChild("PanelChara/SpriteDoorOpen");
		Transform transDoorClose = _chreffectObj.transform.GetChild(0).FindChild("PanelChara/DoorClose");
		// The door and body transforms are stored on param because CoSpAttackDoorClose and the
		// later attack steps work on the same objects. A missing path here makes FindChild return
		// null, and the code after it fails.
		param.transDoorOpen = transDoorOpen;
		param.transDoorClose = transDoorClose;
		param.transBodyActionPrev = _chreffectObj.transform.GetChild(0).FindChild("PanelChara");
		param.transBodyActionAfter = _chreffectObj.transform.GetChild(0).FindChild("PanelEffect/BodyRoot");
		param.transDoorOpenAfter = _chreffectObj.transform.GetChild(0).FindChild("PanelEffect/BodyRoot/DoorOpen");
		param.transDoorCloseAfter = _chreffectObj.transform.GetChild(0).FindChild("PanelEffect/BodyRoot/DoorClose");
		GameObject objEffectSpark = _chreffectObj.transform.GetChild(0).FindChild("PanelChara/Spark").gameObject;
		Vector3 posMoveDoorCloseStart = transDoorClose.localPosition;
		// The closed door slides 3 local units to the left, with CubicIn easing, over
		// DEVIL_WAIT_TIME.
		Vector3 posMoveDoorCloseEnd = posMoveDoorCloseStart + new Vector3(-3f, 0f);
		_enSts.chrLife.HideDamageAnime();
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			transDoorClose.localPosition = Fade.Lerp(posMoveDoorCloseStart, posMoveDoorCloseEnd, _t, Easing.CubicIn);
		}, DEVIL_WAIT_TIME));
		transDoorClose.gameObject.SetActive(false);
		transDoorOpen.gameObject.SetActive(true);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			// The open door's x scale springs from 0.8 to 1.2 with ElasticOut. The final scale is
			// saved to param.scaleOpenDoorEnd.
			float y = NikuEase.Lerp(0.8f, 1.2f, _t, NikuEase.EASING.ElasticOut);
			transDoorOpen.localScale = new Vector3(y, 1f);
		}, 0.2f));
		param.scaleOpenDoorEnd = transDoorOpen.localScale;
		yield return new WaitForSeconds(0.3f);
		objEffectSpark.SetActive(true);
		_StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);
		param.rcvBall.SetShadowOFF();
		float vibrateLate = 1.5f;
		// The enemy vibrates at 1.5 while it is being pulled in, and ClrCharaVibe stops this once
		// the fade ends.
		_enBall.SetCharaVibe(vibrateLate);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119);
		Vector3 posStart = _enSts.nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_enSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
			// Over 1 second the enemy shrinks from full size to zero while it moves from the
			// dropped position back up to its starting position, so it seems to vanish into the
			// door.
			_enBall.SetBodyScale(Fade.Lerp(Vector2.one, Vector2.zero, _t, Easing.CubicIn));
			_enSts.setNowPos(Fade.Lerp(posMoveEndInitial, _RCV_TARGET_Y, _t, Easing.CubicIn), _forceF: false);
		}, 1f));
		_enBall.ClrCharaVibe();
		// The after-body panel is shown before the open door is hidden. The pre-body and spark are
		// switched off 0.3 seconds later.
		param.transBodyActionAfter.gameObject.SetActive(true);
		transDoorOpen.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		param.transBodyActionPrev.gameObject.SetActive(false);
		objEffectSpark.SetActive(false);
	}

	private IEnumerator CoSpAttackDropOut(FatalSquareInfo param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var sklhit_return_shaft = param.rcvStatus.nowpos;
		// First lifts the receiver by its own height, then re-reads the position as the base for
		// the ejection arc.
		param.rcvStatus.setNowPos(new Vector3(sklhit_return_shaft.x, sklhit_return_shaft.y + param.rcvStatus.sizeH, sklhit_return_shaft.z), _forceF: false);

		sklhit_return_shaft = param.rcvStatus.nowpos;

		Vector3 _sklhit_backpos = Vector3.zero;
		// The x sign picks the direction. At x >= 0 the receiver flies toward lower x and turns 90
		// degrees with QuadOut scaling; otherwise it flies toward higher x, turns to KMO_TURN_ROT
		// and scales linearly.
		if(sklhit_return_shaft.x >= 0) {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
				param.rcvBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.one, _t, NORVIRIX.Easing.QuadOut));
				param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f, _t), _centerF: false);
				// The horizontal travel is the attacker's height plus 40. For example, x 50 with
				// an attacker height of 60 ends at x -50.
				_sklhit_backpos.x = NORVIRIX.Fade.Lerp(sklhit_return_shaft.x, sklhit_return_shaft.x - (param.atkStatus.sizeH + 40), _t);
				// The height follows a LinearWave between the base y and the base y plus the
				// attacker's height divided by 1.5, which is 40 for a height of 60.
				_sklhit_backpos.y = NikuMath.LerpWave(sklhit_return_shaft.y, sklhit_return_shaft.y + param.atkStatus.sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave);
				_sklhit_backpos.z = sklhit_return_shaft.z;
				param.rcvStatus.setNowPos(_sklhit_backpos, _forceF: false);
			}, 0.25f));
		}else {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
				param.rcvBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.one, _t));
				param.rcvBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, KMO_TURN_ROT, _t), _centerF: false);
				_sklhit_backpos.x = NORVIRIX.Fade.Lerp(sklhit_return_shaft.x, sklhit_return_shaft.x + (param.atkStatus.sizeH + 40), _t);
				_sklhit_backpos.y = NikuMath.LerpWave(sklhit_return_shaft.y, sklhit_return_shaft.y + param.atkStatus.sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave);
				_sklhit_backpos.z = sklhit_return_shaft.z;
				param.rcvStatus.setNowPos(_sklhit_backpos, _forceF: false);
			}, 0.25f));
		}

		// The shadow and weak marker come back only after the receiver has fully reappeared.
		param.rcvBall.SetShadowON();
		param.rcvBall.SetWeakON();
	}

	private IEnumerator _FatalSquare_Attack(FatalSquareInfo param, ChrStatus MySts, ChrStatus EnSts, bool isHitWeakPoint)
	{
		yield return StartCoroutine(CoSpAttackDropOut(param));

		G_BoundEffect.SetBoundEx(40, 0.5f);

		EnSts.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// The position is captured before any damage so the squash animation can be offset from
		// it.
		Vector3 enpos = EnSts.nowpos;

		// ボスを倒した？
		bool isBossFinished = EnSts.isPVEComChara && EnSts.getHitpoint() <= 0 && EnSts.isLBoss;

		// スキルヒットエフェクト
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, (Vector2)EnSts.nowpos, 0.25f, false, isHitWeakPoint, MySts);
		// The shown hit is dmg minus the value getSklDmage returns. For example, 1200 against a
		// stored 800 shows 400.
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

		int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);
		int dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int backupDamage = EnSts.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, dmg - backupDamage, false, false, true);
		EnSts.ShowLifeGaugeIfMyClientEnemy();

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

		// The squash is skipped when this hit finished a large boss. Otherwise the body's y scale
		// goes from 0.75 to 1 while it rises from 17 units low back to its base over 0.1 seconds.
		if(!isBossFinished) {
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
				EnSts.chrBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
				EnSts.setNowPos(
					new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z),
					false
				);
			}, 0.1f));
		}

		// Every character's move speed is set to zero before the door closes.
		G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus) {
			aChrStatus.setMoveSpd(0.0);
		});

		yield return StartCoroutine(CoSpAttackDoorClose(param));

		// The face animation is given dmg, the full value from
		// ACTUAL_SP_UpdateDamageWithAddStatus, not the displayed difference.
		yield return StartCoroutine(spMobAnaStart(dmg));
	}

	private IEnumerator CoSpAttackDoorClose(FatalSquareInfo param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The after-door's x scale shrinks from 1.2 to 0.8 with QuadIn over 0.2 seconds, then the
		// closed door replaces it.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t) {
			var scaleY = NikuEase.Lerp(1.2f, 0.8f, _t, NikuEase.EASING.QuadIn);
			param.transDoorOpenAfter.localScale = new Vector3(scaleY, 1f);
		}, 0.2f));

		param.transDoorCloseAfter.gameObject.SetActive(true);
		param.transDoorOpenAfter.gameObject.SetActive(false);

		yield return new WaitForSeconds(KUMO_SPD_WAIT);

		// The temporary character object is destroyed only once, and the reference is nulled so a
		// repeat call does nothing.
		if (param.tmpChrObj != null)
		{
			Destroy(param.tmpChrObj);
			param.tmpChrObj = null;
		}

		// The attacker is shown again here, after SetCharaDispOFF hid it in
		// FatalSquareInDenshiRenji.
		param.atkBall.SetCharaDispON();
	}

	private void _FatalSquare_Cleanup(ChrStatus MySts, ChrStatus EnSts)
	{
		// The enemy's rotation, pose and idle are reset only if it is alive, not dead and not
		// leaving. The skill effect jump is shown again in every case.
		if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
		{
			EnSts.chrBall.SetOffsetRotZ(0);
			EnSts.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			EnSts.chrBall.ChgChrIdleON();
		}
		_DispSpChrEffectJump(true, G_SklUseID, G_SklHitID);
	}

	private IEnumerator _FatalSquare_MyChr_Cleanup(ChrStatus MySts, ChrStatus EnSts)
	{
		// Waits one frame before putting the attacker back into its wait pose and zooming the
		// camera out.
		yield return null;
		MySts.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		MySts.chrBall.ChgChrIdleON();
		RingCamera.ZoomOUT();
	}

	private IEnumerator _FatalSquare_ChangePriority(bool _isAtkInFront, FatalSquareInfo _param)
	{
		// SortFlag is cleared and one end of frame passes before the fixed priorities are written.
		// The side chosen by _isAtkInFront gets 856 and the other gets 848.
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if (_isAtkInFront)
		{
			_param.atkBall.SetPriority(856);
			_param.rcvBall.SetPriority(848);
		}
		else
		{
			_param.atkBall.SetPriority(848);
			_param.rcvBall.SetPriority(856);
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// SP必殺技「冥界重奏」による冥界あらし。
	/// </summary>
	public void PhaseSP_MakaiOlap()
	{
		StartCoroutine(PhaseSPMakaiOlap());
	}

	private IEnumerator PhaseSPMakaiOlap()
	{
		var execInfo = new MakaiOlapInfo();
		// The info object is built from the current user and hit IDs. Its atk and rcv members are
		// used in every later step.
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		// これ代わりない気がするけど、他と一応そろえる・・・
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

		// The weak-point check is done once and stored, so both hits use the same result.
		execInfo.isHitWeakPoint = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID, -1, true);
		int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isHitWeakPoint);

		//必殺カットIN
		_DispSpChrEffectDefault(false);
		// Both life gauges are hidden for the cut-in and shown again only after MakaiOlapAttack
		// has finished.
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		yield return StartCoroutine(StartToEndCutinCo());

		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		//ジャンプ斬り
		yield return StartCoroutine(MakaiOlapAttack(execInfo));

		_DispSpChrEffectDefault(true);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		//被弾顔アニメ終了待ち
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		RingCamera.ZoomOUT();
		// 振り向き完了待ち。
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

		// A surviving enemy returns to idle and does a jump-turn on its own position. The sequence
		// waits for that turn to finish before cleanup.
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();

			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 20, 4);
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		}

		//終了処理
		MakaiOlapCleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private IEnumerator MakaiOlapAttack(MakaiOlapInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

		// 必殺カット演出が終わったらなるべく早く前を向く。
		{
			execInfo.atkBall.ChgChrIdleOFF();
			execInfo.rcvBall.ChgChrIdleOFF();
			// The attacker jump-turns to a point one receiver-height to the right of the receiver,
			// and the next step waits until it is ready.
			var holdPos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.rcvStatus.sizeH;
			execInfo.atkBall.SetCommonJumpTurnTo(holdPos, 100, 4, JRS_RCVSTAND_X, 1);
			yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		}

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_39);

		// 攻撃側のほうが前面に来るようにする。
		SortFlag = false;
		// The priorities are written after a frame end with SortFlag off: the attacker gets 852
		// and the receiver 872.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.atkBall.SetPriority(852);
		execInfo.rcvBall.SetPriority(872);

		// Both damage gauges stay hidden until MakaiOlapCleanup clears the flags.
		execInfo.atkStatus.setStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);
		execInfo.rcvStatus.setStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		// ジャンプ斬りのキックで兜めがけて空を飛ぶ。
		var downPos = execInfo.rcvStatus.nowpos + Vector3.right * execInfo.sizeHMax;
		var clutchPos = execInfo.rcvStatus.nowpos + Vector3.up * execInfo.sizeHMax;
		// The clutch fade is kept as a handle instead of being awaited, so that the damage can
		// land 0.3 seconds into its 0.4-second run.
		var clutchCo = this.StartCoroutine(NORVIRIX.Fade.FloatFade(
		  clutchInput => {
			  execInfo.atkStatus.setNowPos(NikuEase.Lerp(downPos, clutchPos, clutchInput, NikuEase.EASING.QuadOut), _forceF: false);
			  execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(JRS_RCVSTAND_X, 0f, clutchInput, NikuEase.EASING.QuadOut), _centerF: false);

			  // めりこむような表現。
			  var headSinkDistHorizontal = new Vector3(-0.2f, -0.4f) * execInfo.rcvStatus.sizeH / execInfo.rcvStatus.chrScale;
			  var localPosOffset = NikuEase.Lerp(Vector3.zero, headSinkDistHorizontal, clutchInput, NikuEase.EASING.QuadOut);
			  var rotZOffset = NikuEase.Lerp(0, 20, clutchInput, NikuEase.EASING.QuadOut);
			  execInfo.rcvBall.G_BallHeadTrn.localPosition = localPosOffset;
			  execInfo.rcvBall.G_BallHeadTrn.localRotation = Quaternion.Euler(0, 0, rotZOffset);
		  },
		  0.4f));

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		//ジャンプ斬りで頭を踏んづける
		MakaiOlapApplyClutchDamage(execInfo);

		// Waits for whatever remains of the clutch fade before the stamp starts.
		yield return clutchCo;
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.7f);

		//スタンプでダウンさせる（回りながら）
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);

		var atkPos = execInfo.atkStatus.nowpos;
		var rcvPos = execInfo.rcvStatus.nowpos;
		// The pair spins about their midpoint, each staying half their distance from it. Over 0.4
		// seconds they rise by 250 and rotate by 90 degrees, while the receiver's head tilt goes
		// from 20 to 45.
		var juusinPos = (atkPos + rcvPos) / 2.0f;
		var dist = Vector2.Distance(atkPos, rcvPos);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
		  stampInput => {
			  var posOffset = Vector3.up * NikuEase.Lerp(0, 250, stampInput, NikuEase.EASING.QuartOut);
			  var rotOffset = NikuEase.Lerp(0, 90, stampInput, NikuEase.EASING.QuartOut);
			  var headRotOffset = NikuEase.Lerp(20, 45, stampInput, NikuEase.EASING.QuartOut);
			  execInfo.atkStatus.nowpos = juusinPos + posOffset + Vector3.up.GetZRotated(rotOffset) * dist * 0.5f;
			  execInfo.rcvStatus.nowpos = juusinPos + posOffset + Vector3.down.GetZRotated(rotOffset) * dist * 0.5f;
			  execInfo.atkBall.SetOffsetRotZ(rotOffset, _centerF: false);
			  execInfo.rcvBall.SetOffsetRotZ(rotOffset, _centerF: false);
			  execInfo.rcvBall.G_BallHeadTrn.localRotation = Quaternion.Euler(0, 0, headRotOffset);
		  },
		  0.4f
		));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
		  floatInput => {
			  // The pair falls back down over 0.3 seconds, with the rotation kept at 90 degrees,
			  // before the stamp damage is applied.
			  var posOffset = Vector3.up * NikuEase.Lerp(250, 0, floatInput, NikuEase.EASING.QuartIn);
			  execInfo.atkStatus.nowpos = juusinPos + posOffset + Vector3.up.GetZRotated(90) * dist * 0.5f;
			  execInfo.rcvStatus.nowpos = juusinPos + posOffset + Vector3.down.GetZRotated(90) * dist * 0.5f;
		  },
		  0.3f
		));

		MakaiOlapApplyStampDamage(execInfo);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

		// The head transform is reset after the clutch and stamp offsets.
		execInfo.rcvBall.G_BallHeadTrn.Identify();

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			// Only a surviving enemy jump-turns to KMO_TURN_ROT, followed by a 0.5-second pause.
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 20, 4, KMO_TURN_ROT);
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
		}

		// 振り向く。
		Vector3 landPos;
		// 実行武将が左に立っているとき。
		if (execInfo.isRingRight)
		{
			landPos = execInfo.atkStatus.nowpos + Vector3.left * 70f;
		}
		else
		{
			landPos = execInfo.atkStatus.nowpos + Vector3.right * 100f;
		}
		execInfo.atkBall.SetCommonJumpTurnTo(landPos, 100, 3, 0f, 3);
	}

	/// <summary>
	/// 冥界重奏の斬撃ダメージ処理。
	/// </summary>
	private void MakaiOlapApplyClutchDamage(MakaiOlapInfo execInfo)
	{
		// Uses BKUP_SP_UpdateDmage and shows its full result, unlike the stamp hit, which shows a
		// difference.
		int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.2f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);

		HitStop.Instance.SetHitStop(execInfo.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true);
		G_BoundEffect.SetBoundEx(40, 0.4f);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, true, false, true);
	}

	/// <summary>
	/// 冥界重奏のスタンプダメージ処理。
	/// </summary>
	private void MakaiOlapApplyStampDamage(MakaiOlapInfo execInfo)
	{
		_StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f);
		// The hit effect takes G_Ring.G_PhaseID as its first ID, not execInfo.atkId.
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, (Vector2)execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);
		HitStop.Instance.SetHitStop(execInfo.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(40, 0.4f);

		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
		// totalDamage comes from this call, and the shown number is totalDamage minus getSklDmage.
		// For example, 900 against a stored 300 shows 600.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
		  execInfo.rcvId, execInfo.atkId, skillDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int backup = execInfo.rcvStatus.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, execInfo.totalDamage - backup, true, false, true);
	}

	/// <summary>
	/// 冥界重奏の終了処理。
	/// </summary>
	private void MakaiOlapCleanup(MakaiOlapInfo execInfo)
	{
		// Undoes what MakaiOlapAttack set: turns SortFlag back on and clears both damage-gauge
		// flags. It then sets every character's move speed to zero.
		SortFlag = true;
		execInfo.atkStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);
		execInfo.rcvStatus.clrStatusFlag((ulong)NIKU_ENUMS.CHR_STATUS_FLAG.CHR_HIDE_DAMAGE_GAUGE);
		execInfo.atkBall.ChgChrIdleON();

		RingCamera.ZoomOUT();
		G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus) {
			aChrStatus.setMoveSpd(0.0);
		});
	}

	/// <summary>
	/// SP必殺技「解脱裁ち」。
	/// </summary>
	public void PhaseSleeperHoldKaiStart()
	{
		_PhaseSP_SleeperHoldKai_Start();
	}

	private void _PhaseSP_SleeperHoldKai_Start()
	{
		SleeperHoldKaiInfo execInfo = new SleeperHoldKaiInfo();
		// Preparation fills execInfo before the phase becomes SKLEXECWAIT and before the coroutine
		// that reads it starts.
		_SleeperHoldKai_Preparation(execInfo);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SleeperHoldKai(execInfo));
	}

	private IEnumerator _PhaseSP_SleeperHoldKai(SleeperHoldKaiInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.15f);

		// The get-behind and positioning moves finish before the cut-in, and the hold runs after
		// it.
		yield return StartCoroutine(_SleeperHoldKai_GetBehind(execInfo));
		yield return StartCoroutine(_SleeperHoldKai_GetInPosition(execInfo));

		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(_SleeperHoldKai_SleeperHold(execInfo));
		// Damage is applied between the hold and the finish, so the finish step and spMobAnaStart
		// see the updated totalDamage.
		_SleeperHoldKai_ApplyDamage(execInfo);
		yield return StartCoroutine(_SleeperHoldKai_Finish(execInfo));

		RingCamera.ZoomOUT();
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.25f);

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		// Cleanup runs only after the face animation, and TURNEND is set last.
		_SleeperHoldKai_CleanUp(execInfo);

		SetPhaseSts(PHASE_STS.TURNEND);
	}
}
