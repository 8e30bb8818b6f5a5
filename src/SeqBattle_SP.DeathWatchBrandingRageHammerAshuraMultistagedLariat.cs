/*
 * Plays the battle cutscenes for three special skills on the partial SeqBattle class: a branding
 * strike with its cleanup, a three-swing hammer attack, and the opening of a multistage lariat.
 * Each skill builds its own info object. That object carries the attacker and receiver ids,
 * status, ball, spawned effects and damage values from step to step. The hammer and lariat entry
 * points start one driving coroutine that runs fixed steps in order: setup, camera, cut-in,
 * attack, damage, then cleanup. Their phase is set to TURNEND only at the very end. Most motion
 * comes from Fade.FloatFade callbacks that ease a value from 0 to 1 over a set time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static NIKU_ENUMS;
using NORVIRIX;
using Beltelio;

/// <summary>
/// Phase SP_スキル演出定義
/// </summary>
partial class SeqBattle : UIBase
{
	/// <summary>
	/// デストラクト・ブランディング
	/// </summary>
	/// <param name="execInfo"></param>
	/// <returns></returns>
	private IEnumerator _DeathWatchBranding_Branding(DeathWatchBrandingInfo execInfo)
	{
		// 攻撃キャラクリエイト
		float atkSize = execInfo.atkStatus.sizeH;

		// diff is one attacker height straight up and pivotPos sits that far below, so the
		// backflip swings the ball around a point one body height beneath it.
		Vector2 diff = Vector2.up * atkSize;
		Vector2 pivotPos = -diff;

		// 後ろにバク転
		this.StartCoroutine(Fade.FloatFade((_t) =>
		{
			// The angle eases from -180 toward KMO_TURN_ROT, multiplied by HorizontalSideModifier
			// so the flip mirrors with the attacker's side.
			float rotZ = NikuEase.Lerp(-180, KMO_TURN_ROT, _t, NikuEase.EASING.QuadIn) * execInfo.HorizontalSideModifier;
			execInfo.atkBall.SetOffsetRotZ(rotZ);
			// At t=0, rotZ is -180 times the modifier, so the angle given to GetRotated is 0 and
			// the offset is -diff + diff. The ball therefore starts exactly where it stood.
			execInfo.atkBall.SetOffsetPos(pivotPos + diff.GetRotated((180 * execInfo.HorizontalSideModifier) + rotZ));
			// The blade turns from 0 to 90 degrees in the same fade, mirrored the same way.
			float bladeRotZ = NikuEase.Lerp(0, 90, _t, NikuEase.EASING.QuadIn) * execInfo.HorizontalSideModifier;
            execInfo.Blade.localRotation = Quaternion.Euler(Vector3.forward * bladeRotZ);
		}, 0.3f));
		// The 0.3 s flip above is not awaited. Only 0.2 s passes here, so the last part of the
		// flip keeps running while the next steps start.
		yield return this.WaitForFixedSeconds(0.2f); //正面向くまでは止める

		// The blade animation is paused at this moment, before the receiver's reaction begins.
		execInfo.Blade.script.StopLoop(); //後ろに倒れきったらアニメーションをポーズ
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// This fade is awaited. Head and body tilt in opposite directions from 45 to 0, and
		// BackOut makes them overshoot before settling.
		yield return this.StartCoroutine(Fade.FloatFade((_t) =>
		{
			float rotZ = NikuEase.Lerp(45, 0, _t, NikuEase.EASING.BackOut) * execInfo.HorizontalSideModifier;
			execInfo.rcvBall.SetHeadOnlyAngle(rotZ);
			execInfo.rcvBall.SetBodyOnlyAngle(-rotZ);
		}, 0.1f));
		//パーティクル準備
		SpSkillEffect<GameObject> particle = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject,
			SpSkillEffectPrefabType.Other, "Particle");
		// The particle holder is placed on the receiver's current position and stays active until
		// the end of this coroutine.
		particle.localPosition = execInfo.rcvStatus.nowpos;
		particle.SetActive(true);

		//Hit
		G_BoundEffect.SetBoundEx(150, DEVIL_WAIT_TIME, false, 4, false);

		// The hit effect uses nowpos2 rather than nowpos and passes the weak-point flag the info
		// already holds.
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus);
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);
		_StartSkillOnomatopoeia(execInfo.rcvId);

		// ダメージ
		int brandDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 12, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// The damage is cast to int and shown once. The 12 sits in the same argument slot that
		// RageHammerDamageOther fills with its split count.
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, brandDmg, false, false, true);

		// スピアを引き抜く
		yield return execInfo.Blade.script.StartAnimation(1, 5, 24, false);

		// The pull animation above is awaited, so this pause starts only after the spear is out.
		yield return this.WaitForFixedSeconds(0.2f);

		// 血を噴出させる
		if (execInfo.bloodPrefab != null)
		{
			// Blood is spawned only when a prefab is set and the instance is a GameObject. The
			// cast returns null otherwise, which the check below catches.
			GameObject tmpgo = null;
			tmpgo = UnityEngine.Object.Instantiate(execInfo.bloodPrefab,
				Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			if (tmpgo != null)
			{
				// Setting the receiver's layer makes the blood render with the receiver. Parenting
				// then makes it follow the ball.
				NGUITools.SetLayer(tmpgo, execInfo.rcvBall.gameObject.layer);
				tmpgo.transform.parent = execInfo.rcvBall.transform;
				tmpgo.transform.localScale = Vector3.one * execInfo.rcvStatus.chrScale;
				// The blood sits at 90% of the receiver's height and is scaled by the receiver's
				// chrScale. For example, with sizeH 100 it sits at y = 90.
				tmpgo.transform.localPosition = Vector3.up * (execInfo.rcvStatus.sizeH * 0.9f);
				tmpgo.transform.eulerAngles = Vector3.forward * -180f;
				// The blood is destroyed after 1 s whatever happens to the rest of the sequence.
				UnityEngine.Object.Destroy(tmpgo, 1.0f);
			}
		}
		yield return this.WaitForFixedSeconds(0.3f);

        //終了
        particle.SetActive(false);
        // The particle is deactivated before Destroy, after the final 0.3 s wait has let the blood
        // play.
        particle.Destroy();
	}

	/// <summary>
	/// デストラクト・ブランディング終了
	/// </summary>
	private void _DeathWatchBranding_Cleanup(DeathWatchBrandingInfo execInfo)
	{
		// Cleanup restores the attacker first: camera zoom-out, its life gauge, and the hide-gauge
		// status flag cleared.
		RingCamera.ZoomOUT(0.25f);

		//攻撃元ステータスの復活
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STATUSFLAG.NEW_HIDE_LIFEGAUGE);

		// This undoes the backflip rotation that the branding fade left on the attacker ball.
		execInfo.atkBall.SetOffsetRotZ(0);

		//攻撃元戻す
		_DispSpChrEffectJump(true,
			new int[] { execInfo.atkId }
		);

		//キャラクリーンアップ
		if (execInfo.rcvStatus.isEnemyAlive)
		{
			// The receiver's gauge, jump effect, shadow and rotation are restored only if it is
			// still alive. A dead receiver keeps its current display.
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

			//受け身を解除
			_DispSpChrEffectJump(true,
				new int[] { execInfo.rcvId }
			);

			execInfo.rcvBall.SetShadowON();
			execInfo.rcvBall.SetOffsetRotZ(0);
		}

		// Effects are cleared last, after both characters have been restored.
		execInfo.ClearEffect();
	}

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー
    /// </summary>
    /// <remarks>
    /// ## 演出説明
    /// - 自身の左右で演出が変わる
    /// - 握ったハンマーを相手の頭に叩きつける
    /// </remarks>
    public void PhaseSP_RageHammer() {
        // This returns at once. The turn ends only when RageHammerMain sets TURNEND.
        StartCoroutine( RageHammerMain() );
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　メイン
    /// </summary>
    private IEnumerator RageHammerMain() {

        // Waiting one fixed update comes before G_SklUseID and G_SklHitID are read into the info.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var sklInfo = new RageHammerInfo(G_SklUseID, G_SklHitID);

        // Setup has to run before the swing coroutines because it creates hammerObject, which they
        // use without a null check.
        RageHammerSetup(sklInfo);   //各種準備

        yield return RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId);
        yield return StartCoroutine(StartToEndCutinCo());           //カットイン
        yield return StartCoroutine(RageHammerAtkHammer(sklInfo));  //攻撃側の演出
        yield return StartCoroutine(RageHammerRcvPopup(sklInfo));   //受け側の演出
        // The final damage comes after the receiver's popup. It fills totalDamage, which
        // spMobAnaStart reads two steps later.
        RageHammerDamageLast(sklInfo);                              //ダメージ処理
        yield return this.WaitForFixedSeconds(1.0f);                //1秒待つ

        yield return StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) );

        yield return RingCamera.Instance.zoomOutCoroutine();
        yield return StartCoroutine( RageHammerExit(sklInfo) );     //終了処理

        // TURNEND is set only after the zoom-out and the exit coroutine have finished.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマーの前準備を行う
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    private void RageHammerSetup(RageHammerInfo _sklInfo) {

        //=================================================
        StartSP(SP_STARTMODE.MODE1VSALL);   //開始
        //=================================================

        _sklInfo.firstDamage    = _sklInfo.rcvStatus.getSklDmage();
        // The weak-point result is stored so every later hit effect uses the same flag. hitDamage
        // is derived from it, and firstDamage is captured before any hit is applied.
        _sklInfo.hitWeak        = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage      = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        // The receiver's life bar damage animation is hidden, so the hits below don't animate the
        // gauge until the final step.
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();

        // false switches both characters to skill display: gauge hidden, idle off, back fire
        // stopped.
        RageHammerEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);

        //ハンマー生成
        _sklInfo.hammerObject = new SpSkillEffect<GameObject>(
            _sklInfo.atkBall.G_BallHeadTrn.gameObject,
            SpSkillEffectPrefabType.Main,
            null);
        // The hammer is parented to the attacker's head transform, 16 units up, and stays hidden
        // until the attack starts.
        _sklInfo.hammerObject.localPosition = Vector2.up * 16;
        _sklInfo.hammerObject.SetActive(false);
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　終了処理
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    private IEnumerator RageHammerExit(RageHammerInfo _sklInfo) {
        // The hammer is destroyed and nulled only if present, so a second exit call skips it.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //生成済みの演出を消す
        if(_sklInfo.hammerObject != null) {
            _sklInfo.hammerObject.Destroy();
            _sklInfo.hammerObject = null;
        }

        // The attacker is always restored. The receiver is reset only if alive, which undoes the
        // 90 degree landing rotation from the popup.
        RageHammerEffectChange(true, _sklInfo.atkId);

        if( isChrAlive( _sklInfo.rcvId ) ) {
            _sklInfo.rcvBall.SetOffsetRotZ( 0.0f );
            _sklInfo.rcvStatus.SetCharaPat( DISPPAT.WAIT );
            RageHammerEffectChange(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　表示切替
    /// </summary>
    /// <param name="_b">true なら通常, false ならスキル</param>
    /// <param name="_ids">キャラ ID</param>
    private void RageHammerEffectChange(bool _b, params int[] _ids) {
        // Each id is indexed straight into G_Ring.ChrList and G_ChrBall, so each one must be a
        // valid character index.
        foreach(int id in _ids) {
            ChrStatus chrs = G_Ring.ChrList[id];
            ChrBall ball = G_ChrBall[id];

            _DispSpChrEffectJump(_b, id);

            // true restores gauge, idle and back fire, and false stops them. Boss fire follows _b
            // in both cases.
            if( _b ) {
                chrs.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else {
                chrs.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
            ball._DispBossFire(_b);
        }
    }

    //////////////////////////////////////////////////////
    // コルーチン
    //////////////////////////////////////////////////////

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　攻撃動作
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    private IEnumerator RageHammerAtkHammer(RageHammerInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.hammerObject.SetActive(true);

        // The hammer starts at ±120 degrees by side and is brought to 0 in 0.1 s, which raises it
        // into position.
        var HammerAngle = _sklInfo.isLeftStand ? 120.0f : -120.0f;

        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // ハンマーを構える
                _sklInfo.hammerObject.localRotation = Quaternion.Euler(Vector3.forward * NikuEase.Lerp(HammerAngle, 0.0f, _t, NikuEase.EASING.Linear));
            }, 0.1f)
        );
        yield return this.WaitForFixedSeconds(0.2f);

        Vector3 atkStartPos = _sklInfo.atkStatus.nowpos;
        // The two strike positions sit atkWidth to either side of the receiver and half its height
        // below its position. isLeftStand picks which one the attacker moves to first.
        var atkLeftPos = _sklInfo.rcvStatus.nowpos + new Vector3(-_sklInfo.atkWidth, -_sklInfo.rcvStatus.sizeH / 2);
        var atkRightPos = _sklInfo.rcvStatus.nowpos + new Vector3(_sklInfo.atkWidth, -_sklInfo.rcvStatus.sizeH / 2);
        Vector3 atkEndPos = _sklInfo.isLeftStand ? atkLeftPos : atkRightPos;

        // The attacker slides to that spot while its ball lifts by atkHeight over
        // TESLACOIL_STRETCH_MOVE.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 攻撃キャラがかまえる (直後にハンマーを振りかぶる)
                _sklInfo.atkStatus.setNowPos(
                    NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
                _sklInfo.atkBall.SetOffsetPos(
                    Vector2.up * NikuEase.Lerp(0, _sklInfo.atkHeight, _t, NikuEase.EASING.Linear));
            }, TESLACOIL_STRETCH_MOVE)
        );

        // 叩きつける
        float CharaSwingAngle = _sklInfo.isLeftStand ? 30.0f : KUMO_ROT_MOVERT2Z;
        float HammerSwingAngle = _sklInfo.isLeftStand ? KMO_TURN_ROT : 90.0f;

        // 1発目
        yield return StartCoroutine(RageHammerSwingHammer(
            _sklInfo, CharaSwingAngle, HammerSwingAngle, 0.08f, DEVIL_WAIT_TIME, TESLACOIL_STRETCH_MOVE));
        // After the first swing the receiver takes its damage pose. It is drawn at 0.7 and pushed
        // down half its height, and later swings sink it further.
        _sklInfo.rcvBall.ChgChrIdleOFF();
        _sklInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        _sklInfo.rcvBall.SetBodyPartDisp(0.7f, true);   // 頭を半分隠す
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -(_sklInfo.rcvStatus.sizeH / 2));

        // Split count 3 with a 20 shake. The second hit passes 0, which skips the shake entirely.
        RageHammerDamageOther(_sklInfo, 3, 20);
        yield return StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(1f, 0.3f));
        yield return this.WaitForFixedSeconds(0.1f);
        {
            // 前後左右逆に移動
            atkStartPos = _sklInfo.isLeftStand ? atkLeftPos : atkRightPos;
            atkEndPos = _sklInfo.isLeftStand ? atkRightPos : atkLeftPos;

            yield return StartCoroutine(Fade.FloatFade((_t) => {
                    // 攻撃キャラがかまえる (直後にハンマーを振りかぶる)
                    _sklInfo.atkStatus.setNowPos(
                        NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
                    _sklInfo.atkBall.SetOffsetRotZ(
                        NikuEase.Lerp(-CharaSwingAngle, 0.0f, _t, NikuEase.EASING.Linear));
                    _sklInfo.hammerObject.localRotation = Quaternion.Euler(Vector3.forward
                        * NikuEase.Lerp(HammerSwingAngle, 0.0f, _t, NikuEase.EASING.Linear));
                }, 0.2f)
            );
        }
        yield return this.WaitForFixedSeconds(0.1f);
        CharaSwingAngle = _sklInfo.isLeftStand ? KUMO_ROT_MOVERT2Z : 30.0f;
        HammerSwingAngle = _sklInfo.isLeftStand ? 90.0f : KMO_TURN_ROT;

        // 2発目
        yield return StartCoroutine(RageHammerSwingHammer(
            _sklInfo, CharaSwingAngle, HammerSwingAngle, 0.08f, DEVIL_WAIT_TIME, TESLACOIL_STRETCH_MOVE));
        // The second hit shows 0.3 of the body and sinks the receiver a full height.
        _sklInfo.rcvBall.SetBodyPartDisp(0.3f, true);   // 頭を隠す
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -_sklInfo.rcvStatus.sizeH);

        RageHammerDamageOther(_sklInfo, 3, 0);
        yield return StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(1f, 0.3f));
        yield return this.WaitForFixedSeconds(0.1f);
        {
            // 前後左右逆に移動
            atkStartPos = _sklInfo.isLeftStand ? atkRightPos : atkLeftPos;
            atkEndPos = _sklInfo.isLeftStand ? atkLeftPos : atkRightPos;

            yield return StartCoroutine(Fade.FloatFade((_t) => {
                    // 攻撃キャラがかまえる (直後にハンマーを振りかぶる)
                    _sklInfo.atkStatus.setNowPos(
                        NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
                    _sklInfo.atkBall.SetOffsetRotZ(
                        NikuEase.Lerp(-CharaSwingAngle, 0.0f, _t, NikuEase.EASING.Linear));
                    _sklInfo.hammerObject.localRotation = Quaternion.Euler(Vector3.forward
                        * NikuEase.Lerp(HammerSwingAngle, 0.0f, _t, NikuEase.EASING.Linear));
                }, 0.2f)
            );
        }
        yield return this.WaitForFixedSeconds(0.1f);

        // A vibration is set before the third wind-up. RageHammerSwingHammer clears it after its
        // wait, so it lasts only through the wind-up.
        _sklInfo.atkBall.SetCharaVibe(2f);

        CharaSwingAngle = _sklInfo.isLeftStand ? 30.0f : KUMO_ROT_MOVERT2Z;
        HammerSwingAngle = _sklInfo.isLeftStand ? KMO_TURN_ROT : 90.0f;

        // 3発目 (多段ヒット)
        yield return StartCoroutine(RageHammerSwingHammer(
            _sklInfo, CharaSwingAngle, HammerSwingAngle, 0.25f, KUMO_SPD_WAIT, 0.08f));
        // The body is hidden and the head redrawn at 0.7, sunk 1.5 heights. RageHammerRcvPopup
        // undoes this sinking step by step.
        _sklInfo.rcvBall.SetBodyPartDisp(0.0f, true);   // 体と脚を隠す
        _sklInfo.rcvBall.SetHeadPartDisp(0.7f, true);   // 頭を戻す
        // 頭の位置もここで戻しておく
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -(_sklInfo.rcvStatus.sizeH * 1.5f));

        // Split count 11 with the strongest shake, 50.
        RageHammerDamageOther(_sklInfo, 11, 50);
        yield return StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(1.5f, 0.4f));

        yield return this.WaitForFixedSeconds(0.1f);
        // The hammer is hidden before the attacker drops from atkHeight and unwinds its last swing
        // angle.
        _sklInfo.hammerObject.SetActive(false);
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 攻撃キャラが戻る
                _sklInfo.atkBall.SetOffsetPos(
                    Vector2.up * NikuEase.Lerp(_sklInfo.atkHeight, 0.0f, _t, NikuEase.EASING.Linear));
                _sklInfo.atkBall.SetOffsetRotZ(
                    NikuEase.Lerp(-CharaSwingAngle, 0.0f, _t, NikuEase.EASING.Linear));
            }, 0.2f)
        );
    }

    /// <summary>
    /// ハンマーをぶん回す
    /// </summary>
    private IEnumerator RageHammerSwingHammer(RageHammerInfo _sklInfo,
        float _chrRot, float _hammerRot, float _upTime, float _waitTime, float _downTime)
    {
        // A swing has two phases: a wind-up from 0 to _chrRot with the hammer pulled back a third,
        // a hold, then a strike through to the mirrored angle. For example, with _hammerRot 90 the
        // hammer goes 0 → -30, then -30 → 90.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 素振り
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 上げる
                _sklInfo.atkBall.SetOffsetRotZ(
                    NikuEase.Lerp(0.0f, _chrRot, _t, NikuEase.EASING.Linear));
                _sklInfo.hammerObject.localRotation = Quaternion.Euler(Vector3.forward
                    * NikuEase.Lerp(0.0f, -(_hammerRot / 3), _t, NikuEase.EASING.Linear));
            }, _upTime)
        );
        yield return this.WaitForFixedSeconds(_waitTime);
        // Vibration set by the caller is cleared between wind-up and strike.
        _sklInfo.atkBall.ClrCharaVibe();
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 素振り
                _sklInfo.atkBall.SetOffsetRotZ(
                    NikuEase.Lerp(_chrRot, -_chrRot, _t, NikuEase.EASING.Linear));
                _sklInfo.hammerObject.localRotation = Quaternion.Euler(Vector3.forward
                    * NikuEase.Lerp(-(_hammerRot / 3), _hammerRot, _t, NikuEase.EASING.Linear));
            }, _downTime)
        );
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　受け動作
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    private IEnumerator RageHammerRcvPopup(RageHammerInfo _sklInfo) {
        // After a 1 s pause and a vibration, each fixed update restores one stage of the sinking:
        // head, then body, then legs and offset.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(1.0f);
        _sklInfo.rcvBall.SetCharaVibe(2f);

        yield return this.WaitForFixedSeconds(0.3f);

        _sklInfo.rcvBall.SetBodyPartDisp(0.3f, true);   // 頭を隠す
        _sklInfo.rcvBall.SetHeadPartDisp(1.0f, true);   // 頭を戻す
        // 頭の位置もここで戻しておく
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -(_sklInfo.rcvStatus.sizeH));

        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.rcvBall.SetBodyPartDisp(0.7f, true);   // 体を戻す
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -(_sklInfo.rcvStatus.sizeH / 2));

        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.rcvBall.SetBodyPartDisp(1.0f, true);   // 脚 (残りの部分)を戻す
        _sklInfo.rcvBall.SetOffsetPos(Vector2.zero);

        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.rcvBall.ClrCharaVibe();
        // The receiver flies up 1000 units spinning 1080 degrees, which is three turns, in 0.2 s.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 上空にバックレイを入れながら飛んで行く
                _sklInfo.rcvBall.SetOffsetPos(
                    Vector2.up * NikuEase.Lerp(0, 1000, _t, NikuEase.EASING.Linear));
                _sklInfo.rcvBall.SetOffsetRotZ(
                    NikuEase.Lerp(0, 1080, _t, NikuEase.EASING.Linear));
            }, 0.2f)
        );

        // The return starts at -1080, which is the same pose as 1080 since both are whole turns,
        // and ends at 90 so the receiver lands on its side.
        yield return StartCoroutine(Fade.FloatFade((_t) => {
                // 上空から戻ってくる
                _sklInfo.rcvBall.SetOffsetPos(
                    Vector2.up * NikuEase.Lerp(1000, 0, _t, NikuEase.EASING.Linear));
                _sklInfo.rcvBall.SetOffsetRotZ(
                    NikuEase.Lerp(-1080, 90, _t, NikuEase.EASING.Linear));
            }, 0.4f)
        );
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　殴られる処理 拡張
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    /// <param name="_count">分割数</param>
    /// <param name="_gul">ヒット時のぐらつき (0 にするとぐらつかない)</param>
    private void RageHammerDamageOther(RageHammerInfo _sklInfo, int _count, float _gul)
    {
        // A _gul of 0 skips the screen shake. Sound, onomatopoeia, hit effect and damage still
        // run.
        if(_gul != 0) {
            //Hit
            G_BoundEffect.SetBoundEx(_gul, 0.15f, false, 15, false);
        }

        //サウンド・ヒット/ダメージ表現
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        // The onomatopoeia is placed on the attacker with fixed 80 and 200 arguments.
        _StartSkillOnomatopoeia(_sklInfo.atkId, 80f, 200f);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos,
            0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        //ダメージ
        BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId,
            _sklInfo.hitDamage, _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }

    /// <summary>
    /// 夢忍カスガイ　レイジハンマー　殴られる処理　(多段ヒット終了後の　ラスト処理)
    /// </summary>
    /// <param name="_sklInfo">技情報</param>
    private void RageHammerDamageLast(RageHammerInfo _sklInfo) {
        //サウンド・ヒット/ダメージ表現
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        G_BoundEffect.SetBoundEx(50, 0.10f, false, 15, false);

        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId,
            _sklInfo.hitDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);     //潜在，パッシブ込みのダメージ
        // A receiver that is down-dead gets SP_IGNORE after the final damage.
        if( isDownDead(_sklInfo.rcvId) ) {
            _sklInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.STATUSFLAG.SP_IGNORE);
        }

        // The number shown is the total less the damage present at setup. For example, a total of
        // 1200 with 200 at setup shows 1000.
        SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, (int)(_sklInfo.totalDamage - _sklInfo.firstDamage));    //ダメージ表示

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();  //HP表示

        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos,
            0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
    }

    /// <summary>
    /// This public entry simply delegates to the lariat start routine.
    /// </summary>
    public void PhaseAshuraMultistagedLariatStart()
    {
        _PhaseSP_AshuraMultistagedLariat_Start();
    }

    /// <summary>
    /// 亜修羅 アシュラ・マルチステージド・ラリアット 演出
    /// </summary>
    void _PhaseSP_AshuraMultistagedLariat_Start()
    {
        // 処理の流れ
        //
        // 技情報登録 初期化
        // 演出登録
        // 相手を掴む
        // 相手を連れてロープまで移動
        // (Cutin)
        // ダメージ演出
        // ライフ処理&cleanup

        AshuraMultistagedLariatInfo execInfo = new AshuraMultistagedLariatInfo();
        // Preparation runs synchronously and the phase is set to SKLEXECWAIT before the coroutine
        // starts. TURNEND comes only at the coroutine's end.
        _AshuraMultistagedLariat_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_AshuraMultistagedLariat(execInfo));
    }

    private IEnumerator _PhaseSP_AshuraMultistagedLariat(
        AshuraMultistagedLariatInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return StartCoroutine(_AshuraMultistagedLariat_Catch(execInfo));
        yield return StartCoroutine(_AshuraMultistagedLariat_BothToRope(execInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        yield return StartCoroutine(_AshuraMultistagedLariat_Execute(execInfo));
        _AshuraMultistagedLariat_ApplyDamage(execInfo);

        // spMobAnaStart reads the totalDamage left on execInfo by the apply-damage step.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _AshuraMultistagedLariat_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }


    //////////////////////////////////////////////////////
    // 亜修羅 アシュラ・マルチステージド・ラリアット 専用
    //////////////////////////////////////////////////////

    /// <param name="execInfo">情報</param>
    private void _AshuraMultistagedLariat_Preparation(AshuraMultistagedLariatInfo execInfo)
    {   // スキル情報初期化
        // Initialize must run first, because the effect scale and the spark parent below read
        // atkStatus and rcvBall from it.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // エフェクト生成
        for (int tmp = 0; tmp < 3; ++tmp)
        {
            // Three particle effects are spawned, each scaled by the attacker's chrScale, and kept
            // in skillEfcs.
            var spe = new SpSkillEffect<ColorObject>(
                ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
            spe.localScale = Vector3.one * execInfo.atkStatus.chrScale;
            execInfo.skillEfcs.Add(spe);
        }

        // 引き込む演出用エフェクト
        execInfo.blowEff = new SeqBattle.SpSkillEffect<GameObject>(
             ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Blow");
        // The spark is parented to the receiver's base transform so it moves with the receiver.
        execInfo.sparkEff = new SeqBattle.SpSkillEffect<GameObject>(
            execInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Spark");

        // 演出開始
        StartSP(SP_STARTMODE.MODE1VS1); //演出開始

        // プレイヤー１とプレイヤー２のステータスフラグとその他初期化
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);    //攻撃キャラ構えに変化
        // This clears any leftover rotation on the attacker ball before the catch turns it.
        execInfo.atkBall.SetOffsetRotZ(0);

        // Both life gauges are hidden for the whole skill.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // エフェクトキャラのＥＳ演出「なし」
        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);
        //受け側
        _DispSpChrEffectJump(false, execInfo.rcvId);

        // 移動スピード0で走る処理
        execInfo.atkStatus.setMoveSpd(0);
    }

    /// <param name="execInfo">情報</param>
    IEnumerator _AshuraMultistagedLariat_Catch(AshuraMultistagedLariatInfo execInfo)
    {
        // Both idle animations are turned off before the approach.
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.rcvBall.ChgChrIdleOFF();

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Caching the position values that are used more than once in the loops.
        float distBetween = (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.8f;
        // The attacker stops 80% of the combined heights short of the receiver, back along
        // InitialThrowDir. For example, heights 100 and 60 give 128 units.
        Vector3 startPos = execInfo.AtkPos;
        Vector3 targetPos = execInfo.RcvPos - (execInfo.InitialThrowDir * distBetween);

		// 設置キャラ君も近づく
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
			Vector3 lerpPos = NikuEase.Lerp(startPos, targetPos, _t, NikuEase.EASING.Linear);
			// Status position and ball position are written together each step so the two stay in
			// step.
			execInfo.atkStatus.nowpos = lerpPos;
			
			execInfo.atkBall.SetPos(lerpPos);
        }, 0.2f));

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);   //相手と向き合うように回転
        // The attacker turns 90 if the throw direction points right and KMO_TURN_ROT otherwise.
        execInfo.atkBall.SetOffsetRotZ(execInfo.InitialThrowDir.x > 0 ? 90 : KMO_TURN_ROT);
        // The camera zooms onto the pair before the 0.3 s hold.
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);	// ズームIN

        yield return this.WaitForFixedSeconds(0.3f);
    }
}
