/*
 * Runs the coroutine choreography for two special battle moves on SeqBattle. In the first move,
 * the attacker sets up beside the receiver and launches it upward. A shark effect then flies in,
 * and later steps spin the receiver, carry the attacker above it, slam both down, apply damage and
 * hop the attacker aside. In the second move, a public entry starts one coroutine that runs setup,
 * throw, a jump to ring centre, a five-frame Moai sprite sequence, the fall, a cut-in, press,
 * finish damage and exit in a fixed order, then ends the turn. Every step reads positions and
 * statuses from a shared info object and animates through Fade.FloatFade callbacks that receive a
 * time value _t. Parallel parts are collected in coroutine lists and awaited together, and status
 * flags set in one step are cleared in a later one, so the steps depend on running in sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{

    #region 11) フィッシャーマンスープレックス
    /// <summary>
    /// Moves the attacker next to the receiver, bobs it, puts the receiver in its damage pose and
    /// launches it, then hands off to the shark ring-in.
    /// </summary>
    IEnumerator FishermanSuplexRcvThrow(FishermanSuplexInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);
		double _tmpdir				= NikuMath.GetPoint2Ang(_sklInfo.rcvPos, _sklInfo.atkPos);
		float _chrsize				= _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
		// The attacker is placed 0.7 of the two summed sizeH values away from the receiver, along
		// the angle GetPoint2Ang gives for the two positions; for example, sizes 40 and 60 put it
		// 70 units out.
		_sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + (Vector3)NikuMath.GetAng2Vect(_chrsize * 0.7, _tmpdir));
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The base is captured once, so each frame subtracts its offset from a fixed point instead
		// of accumulating movement.
		Vector3 atkStartPos			= _sklInfo.atkPos;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// The offset reaches up to 16 units, shaped by QuadWave; because it is subtracted from
			// the base, the attacker moves downward.
			Vector3 offset			= Vector3.up * NikuMath.LerpWave(0f, 16f, _t, NikuMath.EASINGWAVE.QuadWave);
			_sklInfo.atkStatus.setNowPos(atkStartPos - offset);
		}, 0.13f));
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvStatus.setStatusFlag(0x08000000UL);
		// The shadow shrink and the launch both run for 0.8 s, but only 0.3 s is waited before the
		// shark starts, so the shark enters while the receiver is still rising.
		var _crList				= new List<Coroutine>();
		_crList.Add(StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.8f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		_crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			// BackOut easing carries the receiver's offset from zero to
			// FishermanSuplexConst.JumpHeight.
			Vector3 offset			= NikuEase.Lerp(Vector2.zero, FishermanSuplexConst.JumpHeight, _t, NikuEase.EASING.BackOut);
			_sklInfo.rcvBall.SetOffsetPos(offset);
		}, 0.8f)));
		yield return this.WaitForFixedSeconds(0.3f);
		
		yield return StartCoroutine_Auto(FishermanSuplexSharkRingIn(_sklInfo));
	}


    /// <summary>
    /// Activates the shark effect and moves it over 0.3 s from wherever it currently sits to the
    /// receiver's airborne point. Different easings on x (CubicIn) and y (QuadIn) bend the path,
    /// and z is left unchanged.
    /// </summary>
    IEnumerator FishermanSuplexSharkRingIn(FishermanSuplexInfo _sklInfo)
    {
		yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.sharkEffectObj.SetActive(true);
		Transform						_sharkTranform = _sklInfo.sharkEffectObj.transform;
		Vector2							_sharkStPos	= _sharkTranform.localPosition;
		// This target matches the point the receiver's launch offset ends at, which is rcvPos plus
		// JumpHeight.
		Vector2							_sharkEdPos	= _sklInfo.rcvPos + (Vector3)FishermanSuplexConst.JumpHeight;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sharkTranform.localPosition	= new Vector3(Fade.Lerp(_sharkStPos.x, _sharkEdPos.x, _t, NORVIRIX.Easing.CubicIn), 
													 Fade.Lerp(_sharkStPos.y, _sharkEdPos.y, _t, NORVIRIX.Easing.QuadIn), 
													 _sharkTranform.localPosition.z);
		}, 0.3f));
	}

	/// <summary>
	/// Applies the shark hit at once, then runs the shark's exit and the receiver's spin in
	/// parallel, finishing only when both are done.
	/// </summary>
	IEnumerator FishermanSuplexSharkAttack(FishermanSuplexInfo _sklInfo, Vector2 _sharkInitPos)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
        //	ダメージ周辺
        FishermanSuplexSharkAttackDamage(_sklInfo);
		var								_crList = new List<Coroutine>();
		_crList.Add(StartCoroutine(FishermanSuplexSharkRingOut(_sklInfo, _sharkInitPos)));
		_crList.Add(StartCoroutine(FishermanSuplexRcvRotation(_sklInfo)));
		yield return this.WaitForCoroutineGroup(_crList);
	}

    IEnumerator FishermanSuplexSharkRingOut(FishermanSuplexInfo _sklInfo, Vector2 _sharkInitPos)
    {
		//	QuadOut
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Transform						_sharkTranform = _sklInfo.sharkEffectObj.transform;
		Vector2							_sharkStPos	= _sharkTranform.localPosition;
		// The exit point mirrors the starting x, so the shark leaves on the opposite side; for
		// example, a start of (-300, 50) exits at (300, 50).
		Vector2							_sharkEdPos	= new Vector2(-_sharkInitPos.x, _sharkInitPos.y);
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sharkTranform.localPosition	= new Vector3(
										Fade.Lerp(_sharkStPos.x, _sharkEdPos.x, _t, NORVIRIX.Easing.Linear), 
										Fade.Lerp(_sharkStPos.y, _sharkEdPos.y, _t, NORVIRIX.Easing.QuadOut), 
										_sharkTranform.localPosition.z);
		}, 0.3f));
    }

    /// <summary>
    /// Spins the receiver, then moves the attacker over it, with the spin direction chosen by the
    /// receiver's side. For rcvPos.x = 120, the values become -1080 then -1260: three linear turns
    /// in 0.5 s, followed by an eased extra half turn.
    /// </summary>
    IEnumerator FishermanSuplexRcvRotation(FishermanSuplexInfo _sklInfo)
    {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float							_rcvRotVal = 1080f;
		float							_rctRotValAdd = 180f;
		if(_sklInfo.rcvPos.x >= 0)
		{
			_rcvRotVal					*= -1f;
			_rctRotValAdd				*= -1f;
		}
		// The three-turn spin is awaited before the half turn and the attacker's movement start,
		// and those last two run together.
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, _rcvRotVal, _t, NORVIRIX.Easing.Linear));
		}, 0.5f));
		var								_crList = new List<Coroutine>();
		_crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(_rcvRotVal, _rcvRotVal + _rctRotValAdd, _t, NORVIRIX.Easing.CubicOut));
		}, 0.4f)));
		_sklInfo.atkStatus.setStatusFlag(0x10000000UL);	//	投げ判定のできなくする
		
		Vector2							_atkStPos	= _sklInfo.atkPos;
		Vector2							_atkEdPos	= _sklInfo.rcvPos;
		// The attacker ends above the receiver; with JumpHeight (0, 200) and a receiver sizeH of
		// 40, the end offset is (0, 260).
		Vector2							_atkOffsetEdPos	= FishermanSuplexConst.JumpHeight + (Vector2.up * (_sklInfo.rcvStatus.sizeH * 1.5f));

		_crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		_crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			// The ground position uses QuadIn while the height offset uses QuadOut, so the
			// attacker rises early and closes in horizontally late.
			_sklInfo.atkStatus.setNowPos(Fade.Lerp(_atkStPos, _atkEdPos, _t, NORVIRIX.Easing.QuadIn));
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(Vector2.zero, _atkOffsetEdPos, _t, NORVIRIX.Easing.QuadOut));
		}, 0.35f)));
		yield return this.WaitForCoroutineGroup(_crList);
	}

	/// <summary>
	/// Drives the slam. The pair first bobs around JumpHeight, then flags and poses switch and both
	/// drop to the ground in 0.1 s. Damage is applied, and the attacker hops sideways off the
	/// receiver.
	/// </summary>
	IEnumerator FishermanSuplexFallDown(FishermanSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// _t2 from LinearWave replaces _t here, so the easing follows the wave instead of
			// running straight from 0 to 1.
			float								_t2 = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);	//	反転用
			Vector2 _offset						= Fade.Lerp(FishermanSuplexConst.JumpHeight, FishermanSuplexConst.JumpHeight * 1.5f, _t2, NORVIRIX.Easing.QuadOut);
			_sklInfo.rcvBall.SetOffsetPos(_offset);
			// The attacker is kept one receiver sizeH above the receiver's offset, so the two stay
			// stacked as they move.
			_sklInfo.atkBall.SetOffsetPos(_offset + (Vector2.up * _sklInfo.rcvStatus.sizeH));
		}, 0.2f));
		// Clears the attacker's 0x10000000 flag set in the rotation step. The 0x08000000 flag
		// moves from the receiver, which got it in the throw step, to the attacker until the
		// damage below.
		_sklInfo.atkStatus.clrStatusFlag(0x10000000UL);
		_sklInfo.atkStatus.setStatusFlag(0x08000000UL);
		_sklInfo.rcvStatus.clrStatusFlag(0x08000000UL);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		// These shadow coroutines are not tracked in any list, so nothing waits for them.
		StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(FishermanSuplexConst.JumpHeight, Vector2.zero, _t, NORVIRIX.Easing.QuadIn));
			_sklInfo.atkBall.SetOffsetPos(Fade.Lerp(FishermanSuplexConst.JumpHeight + (Vector2.up * _sklInfo.rcvStatus.sizeH), Vector2.up * _sklInfo.rcvStatus.sizeH, _t, NORVIRIX.Easing.QuadIn));
		}, 0.1f));
        // Damage is applied only after the drop finishes, so the hit effects appear at ground
        // level.
        FishermanSuplexFallDownDamage(_sklInfo);
		_sklInfo.atkStatus.clrStatusFlag(0x08000000UL);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		Vector3 _atkLandingStPos = _sklInfo.atkPos;
		Vector3 _atkLandingEdPos = Vector3.zero;
		// The attacker lands toward the ring's middle side, moving 2 × receiver sizeH; for
		// example, x = -100 with sizeH 40 ends at -20.
		if(_sklInfo.atkPos.x < 0)
		{
			_atkLandingEdPos 					= _sklInfo.atkPos + (Vector3.right * (_sklInfo.rcvStatus.sizeH  * 2f));
		}
		else
		{
			_atkLandingEdPos 					= _sklInfo.atkPos + (Vector3.left * (_sklInfo.rcvStatus.sizeH  * 2f));
		}
		var _coroutineList = new List<Coroutine>();
		// The 0.4 s horizontal slide runs alongside the vertical hop, whose 0.1333 s rise and
		// 0.2667 s fall add up to the same 0.4 s.
		_coroutineList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkStatus.setNowPos(Fade.Lerp(_atkLandingStPos, _atkLandingEdPos, _t, NORVIRIX.Easing.Linear));
		}, 0.4f)));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * Fade.Lerp(_sklInfo.rcvStatus.sizeH, _sklInfo.rcvStatus.sizeH + 130f, _t, NORVIRIX.Easing.QuadOut));
		}, 0.13333334f));
		_coroutineList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * Fade.Lerp(_sklInfo.rcvStatus.sizeH + 100f, 0, _t, NORVIRIX.Easing.SinOut));
		}, 0.26666668f)));
		
		yield return this.WaitForCoroutineGroup(_coroutineList);
	}

    /// <summary>
    /// Shows a hit effect at the receiver's nowpos2 and plays the sound. The damage value comes
    /// from BKUP_SP_UpdateDmage and is then displayed.
    /// </summary>
    void FishermanSuplexSharkAttackDamage(FishermanSuplexInfo _sklInfo)
    {
		// ヒットエフェクト
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI,
                                                  _sklInfo.rcvStatus.nowpos2.x,
                                                  _sklInfo.rcvStatus.nowpos2.y,
                                                  0.1f, 0, 0, 1, 1, HitEffect.HIT_REGIST_MODE.COMMON);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		int										_hitDmage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _hitDmage, true, false, true);

    }

    /// <summary>
    /// Plays the screen shake, hit effect, crack gimmick, sound and onomatopoeia for the landing,
    /// then books the actual damage.
    /// </summary>
    void FishermanSuplexFallDownDamage(FishermanSuplexInfo _sklInfo)
    {
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        // 揺れ＆ヒットエフェクト
		G_BoundEffect.SetBoundEx(50, 0.3f, false, 10);

        //	工夫４　CharaObject.Sklに入たダメージ値を弄り、ダメージアニメーション値がズレない用に
        int _tmpdmage = _sklInfo.rcvStatus.getSklDmage();
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 130f, 150f, false, 1f, 1f);
		// allDamage is kept on the info object for later steps.
		_sklInfo.allDamage 			= (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage  - _tmpdmage, false, false, true);
        // If the receiver counts as down-dead after this damage, it gets status flag 0x400.
        if (isDownDead(_sklInfo.rcvId)) _sklInfo.rcvStatus.setStatusFlag(0x400UL);
    }
    #endregion 11) フィッシャーマンスープレックス


    #region 14) マウス・オブ・フォルスフッド
    /// <summary>
    /// Public entry point that starts the whole move sequence as a coroutine and returns
    /// immediately.
    /// </summary>
    public void PhaseSP_MouthOfFalsehood()
    {
        StartCoroutine(_PhaseSP_MouthOfFalsehood());
    }

    /// <summary>
    /// Runs each step to completion before the next, with fixed pauses between them, and switches
    /// the phase to TURNEND only after the exit step finishes.
    /// </summary>
    IEnumerator _PhaseSP_MouthOfFalsehood()
    {
        yield return this.WaitForFixedSeconds(0.5f);

        // The info object is built from the current skill user and target IDs and is shared by
        // every later step.
        var sklInfo = new MouthOfFalsehoodInfo(G_SklUseID, G_SklHitID);

        MouthOfFalsehoodSetUp(sklInfo);
        yield return StartCoroutine(MouthOfFalsehoodRcvThrow(sklInfo));
        yield return StartCoroutine(MouthOfFalsehoodCenterJump(sklInfo));
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(MouthOfFalsehoodMoaiAnimation(sklInfo));
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(MouthOfFalsehoodRcvFallDown(sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));        // カットイン再生
        yield return StartCoroutine(MouthOfFalsehoodRcvPress(sklInfo));
        yield return this.WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);
        yield return StartCoroutine(MouthOfFalsehoodFinishDamage(sklInfo));
        // spMobAnaStart receives sklInfo.allDamage after the finish-damage step.
        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));
        yield return StartCoroutine(MouthOfFalsehoodExit(sklInfo));

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// The weakness check comes first because the damage lookup takes its result. Both characters
    /// have their life gauges hidden and idle motion turned off until the exit step.
    /// </summary>
    void MouthOfFalsehoodSetUp(MouthOfFalsehoodInfo _sklInfo)
    {
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();

    }

    /// <summary>
    /// Cleans up the Moai effect and restores both characters. A surviving receiver jumps in place
    /// and is waited on until ready before its effect is shown again. Idle motion resumes for both,
    /// and the camera zooms out.
    /// </summary>
    IEnumerator MouthOfFalsehoodExit(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The script reference is cleared along with the object, so the animation step cannot
        // reach the destroyed component.
        _sklInfo.MoaiEffectScript = null;
        if (_sklInfo.MoaiEffectObj != null)
        {
            UnityEngine.Object.Destroy(_sklInfo.MoaiEffectObj);
            _sklInfo.MoaiEffectObj = null;
        }



        _DispSpChrEffectJump(true, _sklInfo.atkId);
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, 90, 0, 0);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            _DispSpChrEffectJump(true, _sklInfo.rcvId);
        }

        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();
        // SP面カメラ初期化
        RingCamera.ZoomOUT(0.25F);
        yield return this.WaitForFixedSeconds(0.5f);

    }

    /// <summary>
    /// The attacker bobs down by up to 16 units, then the receiver's shadow shrinks while it rises
    /// to JumpHeight and spins 1080 degrees over 1 s. Its damage animation and effects are turned
    /// off meanwhile.
    /// </summary>
    IEnumerator MouthOfFalsehoodRcvThrow(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.2f);
        Vector3 atkPos = _sklInfo.atkPos;
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            Vector3 offset = Vector3.up * NikuMath.LerpWave(0f, 16f, _t, NikuMath.EASINGWAVE.LinearWave);
            _sklInfo.atkStatus.setNowPos(atkPos - offset);
        }, 0.13f));

        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 _offset = NikuEase.Lerp(Vector2.zero, MouthOfFalsehoodConst.JumpHeight, _t, NikuEase.EASING.QuadOut);
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, 1080f, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetPos(_offset);
        }, 1f)));
        _sklInfo.rcvLife.HideDamageAnime();
        MouthOfFalsehoodAllEffectsOnOff(false, _sklInfo.rcvId);
        yield return this.WaitForCoroutineGroup(crList);
    }

    /// <summary>
    /// Creates the hidden Moai, then moves the attacker to ring centre with a 720-degree spin
    /// (reversed when x &lt;= 0) over 0.5 s. The height rises 200 units in 0.25 s, then the
    /// attacker is hidden, the Moai is shown, and both fall back over the remaining 0.25 s, so the
    /// vertical motion matches the horizontal time.
    /// </summary>
    IEnumerator MouthOfFalsehoodCenterJump(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        MouthOfFalsehoodCrateEffect(_sklInfo);

        Vector3 _stpos = _sklInfo.atkPos;
        Vector3 _edpos = NIKU.RING_CENTER_POS3;
        float jumpEdAngle = 720f;
        if (_sklInfo.atkPos.x <= 0)
        {
            jumpEdAngle *= -1;
        }

        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, jumpEdAngle, _t, NikuEase.EASING.Linear));
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(_stpos, _edpos, _t, NikuEase.EASING.Linear));
        }, 0.5f)));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 200f, _t, NikuEase.EASING.QuartOut));
        }, 0.25f));
        _sklInfo.atkBall.BackFireOFF();
        _sklInfo.atkBall.SetCharaDispOFF();
        _sklInfo.atkBall._DispBossFire(false);
        // The creation step can return without an object, so every Moai use is guarded.
        if (_sklInfo.MoaiEffectObj)
        {
            _sklInfo.MoaiEffectObj.SetActive(true);
        }
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * 200f, Vector2.zero, _t, NikuEase.EASING.QuartIn));
        }, 0.25f)));
        if (_sklInfo.MoaiEffectObj)
        {
            Transform effectTrans = _sklInfo.MoaiEffectObj.transform;
            Vector3 effectStScale = MouthOfFalsehoodConst.MoaiMinScale;
            // The end scale is read before the next line overwrites it with the minimum; swapping
            // these two lines would make the grow-in animation a no-op.
            Vector3 effectEdScale = _sklInfo.MoaiEffectObj.transform.localScale;
            effectTrans.localScale = effectStScale;
            crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                effectTrans.localScale = NikuEase.Lerp(effectStScale, effectEdScale, _t);
            }, 0.25f)));
        }
        yield return this.WaitForCoroutineGroup(crList);
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        G_BoundEffect.SetBoundEx(25, 0.3f, false, 10);
    }

    /// <summary>
    /// Creates the Moai from the skill effect prefab on the attacker's layer, parented to the
    /// attacker's G_TransChrBase, and leaves it inactive. It returns early, leaving MoaiEffectObj
    /// unassigned, when no prefab is found.
    /// </summary>
    void MouthOfFalsehoodCrateEffect(MouthOfFalsehoodInfo _sklInfo)
    {
        // モアイ生成
        GameObject _crateEffect = GetSkillEffect();
        if (_crateEffect == null)
        {
            return;
        }

        _sklInfo.MoaiEffectObj = UnityEngine.Object.Instantiate(_crateEffect, Vector2.zero, Quaternion.identity) as GameObject;
        // エフェクト エラー対策
        if (_sklInfo.MoaiEffectObj == null)
            return;

        NGUITools.SetLayer(_sklInfo.MoaiEffectObj, _sklInfo.atkBall.gameObject.layer);
        _sklInfo.MoaiEffectObj.transform.parent = _sklInfo.atkBall.G_TransChrBase;
        _sklInfo.MoaiEffectObj.transform.Identify();
        _sklInfo.MoaiEffectScript = _sklInfo.MoaiEffectObj.GetComponent<MouthOfFalsehood>();

        // The scale cancels the attacker's character size and applies the receiver's scale:
        // attacker size 2 with chrScale 1.5 gives 0.75.
        float effectSize = 1f / RingCashManager.GetCharaSize(_sklInfo.atkId) * _sklInfo.rcvStatus.chrScale;
        _sklInfo.MoaiEffectObj.transform.localScale = new Vector3(effectSize, effectSize, 1f);
        _sklInfo.MoaiEffectObj.SetActive(false);
    }

    /// <summary>
    /// Steps through Moai sprites 1 to 5, waiting DEVIL_WAIT_TIME after each; when the script is
    /// missing it still waits, so the timing stays the same.
    /// </summary>
    IEnumerator MouthOfFalsehoodMoaiAnimation(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        for (int moaiAnimationNum = 1; moaiAnimationNum <= 5; moaiAnimationNum++)
        {
            if (_sklInfo.MoaiEffectScript)
            {
                _sklInfo.MoaiEffectScript.SetMoaiSprite(moaiAnimationNum);
            }
            yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        }
    }

    IEnumerator MouthOfFalsehoodRcvFallDown(MouthOfFalsehoodInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.atkStatus.setStatusFlag(0x10000000UL);
        _sklInfo.rcvStatus.setStatusFlag(0x08000000UL);
        // The receiver is placed 3 × its sizeH below ring centre; for example, sizeH 40 puts it
        // 120 units down.
        Vector3 rcvPos = NIKU.RING_CENTER_POS3 - Vector3.up * (_sklInfo.rcvStatus.sizeH * 3f);
        _sklInfo.rcvStatus.setNowPos(rcvPos);

        List<Coroutine> crList = new List<Coroutine>();
        // Over 0.5 s, the offset falls from JumpHeight to zero while the receiver spins 1080
        // degrees. The damage pose and screen shake follow only after it lands.
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 _offset = NikuEase.Lerp(MouthOfFalsehoodConst.JumpHeight, Vector2.zero, _t);
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, 1080f, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetPos(_offset);
        }, 0.5f)));
        yield return this.WaitForCoroutineGroup(crList);

        _sklInfo.rcvBall.ChgChrIdleOFF();
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        G_BoundEffect.SetBoundEx(25, 0.3f, false, 10);
    }

    #endregion 14) マウス・オブ・フォルスフッド

}
