/*
 * Animates a character's defeat and movement states. The boss knock-out sequences are coroutines:
 * _SetBossDeadBrow starts the blow-away version, and _BossKoAnimeBound chains NORVIRIX.Fade tweens
 * of tilt, offset and position before starting the blink-out. Both end by hiding the character,
 * applying status value 4194304 through SeqBattle, clearing icons and effects, dropping an item
 * and returning to CONF_READY. The _ChrBallSub_ methods are mostly per-call state steps that
 * advance a 0..1 progress in G_MoveFRM by Time.deltaTime * G_MoveSPD and move on with SetConf once
 * it reaches 1. The fields they share, such as G_MoveST, G_MoveED, G_MoveVAL, G_TurnST and
 * G_TurnAng, must already be set when a state begins.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ChrBallクラス
/// </summary>
public partial class ChrBall : UIPartsBase
{	
    /// <summary>
    /// ボス撃沈時の点滅アニメーター 
    /// </summary>
    private IEnumerator _BossKoAnimeBound()
    {
        // Plays as three tweens in a row: a slow tilt and sink, a fast swing to a sideways tilt,
        // and four hops. Each tween is awaited, so the blink-out starts only after the last hop
        // ends.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // _G_TurnST is never reassigned, so the first tilt always starts from 0.
        float _G_TurnST = 0;
        float _G_TurnED1 = 0;
        float _G_TurnED2 = 0;
        float _G_MoveADD = 0;

        float _dir = (float)SeqBattle.GetCharaDir(G_ObjIndex);
        _dir = (float)NikuMath.ModRotVal(_dir);

        // Angles from -90 to 90 inclusive take the first branch. For example, _dir = 45 gives a
        // tilt to -10 then -90 and hops of +20 in x, while _dir = 135 gives +10, +90 and -20.
        if ((_dir >= 0 && _dir <= 90) || (_dir <= 0 && _dir >= -90))
        {
            _G_TurnED1 = -90f;
            _G_TurnED2 = -10f;
            _G_MoveADD = 20f;
        }
        else
        {
            _G_TurnED1 = 90f;
            _G_TurnED2 = 10f;
            _G_MoveADD = -20f;
        }

        // For two seconds this tween tilts to ±10, lowers the offset from 0 to
        // DH_SPD_BULLET2NDDOWN and moves the character between the G_MoveST and G_MoveED fields,
        // which keep whatever the previous state left in them.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //向き
                float _k = NORVIRIX.Fade.Lerp(_G_TurnST, _G_TurnED2, _t, NORVIRIX.Easing.Linear);
                SetOffsetRotZ(_k);

                //座標
                float _y = NORVIRIX.Fade.Lerp(0, DH_SPD_BULLET2NDDOWN, _t, NORVIRIX.Easing.Linear);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

                Vector2 _v = NORVIRIX.Fade.Lerp(G_MoveST, G_MoveED, _t);
                SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_v.x, _v.y, G_Transform.localPosition.z));

            },
            2.0f));

        // This 0.07 second tween finishes the fall to ±90 and brings the offset back to 0 from
        // DH_SPD_BULLET2NDDOWN.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //向き
                float _k = NORVIRIX.Fade.Lerp(_G_TurnED2, _G_TurnED1, _t, NORVIRIX.Easing.Linear);
                SetOffsetRotZ(_k);

                //座標
                float _y = NORVIRIX.Fade.Lerp(DH_SPD_BULLET2NDDOWN, 0f, _t, NORVIRIX.Easing.Linear);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

            },
            0.07f));

        //　一回ジャンプする
        Vector2 _G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
        // Each hop's end point is measured from the character's current local x. The first pair of
        // hops each add _G_MoveADD (±20) while the offset rises to AR_BULLET_ANGLE and falls back
        // with QuadIn, taking 0.03 seconds per half.
        Vector2 _G_MoveED = new Vector2(G_Transform.localPosition.x + _G_MoveADD, G_Transform.localPosition.y);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(0, AR_BULLET_ANGLE, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

                Vector2 _v = NORVIRIX.Fade.Lerp(_G_MoveST, _G_MoveED, _t);
                SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_v.x, _v.y, G_Transform.localPosition.z));

            },
            0.03f));

        _G_MoveST = _G_MoveED;
        _G_MoveED = new Vector2(G_Transform.localPosition.x + _G_MoveADD, G_Transform.localPosition.y);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(AR_BULLET_ANGLE, 0, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

                Vector2 _v = NORVIRIX.Fade.Lerp(_G_MoveST, _G_MoveED, _t);
                SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_v.x, _v.y, G_Transform.localPosition.z));

            },
            0.03f));

        _G_MoveST = _G_MoveED;
        // The last pair of hops are smaller: each adds half of _G_MoveADD (±10), the offset peaks
        // at 10 and each half takes 0.015 seconds. Added up, the four hops cover 20+20+10+10 = 60
        // units when facing right.
        _G_MoveED = new Vector2(G_Transform.localPosition.x + _G_MoveADD / 2f, G_Transform.localPosition.y);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(0, 10f, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

                Vector2 _v = NORVIRIX.Fade.Lerp(_G_MoveST, _G_MoveED, _t);
                SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_v.x, _v.y, G_Transform.localPosition.z));

            },
            0.015f));

        _G_MoveST = _G_MoveED;
        _G_MoveED = new Vector2(G_Transform.localPosition.x + _G_MoveADD / 2f, G_Transform.localPosition.y);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(10f, 0, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);

                Vector2 _v = NORVIRIX.Fade.Lerp(_G_MoveST, _G_MoveED, _t);
                SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_v.x, _v.y, G_Transform.localPosition.z));

            },
            0.015f));

        // The blink-out is started without being awaited, so this coroutine ends at once while the
        // blink runs on its own.
        StartCoroutine(StartBossKoBlinkAnime());

        yield break;
    }

    public IEnumerator StartBossKoBlinkAnime()
    {
        // The blink starts after one fixed update and a one-second wait. It then keeps polling
        // each fixed update for as long as AuthModel.PlayData.over_kosts equals 1.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //	１秒待機
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
        while (AuthModel.PlayData.over_kosts == 1)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // _blinkFade is held false while the character blinks and is set back to true only after
        // the cleanup and item drop. Any _LoopFade that is running stops as soon as it sees the
        // false value.
        yield return StartCoroutine(_ChrBlinkFade(4));
        _blinkFade = false;

        //	ボスを非表示
        SetCharaDispOFF();

        //	画面外に移動
        SeqBattle.SetCharaStatus(G_ObjIndex, 4194304ul);

        //	不透明にしておく
        G_SprList[1].alpha = 1f;
        // _ChrBlinkFade leaves both sprites at alpha 0, so they are made opaque here before a
        // later show.
        G_SprList[2].alpha = 1f;
        SetOffsetRotZ(0);

        //	ステータスアイコンを消す
        ClrIcnFlagAll();
        StartCoroutine(ClrStatusIconEffect());
        ClrBatStatusEffectAll();

        ClearAllSpecialStatus();

        // The item drops at the character's position as read before any later move.
        DropItemManager.SetDropItem(SeqBattle.GetCharaPosi(G_ObjIndex), 0, G_ObjIndex);
        _blinkFade = true;

        //	STSを変更
        SetConf(CONF_STS.CONF_READY);

        yield break;
    }
    //ループ点滅フェードアニメーション
    private IEnumerator _LoopFade()
    {
        // Alternates sprites 1 and 2 between opaque and transparent, 0.05 seconds per half, while
        // _blinkFade stays true. Inside each tween the flag is checked again and StopCurrentFade
        // is called once it goes false, so the loop can end part way through a half.
        NORVIRIX.Fade tmpfade = new NORVIRIX.Fade();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while (_blinkFade)
        {
            yield return StartCoroutine(tmpfade.FloatFade_Stoppable(
            (_t) =>
            {
                if(_blinkFade)
                {
                    G_SprList[1].alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                    G_SprList[2].alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                }
                else
                {
                    tmpfade.StopCurrentFade();
                }

            },
            0.05f));
            // This check sits between the two halves, so the fade-in is skipped once the flag is
            // cleared during the fade-out.
            if (!_blinkFade) break;

            yield return StartCoroutine(tmpfade.FloatFade_Stoppable(
            (_t) =>
            {
                if (_blinkFade)
                {
                    G_SprList[1].alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                    G_SprList[2].alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                }
                else
                {
                    tmpfade.StopCurrentFade();
                }
            },
            0.05f));
        }
        yield break;
    }

    //死亡時の点滅
    private IEnumerator _ChrBlinkFade(int _num)
    {
        // Each of the _num cycles fades sprites 1 and 2 out then in over 0.05 seconds each. With
        // _num = 4 the blinking lasts about 0.4 seconds, plus the first fixed-update wait.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int _ix = 0;
        while (_ix < _num)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    G_SprList[1].alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                    G_SprList[2].alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                },
                0.05f, false));

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    G_SprList[1].alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                    G_SprList[2].alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                },
                0.05f, false));
            ++_ix;
        }
        // After the final fade-in the sprites end fully transparent, which is why callers reset
        // alpha to 1 themselves.
        G_SprList[1].alpha = G_SprList[2].alpha = 0;
        yield break;
    }

	/// <summary>
    /// 撃沈演出(ボスのパターン)
	/// </summary>
	private void _SetBossDeadBrow()
	{
		// Clears the tilt, shows the damage pattern, hides the gauge and stops idle motion before
		// the coroutine starts, so nothing else moves the sprite while it flies off.
		SetOffsetRotZ(0, false);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.DMAGE);
		SeqBattle.SetBallGuageOFF(G_ObjIndex);
		ChgChrIdleOFF();

        G_DmgAnimeTween.enabled = false;    //ダメージアニメーション
        // G_DeadEffectFlg stays true until RestoreBoss or the revive step in _ChrBallSub_PCREBIRTH
        // clears it.
        G_DeadEffectFlg = true;
        CallDeadClearEffect();              //撃沈演出中のセリフ

        StartCoroutine(_BossKoAnimeBrowBound());
	}

	/// <summary>
    /// ボス撃破演出
	/// </summary>
    private IEnumerator _BossKoAnimeBrowBound()
	{
		// Tilts to ±10 over two seconds, then shows the smoke and, over 0.3 seconds, spins to
		// ∓SPREAD_BULLET_ANGLE while the offset moves to (±NKB_OFS_JUMPY, DH_BULLETSTART_HEIGHT).
		// It then runs the same cleanup as the blink path.
		yield return YieldInstructionCache.WaitForFixedUpdate;
        #region パラメータ

        float _G_TurnST = 0;
        float _G_TurnED = 0;
        Vector2 _G_END_OFPOS = Vector2.zero;
        float _G_RotED = 0;

        // 右を向いているとき                    
        float _dir = (float)SeqBattle.GetCharaDir(G_ObjIndex);
        _dir = (float)NikuMath.ModRotVal(_dir);

        // Uses the same facing test as _BossKoAnimeBound, but only the sign of the end tilt, the
        // sign of the x offset and the sign of the spin change with facing.
        if ((_dir >= 0 && _dir <= 90) || (_dir <= 0 && _dir >= -90))
        {
            _G_TurnED = -10;

            _G_END_OFPOS = new Vector2(NKB_OFS_JUMPY, DH_BULLETSTART_HEIGHT);
            _G_RotED = -SPREAD_BULLET_ANGLE;
        }
        else
        {
            _G_TurnED = 10;

            _G_END_OFPOS = new Vector2(-NKB_OFS_JUMPY, DH_BULLETSTART_HEIGHT);
            _G_RotED = SPREAD_BULLET_ANGLE;          
        }
        #endregion

        //上を向く
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //向き
                float _k = NORVIRIX.Fade.Lerp(_G_TurnST, _G_TurnED, _t, NORVIRIX.Easing.Linear);
                SetOffsetRotZ(_k);

            },
            2.0f));

        // 煙のエフェクトを描画
        SetShadowOFF();
        // The shadow is hidden before the smoke is attached to G_TransChara's object and before
        // the character rises.
        ParticleEffect.Instance.SetBossKoSmokeEffect(G_TransChara.gameObject);

        //上向きに移動と回転

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //向き
                float _k = NORVIRIX.Fade.Lerp(_G_TurnED, _G_RotED, _t, NORVIRIX.Easing.Linear);
                // The offset starts this tween at (0, 60), not at the current offset, so the
                // sprite jumps up to that point at its start.
                SetOffsetRotZ(_k);

                //座標
                Vector2 _y = NORVIRIX.Fade.Lerp(new Vector2(0, 60f), _G_END_OFPOS, _t, NORVIRIX.Easing.Linear);
                Vector2 _pos = _y;
                SetOffsetPos(_pos);

            },
            0.3f));

		//ボスを非表示
		SetCharaDispOFF();

		//画面外に移動
		SeqBattle.SetCharaStatus(G_ObjIndex, 4194304ul);

		//不透明にしておく
		G_SprList[1].alpha = 1f;
        G_SprList[2].alpha = 1f;
		SetOffsetRotZ(0);

		//ステータスアイコンを消す
		ClrIcnFlagAll();
		// ClrStatusIconEffect is run here as a coroutine, as in StartBossKoBlinkAnime.
		StartCoroutine(ClrStatusIconEffect());
		// Unlike StartBossKoBlinkAnime, this path also calls ResetStatusEffectALL, and it leaves
		// _blinkFade untouched.
		ResetStatusEffectALL();

        ClrBatStatusEffectAll();

        ClearAllSpecialStatus();

        DropItemManager.SetDropItem(SeqBattle.GetCharaPosi(G_ObjIndex), 0, G_ObjIndex);

		//STSを変更
		SetConf(CONF_STS.CONF_READY);

		yield break;
	}

    //ボスを元に戻す
    public void RestoreBoss()
    {
        // Clearing _blinkFade first stops any running _LoopFade. The alpha, offset and dead-effect
        // flag are then restored before the boss is shown again.
        _blinkFade = false;
		G_SprList[1].alpha = 1;
        G_SprList[2].alpha = 1;
        G_DeadEffectFlg = false;

		SetOffsetPos(Vector2.zero);
		//	ボスを表示
		SetCharaDispON();
    }

	/// <summary>
	/// 通常移動
	/// </summary>
	private void _ChrBallSub_COMMONMOVE()
	{
		float _x, _y;

		// Linear move from G_MoveST to G_MoveED. With G_MoveSPD = 2 it takes 0.5 seconds, and on
		// the call that reaches 1 it snaps to G_MoveED and goes to CONF_READY.
		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		if(G_MoveFRM >= 1.0f)
		{
			_x = G_MoveED.x;
			_y = G_MoveED.y;

			//STSを変更
			SetConf(CONF_STS.CONF_READY);
		}
		else
		{
			_x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			_y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		}

		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_x, _y, G_Transform.localPosition.z));
	}

    /// <summary>
    /// 磔ジャンプ
    /// </summary>
    private void _ChrBallSub_COMMONJUMP()
    {
        // Same linear path as _ChrBallSub_COMMONMOVE, with a vertical arc added through the offset
        // instead of the position.
        Vector2 _v;
        float _x, _y;

        G_MoveFRM += Time.deltaTime * G_MoveSPD;
        if (G_MoveFRM >= 1.0f)
        {
            _x = G_MoveED.x;
            _y = G_MoveED.y;
            _v = new Vector2(0, 0);

            // The status bit 131072 set for the jump, as in _ChrBallSub_COMBORETST, is cleared
            // when the jump lands.
            SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);

            //STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
        else
        {
            // The arc height is G_MoveVAL * sin(180° * G_MoveFRM): 0 at start and end, and full
            // height at the midpoint. For example, G_MoveVAL = 50 at G_MoveFRM = 0.25 gives sin
            // 45° × 50 ≈ 35.4.
            float _ang = 180 * G_MoveFRM;
            float _ofsy = G_MoveVAL * (float)System.Math.Sin(_ang / 180.0 * System.Math.PI);
            _v = new Vector2(0, _ofsy);
            _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
            _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
        }

        SetOffsetPos(_v);
        SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_x, _y, G_Transform.localPosition.z));
    }

    /// <summary>
    /// オフセット移動
    /// </summary>
    private void _ChrBallSub_OFFSETMOVE()
    {
        // Moves only the sprite offset, not the character position, from G_MoveST to G_MoveED, and
        // sets the exact end offset on the last call.
        G_MoveFRM += Time.deltaTime * G_MoveSPD;
        if (G_MoveFRM >= 1.0f)
        {
            SetOffsetPos(G_MoveED);
            
            //STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
        else
        {
            float _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			float _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
            
			SetOffsetPos(new Vector2(_x, _y));
        }
    }

    /// <summary>
    /// 磔ジャンプ＋回転
    /// </summary>
    private void _ChrBallSub_COMMONJUMPTURN()
    {
        // Combines the sine jump arc with a rotation from G_TurnST by G_TurnAng. On landing the
        // rotation is snapped to G_TurnED, so G_TurnST + G_TurnAng should equal G_TurnED or the
        // sprite will jump at the end.
        Vector2 _v;
        float _x, _y;

        G_MoveFRM += Time.deltaTime * G_MoveSPD;
        if (G_MoveFRM >= 1.0f)
        {
            _x = G_MoveED.x;
            _y = G_MoveED.y;
            _v = new Vector2(0, 0);
            SetOffsetRotZ(G_TurnED);

            SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);

            //STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
        else
        {
            float _ang = 180 * G_MoveFRM;
            float _ofsy = G_MoveVAL * (float)System.Math.Sin(_ang / 180.0 * System.Math.PI);
            _v = new Vector2(0, _ofsy);

            _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
            _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
            float _tofs = G_TurnAng * G_MoveFRM;
            SetOffsetRotZ(G_TurnST + _tofs);
        }

        SetOffsetPos(_v);
        SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_x, _y, G_Transform.localPosition.z));
    }

	/// <summary>
	/// ノックバック
	/// </summary>
	private void _ChrBallSub_KNOCKBACK()
	{
		// Only waits for G_KnockbackTimer to reach zero; this method does not count it down.
		if(G_KnockbackTimer <= 0f)
		{
			SetConf(CONF_STS.CONF_READY);
		}
	}

    /// <summary>
    /// 回転	
    /// </summary>
    private void _ChrBallSub_COMMONROT()
    {
        G_MoveFRM += Time.deltaTime * G_MoveSPD;
        if (G_MoveFRM >= 1.0f)
        {
            SetOffsetRotZ(G_TurnED);

            //STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
        else
        {
            // Rotation grows in proportion to progress. For example, G_TurnST = 0, G_TurnAng = 90
            // and G_MoveFRM = 0.5 give 45, and the end value is G_TurnED.
            float _ofs = G_TurnAng * G_MoveFRM;
            SetOffsetRotZ(G_TurnST + _ofs);
        }
    }

    /// <summary>
    /// 撃沈演出(バウンド）
    /// </summary>
    private void _ChrBallSub_DEADBOUND()
	{
		// When status bit 1024 is set, G_MoveFRM is used as a countdown in seconds instead of
		// progress, and the bounces are skipped, going straight to CONF_DEADBLINK.
		if(SeqBattle.ChkCharaStatus(G_ObjIndex, 1024ul))
		{
			//硬直時間対応
			G_MoveFRM -= Time.deltaTime;
			if(G_MoveFRM <= 0f)
			{
				//電気バウンドのとき
                SetConf(CONF_STS.CONF_DEADBLINK);
			}
		}
		else
		{
            Vector2 _v;
            float _x, _y;
	
			G_MoveFRM += Time.deltaTime * G_MoveSPD;
			if(G_MoveFRM >= 1.0f)
			{
				_x = G_MoveED.x;
	            _y = G_MoveED.y;
				_v = new Vector2(0, 0);
				SetOffsetRotZ(G_TurnED);
	
				// Each landing counts down G_DeadBoundCnt. Until it reaches zero the arc height is
				// halved and progress restarts at 0 between the same G_MoveST and G_MoveED. For
				// example, a count of 3 with G_MoveVAL = 40 gives arcs of 40, 20 and 10.
				G_DeadBoundCnt--;
				if(G_DeadBoundCnt <= 0)
				{
					SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
	                SetConf(CONF_STS.CONF_DEAD_EASINGBOUND);
				}
				else
				{
					G_MoveVAL *= 0.5f;
					G_MoveFRM = 0f;
				}
	        }
	        else
	        {
	            float _ang = 180 * G_MoveFRM;
               	float _ofsy = G_MoveVAL * (float)System.Math.Sin(_ang / 180.0 * System.Math.PI);
               	_v = new Vector2(0, _ofsy);
               	
                _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
                _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
                // The rotation here is G_TurnAng scaled by progress, with no G_TurnST base, so
                // every bounce spins again from 0 and snaps to G_TurnED on landing.
                float _tofs = G_TurnAng * G_MoveFRM;
               	SetOffsetRotZ(_tofs);
	        }
	
	        SetOffsetPos(_v);
	        SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_x, _y, G_Transform.localPosition.z));
	    }
	}

	/// <summary>
    /// バウンド
	/// </summary>
    private IEnumerator _ChrBallSub_DEAD_EASINGBOUND()
	{
		// The state is switched to CONF_DEAD_BOUNDWAIT at once, so this coroutine is not started
		// again while its hops are still playing.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SetConf(CONF_STS.CONF_DEAD_BOUNDWAIT);

        //アニメーションさせる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(0, AR_BULLET_ANGLE, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);
            },
            0.03f, false));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(AR_BULLET_ANGLE, 0, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);
            },
            0.03f, false));

        // The four hops take 0.03 + 0.03 + 0.015 + 0.015 = 0.09 seconds. The first pair peaks at
        // AR_BULLET_ANGLE and the second at 10, and then the state moves to CONF_DEADBLINK.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(0, 10f, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);
            },
            0.015f, false));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                //座標
                float _y = NORVIRIX.Fade.Lerp(10f, 0, _t, NORVIRIX.Easing.QuadIn);
                Vector2 _pos = new Vector2(0, _y);
                SetOffsetPos(_pos);
            },
            0.015f, false));

        //STSを変更
        SetConf(CONF_STS.CONF_DEADBLINK);
        yield break;
	}

	/// <summary>
	/// 撃沈点滅
	/// </summary>
	private void _ChrBallSub_DEADBLINK()
	{
		// G_DeadFlashCNT drops by one per call, and bit value 4 of the counter decides visibility,
		// so the body shows for four calls and hides for four. For example, 7 to 4 show and 3 to 1
		// hide.
		G_DeadFlashCNT--;
		if(G_DeadFlashCNT <= 0)
		{
			SetBodyDispON();

			// The body is left visible and the counter is reset to 20 for the flicker in
			// _ChrBallSub_DEADFADE.
			G_DeadFlashCNT = 20;
			SetConf(CONF_STS.CONF_DEADFADE);
		}
		else
		{
			//4フレームおき
			if((G_DeadFlashCNT & 4) != 0)	SetBodyDispON();
			else							SetBodyDispOFF();
		}
	}

	/// <summary>
	/// 撃沈演出（消滅）
	/// </summary>
	private void _ChrBallSub_DEADFADE()
	{
		G_DeadFlashCNT--;

		// Fades over 0.5 seconds, because progress grows at twice Time.deltaTime. It starts from
		// whatever value G_DeadFadeFrame holds on entry.
		G_DeadFadeFrame += Time.deltaTime * 2;
		if(G_DeadFadeFrame >= 1.0f)
		{
			//ボスを非表示
			SetCharaDispOFF();

			//画面外に移動
			SeqBattle.SetCharaStatus(G_ObjIndex, 4194304ul);

			//不透明にしておく
			G_SprList[1].alpha = 1f;
            G_SprList[2].alpha = 1f;
			SetOffsetRotZ(0);

			//ステータスアイコンを消す
			ClrIcnFlagAll();
			StartCoroutine(ClrStatusIconEffect());
            ClrBatStatusEffectAll();
			ResetStatusEffectALL();
            ClearAllSpecialStatus();
			DropItemManager.SetDropItem(SeqBattle.GetCharaPosi(G_ObjIndex), 0, G_ObjIndex);

			//STSを変更
            SetConf(CONF_STS.CONF_READY);
		}
		else
		{
			//消滅カウンタフレーム分
			G_SprList[1].alpha = 1f - G_DeadFadeFrame;
            // Alpha falls from 1 to 0 as the fade advances. G_DeadFlashCNT keeps counting down
            // past zero, and the bit test keeps the flicker going on the negative values.
            G_SprList[2].alpha = 1f - G_DeadFadeFrame;

			//4フレームおき
			if((G_DeadFlashCNT & 4) != 0)	SetBodyDispON();
			else							SetBodyDispOFF();
		}
	}

	/// <summary>
    /// 回復演出
	/// </summary>
    private void _ChrBallSub_PCDEAD()
	{
		// Follows the same arc and linear path as _ChrBallSub_COMMONJUMP and snaps to G_TurnED on
		// the call that finishes.
		Vector2 _v;
        float _x, _y;

		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		if(G_MoveFRM >= 1.0f)
		{
			_x = G_MoveED.x;
	        _y = G_MoveED.y;
			_v = new Vector2(0, 0);
			SetOffsetRotZ(G_TurnED);

			//STSを変更
            SetConf(CONF_STS.CONF_READY);
		}
		else
		{
			float _ang = 180 * G_MoveFRM;
	        float _ofsy = G_MoveVAL * (float)System.Math.Sin(_ang / 180.0 * System.Math.PI);
	        _v = new Vector2(0, _ofsy);
	        _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
	        _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
	
			//よたよた開始（0.5）から終了までに回転する
			if(G_MoveFRM >= 0.5f)
			{
				// Rotation runs only in the second half of the move. G_TurnFrame advances at twice
				// the move speed, so it reaches 1 about when the move ends, and it is clamped at
				// 1. It is not reset here, so the caller must zero it.
				G_TurnFrame += Time.deltaTime * (G_MoveSPD * 2f);
				if(G_TurnFrame >= 1.0f)	G_TurnFrame = 1.0f;
				float _tofs = G_TurnAng * G_TurnFrame;
				SetOffsetRotZ(G_TurnST + _tofs);
			}
		}
	
		SetOffsetPos(_v);
		SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(_x, _y, G_Transform.localPosition.z));
	}

	/// <summary>
    /// 回復演出（復活）
	/// </summary>
    private void _ChrBallSub_PCREBIRTH()
	{	
		// Rotates the body from G_TurnST by G_TurnAng, then restores idle motion and the shadow
		// and clears G_DeadEffectFlg.
		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		if(G_MoveFRM >= 1.0f)
		{
			ChgChrIdleON();
			SetShadowON();
			SetOffsetRotZ(G_TurnED);
			if(G_KKDFireEfc[0] != null) {
				G_KKDFireEfc[0].transform.localEulerAngles = Vector3.zero;
			}
			G_DeadEffectFlg = false;

			//ステータスをもとにもどす
			SetConf(CONF_STS.CONF_READY);
		}
		else
		{
	        float _tofs = G_TurnAng * G_MoveFRM;
	        SetOffsetRotZ(G_TurnST + _tofs);
			if(G_KKDFireEfc[0] != null) {
				// The fire effect turns the opposite way so it stays roughly upright. For example,
				// G_TurnAng = 360 at progress 0.25 puts the body at G_TurnST + 90 and the effect
				// at 270.
				G_KKDFireEfc[0].transform.localEulerAngles = new Vector3(0f, 0f, G_TurnAng - _tofs);
			}
		}
	}

	/// <summary>
    /// ボス変身前
	/// </summary>
	private IEnumerator _ChrBallSub_TRANSITIONJUMPWAIT()
	{
        float _body_scale = 1.0f;
        float _offset = 0f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // Squashes the body's y scale from 1 to 1 - G_MoveVAL and drops the ring offset to
                // -12 over 0.08 seconds. Both are reset before the jump.
                _body_scale = NORVIRIX.Fade.Lerp(1, 1 - G_MoveVAL, _t, NORVIRIX.Easing.Linear);
                _offset = NORVIRIX.Fade.Lerp(0, -12f, _t, NORVIRIX.Easing.Linear);
                G_JumpBody.SetRingOutOffset(_offset);
                SetBodyScale(new Vector2(G_Transform.localScale.x, _body_scale));
            },
            0.08f, false));

        G_JumpBody.SetRingOutOffset(0);
        SetBodyScale(Vector2.one);
		SetShadowOFF();

		//ジャンプ開始
		G_MoveFRM = 0.0f;
		// Sets up a 0.5-second linear move that adds DH_BULLETSTART_HEIGHT to both x and y.
		// CONF_COMMONMOVE then carries it out.
		G_MoveSPD = 2.0f;
		G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveED = new Vector2(G_Transform.localPosition.x + DH_BULLETSTART_HEIGHT, G_Transform.localPosition.y + DH_BULLETSTART_HEIGHT); //画面外の適当な位置に

        SetConf(CONF_STS.CONF_COMMONMOVE);
	}

	/// <summary>
    /// コンボ戻り前
	/// </summary>
	private void _ChrBallSub_COMBORETST()
	{
		// Clears the combo attack and sets up a return jump from the current position to
		// G_StartPOS at speed 3, with a jump height of 150.
		SeqBattle.ClrComboAtack(G_ObjIndex);
        G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_MoveED = G_StartPOS;
		G_MoveSPD = 3f;
		// With speed 3 this starts progress at about 0.0497, so the remaining move takes about (1
		// - 0.0497) / 3 ≈ 0.317 seconds.
		G_MoveFRM = 0.01656659f * G_MoveSPD;	//夏仕様：1フレーム分進める

	    G_JumpBody.SetJump(150, G_MoveSPD, 1);
		
		// Bit 131072 stays set through CONF_COMBORET and is cleared when the wait in
		// _ChrBallSub_COMBORETWT ends.
		SeqBattle.SetCharaStatus(G_ObjIndex, 131072ul);

		SetConf(CONF_STS.CONF_COMBORET);
	}

	/// <summary>
    /// コンボ戻り
	/// </summary>
	private void _ChrBallSub_COMBORET()
	{
    	float _x = 0f;
		float _y = 0f;

		// A linear move to G_StartPOS. On arrival it starts a 0.5-second wait in CONF_COMBORETWT.
		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		if(G_MoveFRM >= 1.0f)
		{
			_x = G_MoveED.x;
	        _y = G_MoveED.y;

			G_MoveWait = 0.5f;
			SetConf(CONF_STS.CONF_COMBORETWT);
	    }
	    else
	    {
	        _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
	        _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
	    }

	    Vector3 _v = new Vector3(_x, _y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _v);
	}

	/// <summary>
    /// コンボ戻り待ち時
	/// </summary>
	private void _ChrBallSub_COMBORETWT()
	{
		// When the wait ends, it hides and drops the aim marker, sets the direction back to -90,
		// and clears status bits 131072 and 8388608 along with the combo use flag.
		G_MoveWait -= Time.deltaTime;
		if(G_MoveWait <= 0f)
		{
	    	if(G_AimTransform != null)
	    	{
	    		G_AimTransform.gameObject.SetActive(false);
	    		G_AimTransform = null;
	    	}
			
			SeqBattle.SetCharaVect(G_ObjIndex, 0, -90); //下向きに戻す
			SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
			SeqBattle.ClrComboUse(G_ObjIndex);

			SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);

            //STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
    }

	/// <summary>
    /// 待機系
	/// </summary>
	private void _ChrBallSub_RETURNJUMP()
	{
        float _x = 0f;
        float _y = 0f;

		// While G_MoveWait is positive, the character stays in place and only counts down. On the
		// call that crosses zero, it starts a height-96 jump and moves z by
		// -DH_MOVE_BULLET2NDDOWN, and the linear move begins on the next call. A wait of zero or
		// less skips the jump setup.
		if(G_MoveWait > 0f)
		{
			G_MoveWait -= Time.deltaTime;
			if(G_MoveWait <= 0f)
			{
	            //ジャンプ高さは小さめに
	            G_JumpBody.SetJump(96, G_MoveSPD, 1);
				SeqBattle.SetCharaPosi(G_ObjIndex, new Vector3(G_Transform.localPosition.x, G_Transform.localPosition.y, G_Transform.localPosition.z - DH_MOVE_BULLET2NDDOWN));
			}

			//この間は何もしないでready
			return;
		}
	
		// Linear move from G_MoveST to G_MoveED, then CONF_READY.
		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		if(G_MoveFRM >= 1.0f)
		{
			_x = G_MoveED.x;
            _y = G_MoveED.y;
	
			//STSを変更
            SetConf(CONF_STS.CONF_READY);
        }
        else
        {
            _x = G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
            _y = G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
        }
		
		Vector3 _v = new Vector3(_x, _y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _v);
	}
	
	/// <summary>
	/// Waits for G_JumpBody to report the jump finished before going ready.
	/// </summary>
	private void _ChrBallSub_WAITJUMP()
	{
		if(G_JumpBody.ChkJumpEnd())
		{
			// The extra effects are shown again only when a skill is running and G_SkillType1 is
			// MongolBomber.
			if(SeqBattle.ChkSkillExec(G_ObjIndex) && SeqBattle.Instance.G_SkillType1 == Niku.Models.Data.SpecialData.Type.MongolBomber)
			{
				SeqBattle.Instance.AnotherEffectsDispOnOff(true, new System.Collections.Generic.List<int>() {G_ObjIndex}, false, false);//モンゴルの時使う
			}
		
			SetConf(CONF_STS.CONF_READY);
		}
	}

	/// <summary>
    /// フェードディスプレイ
	/// </summary>
	private void _ChrBallSub_FADEDISP()
	{
    	// A nonzero G_MoveDIR fades in and a zero value fades out. For example, fading out at
    	// progress 0.4 gives alpha 0.6 on sprites 1 and 2 and 0.3 on sprite 0.
    	float _a = 0f;
	
		G_MoveFRM += Time.deltaTime * G_MoveSPD;
		// The end test uses strict >, so the state changes on the first call after progress passes
		// 1.
		if(G_MoveDIR == 0f)
		{
	        if(G_MoveFRM > 1.0f)
	        {
				_a = 0f;
	        	SetConf(CONF_STS.CONF_READY);
	        }
	        else
	        {
		        _a = 1.0f * (1.0f - G_MoveFRM);
		    }
		}
		else
		{
			if(G_MoveFRM > 1.0f)
			{
				_a = 1.0f;
				
				//敵のアイドル系を有効に戻す
				ChgChrIdleON();
				
				SetConf(CONF_STS.CONF_READY);
			}
			else
			{
				_a = 1.0f * G_MoveFRM;
			}
		}
		
		// Sprite 0 always gets half the alpha of the other two.
		G_SprList[0].alpha = _a / 2;
        G_SprList[1].alpha = _a;
        G_SprList[2].alpha = _a;
	}

	/// <summary>
    /// スキル討伐攻撃
	/// </summary>
	private void _ChrBallSub_SKLRUSH()
	{
		// Post-decrement means the old count is tested. G_EfcCnt = 3 gives three hits 0.1 seconds
		// apart, and then CONF_READY on the next timeout.
		G_MoveWait -= Time.deltaTime;
	    if(G_MoveWait <= 0f)
	    {
	        //ヒットカウントしてモーション起動
	        if(G_EfcCnt-- <= 0) SetConf(CONF_STS.CONF_READY);
	        else
	        {
				SeqBattle.IncHitCount();
				G_MoveWait = 0.1f;	//0.1秒で出す　エフェクト効果音の再生も兼ねているので必要
			}
	    }
	}

	/// <summary>
	/// After the jump ends, G_MoveWait counts down. SetWinJump is called on each call where the
	/// wait is at or below zero.
	/// </summary>
	private void _ChrBallSub_WINJUMP()
	{
		if(G_JumpBody.ChkJumpEnd())
		{
			G_MoveWait -= Time.deltaTime;

			if(G_MoveWait <= 0f)	SetWinJump();
		}
	}
}
