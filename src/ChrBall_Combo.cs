/*
 * Runs several combo attacks of the ball character as chains of Unity coroutines that step on
 * fixed updates. Each attack keeps its state in an info object that is passed through every stage.
 * The stages are a setup step, then timed phases built on Fade.FloatFade tweens that move the
 * character, the ball offset and effect objects, with calls to SeqBattle for hits and damage. End
 * routines return the character to a waiting, idle state through SeqBattle and the CONF_READY
 * state. The first attack checks an isActionBreak flag between phases and switches to a cancel
 * routine that restores visibility and position before ending.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChrBall
{



    #region スカルクラッシュ

    /// <summary>
    /// スカルクラッシュフォーリンラブの技エフェクト
    /// </summary>
    private IEnumerator SkullCrushStrangles(SkullCrushComboInfo _comboInfo)
    {
        // Squeezes the target between the effect's head and legs in two tweens, a slow linear
        // close and then a short CircuOut snap. Meanwhile it holds this character above the target
        // and vibrates the target. isActionBreak is checked after each wait, and a break hands
        // control to SkullCrushBreakEixt, which does its own cleanup and ending.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

        // Half the target height; both tweens place this character that far above TargetPos on
        // every frame.
        float targetHeight = _comboInfo.TargetSizeH * 0.5f;

        // Phase one moves head and legs on opposite sides from 0.7 to 0.5 of TargetSizeH. With
        // TargetSizeH 100, the head goes from (-70,0,0) to (-50,0,0) and the legs from (70,0,0) to
        // (50,0,0).
        Vector3 headStartPos    = Vector3.left * (_comboInfo.TargetSizeH * 0.7f);
        Vector3 headEndPos      = Vector3.left * (_comboInfo.TargetSizeH * 0.5f);
        Vector3 legStartPos     = Vector3.right * (_comboInfo.TargetSizeH * 0.7f);
        Vector3 legEndPos       = Vector3.right * (_comboInfo.TargetSizeH * 0.5f);

        // Started without waiting, so the vibration can begin 0.15 s into this 0.5 s tween; the
        // handle is awaited further down.
        Coroutine actionOne = StartCoroutine(_comboInfo.Fade.FloatFade_Stoppable((_t) =>
        {
            // Stops the fade on a break or when the effect or its script is gone, so no transform
            // of a missing effect is written; the waits after it carry on as usual.
            if (_comboInfo.isActionBreak ||
                _comboInfo.comEffect == null ||
                _comboInfo.comEffect.script == false)
            {
                _comboInfo.Fade.StopCurrentFade();
                return;
            }

            _comboInfo.comEffect.script.headTrans.localPosition =
                ValtetecEase.Lerp(headStartPos, headEndPos, _t, ValtetecEase.EASING.Linear);

            _comboInfo.comEffect.script.legsTrans.localPosition =
                ValtetecEase.Lerp(legStartPos, legEndPos, _t, ValtetecEase.EASING.Linear);

            _comboInfo.myStatus.setNowPos(
                _comboInfo.TargetPos + Vector3.up * targetHeight, false);

        }, 0.5f, false));
        
        yield return this.WaitForFixedSeconds(0.15f);
        
        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

        _comboInfo.TargetBall.SetCharaVibe(0.3f);

        // The lambdas capture the position variables, not their values, so phase one must finish
        // before they are reassigned below; otherwise the running tween would jump to the new
        // range.
        yield return actionOne;

        yield return this.WaitForFixedSeconds(0.1f);

        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

        _comboInfo.TargetBall.ClrCharaVibe();

        // Phase two continues from 0.5 of TargetSizeH to zero, so head and legs meet at the effect
        // origin.
        headStartPos = Vector3.left  * (_comboInfo.TargetSizeH * 0.5f);
        headEndPos   = Vector3.zero;
        legStartPos  = Vector3.right * (_comboInfo.TargetSizeH * 0.5f);
        legEndPos    = Vector3.zero;
        
        Coroutine actionTwo = StartCoroutine(_comboInfo.Fade.FloatFade_Stoppable((_t) =>
        {
            if (_comboInfo.isActionBreak ||
                _comboInfo.comEffect == null ||
                _comboInfo.comEffect.script == false)
            {
                _comboInfo.Fade.StopCurrentFade();
                return;
            }

            _comboInfo.comEffect.script.headTrans.localPosition =
                ValtetecEase.Lerp(headStartPos, headEndPos, _t, ValtetecEase.EASING.CircuOut);
            
            _comboInfo.comEffect.script.legsTrans.localPosition =
                ValtetecEase.Lerp(legStartPos, legEndPos, _t, ValtetecEase.EASING.CircuOut);

            _comboInfo.myStatus.setNowPos(
                _comboInfo.TargetPos + Vector3.up * targetHeight, false);

        }, 0.1f, false));

        // The stronger vibration is set just after the 0.1 s snap starts and lasts until it is
        // cleared at the end.
        _comboInfo.TargetBall.SetCharaVibe(0.65f);

        yield return actionTwo;

        // ドドン！！
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);

        // Checked after the sound, so the impact sound plays even when the action was broken
        // during phase two.
        if (_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(SkullCrushBreakEixt(_comboInfo));
            yield break;
        }

        // On the normal path the routine stops here without calling EndComboSkullCrush.
        _comboInfo.TargetBall.ClrCharaVibe();
    }

    // ダメージアクション
    private IEnumerator SkullCrushDamageAction(SkullCrushComboInfo _comboInfo)
    {
        // Asks SeqBattle for the hit only when the action is not broken, but always waits 0.3 s
        // and hides the effect, so the effect disappears on both paths.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!_comboInfo.isActionBreak)
        {
            yield return StartCoroutine(
                SeqBattle.Instance.SkullCrushHit(
                    _comboInfo.myChrId,
                    _comboInfo.TargetId
                    ));
        }
        
        yield return this.WaitForFixedSeconds(0.3f);

        // 技のエフェクトを非表示
        if (_comboInfo.comEffect != null)
        {
            // Only hides the effect; EndComboSkullCrush destroys it.
            _comboInfo.comEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 元の位置へ戻る
    /// </summary>
    private IEnumerator SkullCrushReturnMove(SkullCrushComboInfo _comboInfo)
    {
        // Shows body and shadow again and tweens this character linearly from where it is now back
        // to initialPos over 0.25 s. It then clears the status at SkullCrushComboInfo.UsePriority.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SetBodyDispON();
        SetShadowON();

        // Read after the first fixed update, so the start is wherever the attack left the
        // character.
        Vector3 startPos = _comboInfo.myStatus.nowpos;
        Vector3 endPos   = _comboInfo.initialPos;
        
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _comboInfo.myStatus.setNowPos(
                ValtetecEase.Lerp(startPos, endPos, _t, ValtetecEase.EASING.Linear), false);

        }, 0.25f, false));
        
        SeqBattle.ClrCharaStatus(
            _comboInfo.myChrId,
            SkullCrushComboInfo.UsePriority
            );
    }

    /// <summary>
    /// スカルクラッシュがキャンセルされる時
    /// </summary>
    private IEnumerator SkullCrushBreakEixt(SkullCrushComboInfo _comboInfo)
    {
        // References are null-checked before use. After restoring visuals and clearing the status,
        // this waits for the whole return move and only then calls EndComboSkullCrush.
        if (_comboInfo.TargetBall != null)
        {
            _comboInfo.TargetBall.ClrCharaVibe();
        }

        if (_comboInfo.comEffect != null)
        {
            _comboInfo.comEffect.SetActive(false);
        }

        SetBodyDispON();
        SetShadowON();

        SeqBattle.ClrCharaStatus(
            _comboInfo.myChrId,
            SkullCrushComboInfo.UsePriority
            );

        yield return StartCoroutine(SkullCrushReturnMove(_comboInfo));

        EndComboSkullCrush(_comboInfo);
    }

    /// <summary>
    /// 技終了時に呼ぶ
    /// </summary>
    private void EndComboSkullCrush(SkullCrushComboInfo _comboInfo)
    {
        // isEnded is set before any of the teardown calls below run.
        _comboInfo.isEnded = true;
        SeqBattle.ClrComboAtack(G_ObjIndex);

        if (_comboInfo.comEffect != null) ///< 必ず帰ってくる
        {
            _comboInfo.comEffect.Destroy();
        }

        // Resets the character to the waiting pattern, facing -90 degrees at speed 0, and clears
        // combo use before idle is switched back on; the other two end routines make the same
        // calls.
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();

        // Clears the same status value as the other end routines and leaves the character in
        // CONF_READY.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);
        SetConf(CONF_STS.CONF_READY, false);
    }

    #endregion

    #region 技 三途の川

    /// <summary>
    /// 技：三途の川開始
    /// </summary>
    public void SetCombo_SwallowtailLake()
    {
		// The target comes from SeqBattle.GetHomingAttackTarget when the info is built;
		// _SwallowtailLake_ResourceSetup treats -1 as no target.
		SwallowtailLakeInfo execInfo = 
		    new SwallowtailLakeInfo(G_ObjIndex, SeqBattle.GetHomingAttackTarget());

		// Preparation runs synchronously, so the status and CONF change happen in the same call,
		// before the coroutine's first wait.
		_SwallowtailLake_Preparation(execInfo);

		StartCoroutine(_StartCombo_SwallowtailLake(execInfo));
    }

	private IEnumerator _StartCombo_SwallowtailLake(SwallowtailLakeInfo _execInfo)
	{
		// Runs setup, approach, attack and return strictly in order, awaiting each one. A failed
		// setup skips the animation and goes through ForceEndCombo_SwallowtailLake instead.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool resourceSuccess = false;

		// The callback writes into a local because a coroutine cannot return a value; the local is
		// read only after the setup coroutine has finished.
		yield return StartCoroutine(_SwallowtailLake_ResourceSetup(_execInfo, (rr) =>
		{
			resourceSuccess = rr;
		}));

		if (resourceSuccess == false)
		{
			// Yielding the enumerator directly makes Unity run it as a nested coroutine, so the
			// 1.2 s wait and the end routine finish before this coroutine stops.
			yield return ForceEndCombo_SwallowtailLake(_execInfo);
			yield break;
		}

		yield return StartCoroutine(_ExecCombo_SwallowtailLakeReady(_execInfo));

		yield return StartCoroutine(_ExecCombo_SwallowtailLakeAttack(_execInfo));

		yield return StartCoroutine(_ExecCombo_SwallowtailLakeReturn(_execInfo));

		_EndCombo_SwallowtailLake(_execInfo);
	}

	/// <summary>
	/// 技を発動する前に、準備として行うこと
	/// </summary>
	private void _SwallowtailLake_Preparation(SwallowtailLakeInfo _execInfo)
	{
		// Resets the attack counters and the move wait before the combo; the Toppogi preparation
		// makes the same four resets.
		G_MoveWait    = 0f;
        G_AtkComCnt   = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;

        // This status value is set here and cleared in _EndCombo_SwallowtailLake, on both the
        // normal end and the forced end.
        SeqBattle.SetCharaStatus(_execInfo.myChrId, 131072ul);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// 使用するリソースの取得
	/// </summary>
	private IEnumerator _SwallowtailLake_ResourceSetup(SwallowtailLakeInfo _execInfo, Action<bool> _callBack)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// A TargetId of -1 fails before any effect is created, so effectObject stays null for the
		// forced end.
		if (_execInfo.TargetId == -1)
		{
			_callBack.Invoke(false);
			yield break;
		}

        // The effect wrapper is built on the ParticleEffect instance's object. Setup fails unless
        // the wrapper reports isPreparationOk and has a script.
        _execInfo.effectObject = 
		    new ComboSkillEffect<SwallowtailLakeEffect>(ParticleEffect.Instance.gameObject, this);

		if (_execInfo.effectObject.isPreparationOk == false ||
            _execInfo.effectObject.script == null)
        {
	        _callBack.Invoke(false);
            yield break;
        }

        _execInfo.effectObject.script.Setup(_execInfo.isLeftStand);

		_callBack.Invoke(true);
	}

	/// <summary>
	/// 技の途中終了
	/// </summary>
	private IEnumerator ForceEndCombo_SwallowtailLake(SwallowtailLakeInfo _execInfo)
	{
		// Waits 1.2 s before tearing down, so a failed start still keeps the character busy for
		// that long.
		yield return this.WaitForFixedSeconds(1.2f);

		_EndCombo_SwallowtailLake(_execInfo);
	}
	
	/// <summary>
	/// 技終了
	/// </summary>
	private void _EndCombo_SwallowtailLake(SwallowtailLakeInfo _execInfo)
	{
		// effectObject is null when setup failed at the target check, which is why it is guarded.
		if (_execInfo.effectObject != null)
		{
			_execInfo.effectObject.Destroy();
		}

		SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90d);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0d);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();

        // Clears both the status value shared with the other end routines and the one set in
        // _SwallowtailLake_Preparation.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);
        SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
        SetConf(CONF_STS.CONF_READY, false);
	}

	#region アニメーション処理

	/// <summary>
	/// 技の導入部分
	/// </summary>
	private IEnumerator _ExecCombo_SwallowtailLakeReady(SwallowtailLakeInfo _execInfo)
	{
		// Moves from the current position to the target's position plus KickOffsetStart over 0.35
		// s. The target position is read again on each frame, so the approach follows a moving
		// target.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _execInfo.myStatus.nowpos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // team pos
            _execInfo.myStatus.setNowPos(
				ValtetecEase.Lerp(startPos, _execInfo.targetStatus.nowpos + _execInfo.KickOffsetStart, _t, ValtetecEase.EASING.Linear),
				false
			);

            // Ball Pos
            float jumpHeight = ValtetecEase.Lerp(0f, _execInfo.jumpHeight, _t, ValtetecEase.EASING.Linear)
				+ ValtetecMath.LerpWave(0f, 150f, _t, ValtetecMath.EASINGWAVE.SinWave);
			// The ball height is the linear rise to jumpHeight plus a SinWave LerpWave term with
			// range 0 to 150, added on top of that climb.
			_execInfo.myBall.SetOffsetPos(Vector2.up * jumpHeight);
        }, 0.35f, false));
	}

	/// <summary>
	/// 技のメインアタック
	/// </summary>
	private IEnumerator _ExecCombo_SwallowtailLakeAttack(SwallowtailLakeInfo _execInfo)
	{
		// Performs two kicks. After the first LakeMove ends at KickOffsetEnd, a 0.12 s tween
		// carries the character back to KickOffsetStart while the ball swings from KickAngleStart
		// to KickAngleEnd. The second LakeMove then kicks again, and the effect is hidden
		// afterwards.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// キック開始
		yield return StartCoroutine
		(
			_SwallowtailLakeAttack_LakeMove(_execInfo)
		);

		// キック入射
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myStatus.setNowPos(
                ValtetecEase.Lerp(
                    _execInfo.targetStatus.nowpos + _execInfo.KickOffsetEnd,
                    _execInfo.targetStatus.nowpos + _execInfo.KickOffsetStart,
                    _t, ValtetecEase.EASING.Linear),
                false);

			// The height follows a SinWave LerpWave with range jumpHeight to twice jumpHeight.
			float jumpHeight =
				ValtetecMath.LerpWave(
					_execInfo.jumpHeight,
					_execInfo.jumpHeight * 2f,
					_t, ValtetecMath.EASINGWAVE.SinWave);

            _execInfo.myBall.SetOffsetPos(Vector2.up * jumpHeight);

			_execInfo.myBall.SetOffsetRotZ(ValtetecEase.Lerp(
						_execInfo.KickAngleStart, 
						_execInfo.KickAngleEnd, 
						_t, ValtetecEase.EASING.Linear
					), 
					false
				);

        }, 0.12f, false));

		// キック攻撃
		yield return StartCoroutine
		(
			_SwallowtailLakeAttack_LakeMove(_execInfo)
		);

		// Hides the effect rather than destroying it; _EndCombo_SwallowtailLake destroys the
		// wrapper.
		_execInfo.effectObject.SetActive(false);
	}

	/// <summary>
	/// 三途の川前の蹴り
	/// </summary>
	private IEnumerator _SwallowtailLakeAttack_LakeMove(SwallowtailLakeInfo _execInfo)
	{
		// One kick. The effect animation starts at the midpoint of this character and the target
		// and runs alongside. The ball drops from jumpHeight to 0 in 0.08 s and the hit is checked
		// once at that moment. The character then slides from KickOffsetStart to KickOffsetEnd
		// with QuadOut while the ball climbs back, and finally the animation is awaited.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_execInfo.effectObject.SetActive(true);
		// Both positions are read once, so the effect stays at this midpoint even if either party
		// moves during the kick.
		var pos = ValtetecMath.GetMedPoint(_execInfo.myStatus.nowpos2, _execInfo.TargetPos);

        Coroutine lakeStatus = StartCoroutine(_execInfo.effectObject.script.AnimationPlay(pos));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _execInfo.myBall.SetOffsetPos(
                Vector2.up * 
                ValtetecEase.Lerp(_execInfo.jumpHeight, 0f, _t, ValtetecEase.EASING.Linear)
                );
        }, 0.08f, false));

        // One hit check per kick, at the bottom of the drop; the attack calls this routine twice,
        // so there are two checks in all.
        SeqBattle.Instance._SwallowtailLakeHitCheck(_execInfo.myChrId, _execInfo.TargetId);
        
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                _execInfo.myStatus.setNowPos(
                    ValtetecEase.Lerp(
                        _execInfo.targetStatus.nowpos + _execInfo.KickOffsetStart,
                        _execInfo.targetStatus.nowpos + _execInfo.KickOffsetEnd,
                        _t, ValtetecEase.EASING.QuadOut),
                    false);

                _execInfo.myBall.SetOffsetPos(
                    Vector2.up *
                    ValtetecEase.Lerp(0f, _execInfo.jumpHeight, _t, ValtetecEase.EASING.QuadOut)
                );

            }, 0.25f, false)
        );

        // The animation coroutine may outlast the 0.33 s of tweens; waiting here keeps the next
        // kick or the hide call from cutting it short.
        yield return lakeStatus;
	}

	/// <summary>
	/// 技で使用した各オブジェクト達を元の場所に回帰させる
	/// </summary>
	private IEnumerator _ExecCombo_SwallowtailLakeReturn(SwallowtailLakeInfo _execInfo)
	{
		// Returns to initialPos over 0.3 s while the ball lowers from jumpHeight to 0 plus the
		// same 0 to 150 wave term and swings from KickAngleStart to KickAngleEnd.
		yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 startPos = _execInfo.myStatus.nowpos;
		Vector3 endPos = _execInfo.initialPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // team pos
            _execInfo.myStatus.setNowPos(
				ValtetecEase.Lerp(startPos, endPos, _t, ValtetecEase.EASING.Linear),
				false
			);

            // Ball Pos
            float jumpHeight = ValtetecEase.Lerp(_execInfo.jumpHeight, 0f, _t, ValtetecEase.EASING.Linear)
				+ ValtetecMath.LerpWave(0f, 150f, _t, ValtetecMath.EASINGWAVE.SinWave);
			_execInfo.myBall.SetOffsetPos(Vector2.up * jumpHeight);

			// Ball Angle
			_execInfo.myBall.SetOffsetRotZ(ValtetecEase.Lerp(
						_execInfo.KickAngleStart, 
						_execInfo.KickAngleEnd, 
						_t, ValtetecEase.EASING.Linear
					), 
					false
				);
        }, 0.3f, false));
	}

	#endregion

    #endregion

    #region 技 死出の矢文

    /// <summary>
    /// 技 死出の矢文
    /// </summary>
    public void SetCombo_DeathShootingArrow()
    {
        // Creates three COMBOSHARE bullets, matching the three IDs that
        // DeathShootingArrowCreateEffect then searches for under this character.
        DeathShootingArrowInfo execInfo = new DeathShootingArrowInfo(G_ObjIndex);

        for (int cnt = 0; cnt < 3; cnt++)
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);

        ChgChrIdleOFF();

        StartCoroutine(StartCombo_DeathShootingArrow(execInfo));
        // CONF_GENERALCOMBOWAIT is set right away; EndCombo_DeathShootingArrow switches to
        // CONF_READY on both success and failure.
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    private IEnumerator StartCombo_DeathShootingArrow(DeathShootingArrowInfo _execInfo)
    {
        // Sets up the effect and the bullets. On failure it waits 0.4 s and ends; otherwise it
        // picks the target and fires the three arrows before ending.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // エフェクト作成
        bool createEffectFlg = false;
        yield return StartCoroutine(DeathShootingArrowCreateEffect(_execInfo, (_t) =>
        {
            createEffectFlg = _t;
        }));

        if (!createEffectFlg)
        {
            yield return this.WaitForFixedSeconds(0.4f);
            EndCombo_DeathShootingArrow(_execInfo);
            yield break;
        }

        // 飛ばす矢を選択する
        _execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

        // 被ダメージ計算
        yield return StartCoroutine(DeathShootingArrowUpdateDamage(_execInfo));

        EndCombo_DeathShootingArrow(_execInfo);
    }

    /// <summary>
    /// 弓矢関連のエフェクトやBulletを作る
    /// </summary>
    private IEnumerator DeathShootingArrowCreateEffect(DeathShootingArrowInfo _execInfo, Action<bool> _callback)
    {
        // ArrowEffect is assigned before any check, so EndCombo_DeathShootingArrow can read its
        // isPreparationOk even after a failure here.
        _execInfo.ArrowEffect = new ComboSkillEffect<DeathShootingArrow>(ParticleEffect.Instance.gameObject, this);

        if (!_execInfo.ArrowEffect.isPreparationOk)
        {
            _callback.Invoke(false);
            yield break;
        }

        // Caps the search at 100 fixed-update passes. With post-decrement, the test sees 100 on
        // the first pass, and the counter reaches 0 inside the hundredth.
        float moveWait = 100.0f;

        // Loops until at least three bullet IDs are collected. Each pass runs three searches,
        // stops every bullet it finds and then waits one fixed update.
        while (moveWait-- > 0f && _execInfo.BulletIDList.Count < 3)
        {
            // free状態のbullet IDを探しましょう
            for (int i = 0; i < 3; i++)
            {
                int bullet_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
                // -1 means that search found no free bullet of this type for this character.
                if (bullet_id != -1)
                {
                    _execInfo.BulletIDList.Add(bullet_id);
                    // 敵味方関わらずすとっぷ
                    BulletManager.StopBullet(bullet_id);
                }
            }
            
            // After the hundredth pass moveWait is 0, so this branch logs and reports failure.
            if (moveWait <= 0.0f)
            {
                // 時間がかかっていたらエラー
                Debug.LogError("prefabみつからないんじゃぁ～～");
                _callback.Invoke(false);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Reached when at least three IDs were collected before the counter ran out.
        _callback.Invoke(true);
    }

    /// <summary>
    /// 技 死出の矢文
    /// 矢を飛ばす、位置の更新、ダメージの飛翔
    /// </summary>
    private IEnumerator DeathShootingArrowUpdateDamage(DeathShootingArrowInfo _execInfo)
    {
        // Fires three arrows one after another: at the target angle, then 20 degrees to either
        // side. Each shot waits for its arrow animation and bullet flight, plus 0.1 s, before the
        // next one starts.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 矢を飛ばす角度配列
        float[] ArrowAngleList =
        {
            0.0f, -20.0f, 20.0f
        };

        // Angle from this character to the target; each arrow's offset is added to it.
        float targetAngle = 
            ValtetecMath.GetPoint2AngF(
                _execInfo.myPos,
                _execInfo.TargetPos);

        // A single arrow effect is reused. It is placed once and only its rotation changes per
        // shot, so it points along each arrow in turn.
        _execInfo.ArrowEffect.localPosition = _execInfo.myPos;
        _execInfo.ArrowEffect.SetActive(true);

        List<Coroutine> crList = new List<Coroutine>();
        // A target angle of 45 gives shots at 45, 25 and 65 degrees, using BulletIDList entries 0,
        // 1 and 2 in that order.
        for (int i = 0; i < 3; i++)
        {
            _execInfo.ArrowEffect.localRotation
                    = Quaternion.Euler(Vector3.forward * (targetAngle + ArrowAngleList[i]));

            crList.Add(StartCoroutine(_execInfo.ArrowEffect.script.StartShootingArrowAnimation()));
            crList.Add(StartCoroutine(DeathShootingArrowMoveBullet(
                _execInfo, 
                _execInfo.BulletIDList[i], 
                targetAngle + ArrowAngleList[i]
            )));
            yield return this.WaitForCoroutineGroup(crList);
            
            yield return this.WaitForFixedSeconds(0.1f);

            // Cleared after the wait, so the next shot's group holds only its own two coroutines.
            crList.Clear();
        }
    }

    /// <summary>
    /// 矢を飛ばす
    /// </summary>
    private IEnumerator DeathShootingArrowMoveBullet(DeathShootingArrowInfo _execInfo, int _bulletID, double _shootAngle)
    {
        // Flies the bullet 611 units from myPos along _shootAngle in 0.15 s. On every frame it
        // calls SeqBattle's damage update with the fixed start and end points.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // myPos is read once, so the flight line does not follow the character once the shot has
        // started.
        Vector2 stPos = _execInfo.myPos;
        Vector2 edPos = stPos + ValtetecMath.GetAng2Vect(611.0, _shootAngle);
        BulletManager.SetBulletRot(_bulletID, (float)_shootAngle);
        // The bullet is shown and activated only now; it was stopped when
        // DeathShootingArrowCreateEffect claimed it.
        BulletManager.GetBulletObj(_bulletID).SetActive(true);
        BulletManager.Instance.SetBulletActive(_bulletID);

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                BulletManager.SetBulletPos(_bulletID, ValtetecEase.Lerp((Vector3)stPos, (Vector3)edPos, _t, ValtetecEase.EASING.Linear));
                SeqBattle.Instance.DeathShootingArrowUpdateDamage(_execInfo.myChrId, _bulletID, 20.0f, stPos, edPos);    
            }, 0.15f, false)
        );
    }

    /// <summary>
    /// やることやって終わったら、余計な演出が残っていないか確認
    /// </summary>
    private void EndCombo_DeathShootingArrow(DeathShootingArrowInfo _execInfo)
    {
        // エフェクトを破棄する
        if(_execInfo.ArrowEffect.isPreparationOk)
        {
            // The effect is destroyed only when it prepared correctly.
            _execInfo.ArrowEffect.Destroy();
        }

        // Same teardown as the other end routines, but keyed by myChrId from the info object
        // instead of G_ObjIndex.
        SeqBattle.ClrComboAtack(_execInfo.myChrId);
        SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(_execInfo.myChrId, -90.0);
        SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0.0);
        SeqBattle.ClrComboUse(_execInfo.myChrId);
        ChgChrIdleON();

        SeqBattle.ClrCharaStatus(_execInfo.myChrId, 8388608ul);
        SetConf(CONF_STS.CONF_READY, false);
    }

    #endregion

    #region トッポギアタック

    /// <summary>
    /// 技 トッポギアタック
    /// </summary>
    public void SetCombo_ToppogiAttack()
    {
		ToppogiAttackExecutionInfo execInfo = new ToppogiAttackExecutionInfo();
        execInfo.Initialize(G_ObjIndex);

        StartCoroutine(StartToppogiAttack(execInfo));
        // CONF_GENERALCOMBOWAIT is set in the same call that starts the coroutine.
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    #region アニメーションストリーマ

    private void _ToppogiAttack_Preparation(ToppogiAttackExecutionInfo execInfo)
    {
        // 待機状態OFF
        execInfo.myBall.ChgChrIdleOFF();

        // 攻撃カウンタの初期化
        G_MoveWait    = 0f;
        G_AtkComCnt   = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
    }

    private IEnumerator StartToppogiAttack(ToppogiAttackExecutionInfo execInfo)
    {
        // Runs preparation, a 0.1 s pause, the animation, then _ToppogiAttack_Finish, in that
        // order.
        _ToppogiAttack_Preparation(execInfo);

        yield return this.WaitForFixedSeconds(0.1f);

        // とっぽぎーーぃ！！！
        yield return StartCoroutine(_ToppogiAttack_Animation(execInfo));

        _ToppogiAttack_Finish(execInfo);
    }

    private IEnumerator _ToppogiAttack_Animation(ToppogiAttackExecutionInfo execInfo)
    {
        // Falls back to the ring centre when GetShootAttackTarget returns a negative ID, so the
        // aim point is always defined.
        Vector2 targetPos = NIKU.RING_CENTER_POS2;

        // ターゲットの取得
        int targetId = SeqBattle.GetShootAttackTarget(execInfo.myStatus.nowpos2);

        if (targetId >= 0)
        {
            ChrStatus targetStatus = SeqBattle.GetChrStatus(targetId);

            targetPos = targetStatus.nowpos2;
        }

        // 角度計算
        Vector2 direction = (targetPos - execInfo.myStatus.nowpos2).normalized;

        // ターゲットエインアングル
        execInfo.pivotAngle = (direction.GetAngle()) - 90;

        // The ball is turned to the aim angle plus 180. Its offset runs along Vector2.down rotated
        // by pivotAngle, so the ball slides out along the aim line by up to sizeH over 0.3 s.
        execInfo.myBall.SetOffsetRotZ(execInfo.pivotAngle + 180f, false);

        // ボール出てきて～
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float offsetLength = ValtetecEase.Lerp(0, execInfo.myStatus.sizeH, _t, ValtetecEase.EASING.QuadOut);

            execInfo.myBall.SetOffsetPos(
                Vector2.down.GetRotated(execInfo.pivotAngle) * offsetLength);
        }, 0.3f, false));

        // ボール生成
        _ToppogiAttack_SpawnBullet(execInfo);

        // 弾の発射
        List<Coroutine> bulletCoroutineList = new List<Coroutine>();

        // All launch coroutines start at once, so the bullets fly while the ball springs back with
        // ElasticOut. The routine ends only after every bullet coroutine has finished.
        execInfo.Projectiles.ForEach((obj) =>
        {
            bulletCoroutineList.Add(StartCoroutine(_ToppogiAttack_LaunchBullets(obj, execInfo)));
        });

        // ボール戻ってきて～
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float offsetLength = ValtetecEase.Lerp(execInfo.myStatus.sizeH, 0f, _t, ValtetecEase.EASING.ElasticOut);

            execInfo.myBall.SetOffsetPos(
                Vector2.down.GetRotated(execInfo.pivotAngle) * offsetLength);
        }, 0.3f, false));

        // 弾の終了待ち
        yield return this.WaitForCoroutineGroup(bulletCoroutineList);
    }

    #endregion

    #region ボールの動き

    private void _ToppogiAttack_SpawnBullet(ToppogiAttackExecutionInfo execInfo)
    {
        // Spreads ProjectileCount bullets evenly over ProjectileAngle, centred on pivotAngle. For
        // example, angle 60, count 3 and pivot 10 give rotOffset 30 and bullets at -20, 10 and 40.
        float rotOffset      = (execInfo.ProjectileAngle / (execInfo.ProjectileCount - 1));
        float bulletRotation = execInfo.pivotAngle - (execInfo.ProjectileAngle / 2f);

        for (int ii = 0; ii < execInfo.ProjectileCount; ii++)
        {
            // Each bullet starts sizeH from the character's centre along its own heading, with
            // unit scale, and is shown.
            execInfo.Projectiles[ii].localPosition
                = execInfo.myStatus.nowpos2 + Vector2.up.GetRotated(bulletRotation) * execInfo.myStatus.sizeH;
            execInfo.Projectiles[ii].localRotation = Quaternion.Euler(Vector3.forward * bulletRotation);
            execInfo.Projectiles[ii].localScale = Vector3.one;
            execInfo.Projectiles[ii].SetActive(true);

            bulletRotation += rotOffset;
        }
    }

    private IEnumerator _ToppogiAttack_LaunchBullets(ComboSkillEffect<GameObject> Projectile, ToppogiAttackExecutionInfo execInfo)
    {
        // 弾丸の移動
        for (int reflectCount = 0; reflectCount < execInfo.ProjectileReflectCount; reflectCount++)
        {
            // The heading is rebuilt from the rotation at the start of each bounce, because
            // _ToppogiAttack_HitCheck records a reflection only by changing the rotation.
            Vector2 direction = Vector2.up.GetRotated(Projectile.localRotation.eulerAngles.z);

            bool boundHit = false;

            while (!boundHit)
            {
                // Moves ProjectileSpeed units per fixed update only while nothing is hit; a wall
                // or character hit ends the current bounce.
                boundHit = _ToppogiAttack_HitCheck(Projectile, execInfo);

                if (!boundHit)
                {
                    Projectile.localPosition += (Vector3)direction * execInfo.ProjectileSpeed;
                }

                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Started without waiting, so the disappearance runs on its own and this coroutine ends
        // right after ProjectileReflectCount bounces.
        StartCoroutine(_ToppogiAttack_BulletDisappear(Projectile, execInfo));
    }

    private bool _ToppogiAttack_HitCheck(ComboSkillEffect<GameObject> Projectile, ToppogiAttackExecutionInfo execInfo)
    {
        // Walls are tested first and the method returns on the first one hit, so no character is
        // checked in the same step as a wall bounce. The bounds are x within ±300 and y from -260
        // to 440, with ProjectileSize as the radius.
        Vector2 checkPos = Projectile.localPosition;
        Vector2 direction = Vector2.up.GetRotated(Projectile.localRotation.eulerAngles.z);

        // 画面内判定
        if (checkPos.x - execInfo.ProjectileSize <= -300f ||
            checkPos.x + execInfo.ProjectileSize >= 300f)
        {
            // Mirrors the heading on x and turns it back into a rotation with -90, matching the
            // Vector2.up based heading. The bullet is then moved 1 unit inside the wall; for
            // example, x 295 with size 10 touches 300 and is placed at 289.
            direction.x = -direction.x;
            Projectile.localRotation = Quaternion.Euler(Vector3.forward * (direction.GetAngle() - 90));

            if (checkPos.x - execInfo.ProjectileSize <= -300f)
            {
                Projectile.localPosition = new Vector2(
                    -300f + execInfo.ProjectileSize + 1, checkPos.y);
            }
            else
            {
                Projectile.localPosition = new Vector2(
                    300f - execInfo.ProjectileSize - 1, checkPos.y);
            }
            
            SoundManagerUI.Instance.PlaySE(SeId.SE_39, 1f);

            return true;
        }
        else if (checkPos.y - execInfo.ProjectileSize <= -260f ||
                 checkPos.y + execInfo.ProjectileSize >= 440f)
        {
            // Same handling as the side walls, but on y against -260 and 440.
            direction.y = -direction.y;
            Projectile.localRotation = Quaternion.Euler(Vector3.forward * (direction.GetAngle() - 90));

            if (checkPos.y- execInfo.ProjectileSize <= -260f)
            {
                Projectile.localPosition = new Vector2(
                    checkPos.x, -260f + execInfo.ProjectileSize + 1);
            }
            else
            {
                Projectile.localPosition = new Vector2(
                    checkPos.x, 440f - execInfo.ProjectileSize - 1);
            }
            
            SoundManagerUI.Instance.PlaySE(SeId.SE_39, 1f);

            return true;
        }

        RingStatus rStatus = SeqBattle.Instance.RingStatus;

        // 敵判定
        bool isEnemyHit = false;
        // A return inside the ForEach lambda only moves on to the next character. So every target
        // character touching the bullet gets an _ToppogiAttack_ApplyHit call, and the last one
        // sets rotation and position.
        rStatus.ChrList.ForEach((checkStatus) =>
        {
            int checkChrId = checkStatus.chrid;

            if (checkChrId == execInfo.myChrId) return; // 自分
            if (!checkStatus.isTargetChr())     return; // ターゲットじゃないキャラ

            double distance = Vector2.Distance(checkStatus.nowpos, checkPos);

            // Contact test: the centre distance minus the character's sizeH is at most
            // ProjectileSize.
            bool judge = (distance - checkStatus.sizeH <= execInfo.ProjectileSize);

            // 判定
            if (judge)
            {
                Vector2 normal = (checkPos - checkStatus.nowpos2).normalized;

                // 反射ベクトルの計算
                Vector2 outVector = direction - 2f * Vector2.Dot(direction, normal) * normal;

                Projectile.localRotation = Quaternion.Euler(Vector3.forward * (outVector.GetAngle() - 90));

                // 角度が決まったら位置も修正
                Projectile.localPosition = checkStatus.nowpos2 + outVector * (checkStatus.sizeH + execInfo.ProjectileSize + 1);
                
                SeqBattle.Instance._ToppogiAttack_ApplyHit(execInfo.myStatus, checkStatus, checkPos);

                isEnemyHit = true;

                return;
            }
        });

        // True ends the current bounce in _ToppogiAttack_LaunchBullets, so character hits count
        // toward ProjectileReflectCount just like wall hits.
        return isEnemyHit;
    }

    #endregion
    #endregion
}
