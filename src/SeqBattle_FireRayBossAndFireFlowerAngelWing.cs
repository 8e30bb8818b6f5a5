/*
 * Two battle-screen skill sequences run as coroutines. Both pick targets by scanning the 20
 * character slots in G_Ring.ChrList, play effects and sounds, and apply damage. The first hits
 * every valid target in a circle around the attacker, adds the damage to md_damage_sum, and then
 * hands control to _PhaseSmashStart. The second hits targets inside a 45-degree fan along the
 * skill direction. It hides the attacker, animates the targets through ready, up and down moves,
 * then applies damage and ends the turn. Both rely on G_SklUseID and G_Ring.G_PhaseID being set
 * before they start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// ゲーム画面のスクリプト
/// </summary>
public partial class SeqBattle : UIBase
{
    #region　土台の挙動
    private IEnumerator __FireRayBoss_SuperFire()
    {
        //1VSALLのSP
        ChrBall ball = G_ChrBall[G_SklUseID];
        ChrStatus chr = G_Ring.ChrList[G_SklUseID];

        yield return YieldInstructionCache.WaitForFixedUpdate;

        string effectname = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, chr.isBreakOn);
        UnityEngine.GameObject effect = _GetSpOtherEffectPrefab("FireTrail", effectname);

        // If the skill rank has no entry in _Mokutesuma_HitArea, the range stays 0, so only each
        // target's own sizeH counts toward the hit radius.
        float HIT_RANGE = 0.0f;
        List<int> Hitchr = new List<int>();
        //スキルランクで当たり判定の大きさが変わる
        int skillRank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        if (_Mokutesuma_HitArea.ContainsKey(skillRank)) { HIT_RANGE = _Mokutesuma_HitArea[skillRank]; }
        // A slot is skipped if it is the attacker, if ChkTeamAtack is true for it, or if it is
        // unused, dead, a summon or invisible.
        for (int i = 0; i < 20; ++i)
        {
            if (i == G_SklUseID) { continue; }
            if (SeqBattle.ChkTeamAtack(i)) { continue; }
            //ビームを当てる
            ChrStatus dmchr = G_Ring.ChrList[i];
            if (!dmchr.chkUseChara()) { continue; } //プレイヤーなし
            if (!dmchr.chkAliveChara()) { continue; }
            //分身には当らないように
            if (dmchr.chkSummonsChara()) { continue; }
            if (dmchr.IsInvisible) { continue; }
            //当たり判定の大きさを取ってくる
            float CHR_HIT_RANGE = HIT_RANGE + G_Ring.ChrList[i].sizeH;
            //当たってたら座標を算出
            if (!NikuMath.ChkHitPosition(chr.nowpos.x, chr.nowpos.y, G_Ring.ChrList[i].nowpos.x, G_Ring.ChrList[i].nowpos.y, CHR_HIT_RANGE)) { continue; }

            Hitchr.Add(i);
        }

        // Other effects are hidden for the phase character before SP mode starts.
        AnotherEffectsDispOnOff(false, new List<int> { G_Ring.G_PhaseID }, false, false);
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VSALL,	true);

		_bomb_efec = null;
		// The burst effect is placed above the attacker, raised by its sizeH, and parented to the
		// attacker's ball widget.
		_bomb_efec = ParticleEffect.Instance.SetEffect( chr.nowpos.x, chr.nowpos.y + chr.sizeH, ball.BallWidget, ParticleEffect.EFCNO.CNT );
		_firetail_efec = null;
		_firetail_efec = (GameObject.Instantiate(effect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);

        // The trail is attached under the attacker's bottom layer. Its particle system is then
        // stopped, cleared and deactivated so that nothing shows before it is repositioned.
        ball.SetChrBottomLayer(_firetail_efec);
		_firetail_part = _firetail_efec.GetComponentInChildren<ParticleSystem> ();

		//土台の上にエフェクトを置くために
		_firetail_part.Stop();
		_firetail_part.Clear();
        _firetail_part.gameObject.SetActive(false);

        // Waiting one fixed update separates the deactivate step from the reactivate step. After
        // that, Play followed by Clear restarts the trail from empty.
        yield return YieldInstructionCache.WaitForFixedUpdate;

		if( _firetail_part != null ){
            _firetail_part.gameObject.SetActive(true);
			_firetail_part.Play ();
			_firetail_part.Clear();
		}

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100, 120, false);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_42);
		G_BoundEffect.SetBoundEx( 40.0, 0.2f,  false, 15 );

		// Each target gets a weak-point check, skill damage, and the SP adjustment with
		// HIT_COUNT_TYPE.LAST. The result is shown on the target and added to md_damage_sum.
		foreach( int i in Hitchr ){
			bool	weak =  ChkHitWeak( i, G_Ring.G_PhaseID, -1 , true, false, false );
            int dmg = GetSkillDamageWeakCheck(i, weak);

            dmg = (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect( G_SklUseID, i, G_Ring.ChrList[i].nowpos, 0.25f, false, weak, chr );
            SetHitDmagePos(i, -1, dmg, false, false, true);
			md_damage_sum += dmg;
		}

        //早めのタイミングでストップ
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
		// After one second the hit targets go back to their wait pose. The looped SE then plays on
		// into the smash phase.
		foreach( int i in Hitchr ){
			SetCharaPat( i, NIKU_ENUMS.DISPPAT.WAIT );
		}

		Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_44);
		
        _PhaseSmashStart();
    }
    #endregion

    /// <summary>
    /// The fan is computed by first adding and subtracting 22.5 degrees from the skill direction.
    /// </summary>
    private IEnumerator __FireFlower_AngelWing_Once()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //矢印の長さは大砲と同じ
        float BEAM_HIT_RANGE = ARROW_LX3;
        GameObject OneStrickPrefab = null;
        int dmg = 0;

        OneStrickPrefab = _GetSpOtherEffectPrefabByNameOnly(_sa_AttackPose);

        //攻撃者
        ChrStatus chr = G_Ring.ChrList[G_SklUseID];
        ChrBall ball = G_ChrBall[G_SklUseID];

        Vector2 chrPos = new Vector2(chr.nowpos.x, chr.nowpos.y);

        double dir = chr.getSklDir();
        double dir_ccw = 0;
        double dir_cw = 0;

        // Worked example: dir 170 gives ccw 192.5, which wraps to -167.5, and cw 147.5. Shifting
        // by 360 does not change the cos and sin used below.
        if (dir < 0.0) {
            dir = dir + 360.0;
        }
        dir_ccw = dir + 22.5;
        dir_ccw = dir_ccw % 360.0;
        dir_cw = dir - 22.5;
        dir_cw = dir_cw % 360.0;

        if (dir_ccw > 180.0) {
            dir_ccw = dir_ccw - 360.0;
        }
        if (dir_cw > 180.0) {
            dir_cw = dir_cw - 360.0;
        }

        // LeftMark lies AS_SHOT_RANGE away along the counter-clockwise edge and RightMark along
        // the clockwise edge. Each edge is a ray from the attacker.
        Vector2 LeftMark = new Vector2( ( (float) ( AS_SHOT_RANGE * System.Math.Cos( dir_ccw / 180.0 * System.Math.PI ) ) ) + chrPos.x,
                                        ( (float) ( AS_SHOT_RANGE * System.Math.Sin( dir_ccw / 180.0 * System.Math.PI ) ) ) + chrPos.y
                                        );

        Vector2 RightMark= new Vector2( ( (float) ( AS_SHOT_RANGE * System.Math.Cos( dir_cw / 180.0 * System.Math.PI ) ) ) + chrPos.x,
                                        ( (float) ( AS_SHOT_RANGE * System.Math.Sin( dir_cw / 180.0 * System.Math.PI ) ) ) + chrPos.y
                                        );


		List<int> Hitchr = new List<int>();
		List<Vector3> Hitchr_pos = new List<Vector3>();

		for( int i = 0; i < 20; ++i ){
			if( i == G_SklUseID			) { continue; }
			if( SeqBattle.ChkTeamAtack(i)) { continue; }
			//ビームを当てる
			ChrStatus dmchr = G_Ring.ChrList[i];
            if( !this.isChrAlive(i)) { continue; }
			//分身には当らないように
            if (dmchr.chkSummonsChara()) { continue; }    
            if (dmchr.IsInvisible) { continue; }
			//計算上半径 + フィールドサイズなので足さない
			float CHR_HIT_RANGE = BEAM_HIT_RANGE;
			//当たってたら座標算出
			if (!NikuMath.ChkHitPosition(chr.nowpos.x, chr.nowpos.y, dmchr.nowpos.x, dmchr.nowpos.y, CHR_HIT_RANGE)) { continue; }

			Vector2 nowPos = new Vector2(dmchr.nowpos.x, dmchr.nowpos.y);

			// A target is kept only if ChkSide against the left ray is not positive and against
			// the right ray is not negative. This bounds it between the two rays.
			if( NikuMath.ChkSide( nowPos, chrPos, LeftMark) > 0 ) { continue; }
			if( NikuMath.ChkSide( nowPos, chrPos, RightMark) < 0 ) { continue; }

			Hitchr.Add(i);
			// The position at hit time is stored in the same order as Hitchr, so
			// _AngelWingDownMove can use it later by index.
			Hitchr_pos.Add(dmchr.nowpos);
		}
		// The attacker's body, gauge, back fire and boss fire are hidden for the animation and
		// restored after the damage.
		ball.SetCharaDispOFF();
		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) == true ){
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispOFF();
		}
        ball.BackFireStop();
        ball._DispBossFire(false);

		AnotherEffectsDispOnOff(false, new List<int> { G_SklUseID }, true, true);
		AnotherEffectsDispOnOff(false, Hitchr, true, false);

		GameObject OneStrick = null;
        OneStrick = (GameObject.Instantiate(OneStrickPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);

		AWC_AttackPose newOneStrickController = null;

		if (OneStrick != null) {
			NGUITools.SetLayer(OneStrick, ParticleEffect.Instance.gameObject.layer);
			OneStrick.SetParent( ball.G_BallHeadTrn.parent );
			OneStrick.transform.Identify();
		}

		newOneStrickController = OneStrick.GetComponent<AWC_AttackPose>();
		if( newOneStrickController != null ){
			// The self effect does not start until the attack-pose animation has run to
			// completion.
			yield return StartCoroutine(newOneStrickController.AttackPoseAnimation());
		}

        GameObject effect_self = ParticleEffect.Instance.SetEffect(chr.nowpos.x, chr.nowpos.y, ball.BallWidget, ParticleEffect.EFCNO.CNT);
        // The effect is rotated to the skill direction minus 90 degrees.
        effect_self.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(chr.getSklDir() - 90));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126);

        _StartSkillOnomatopoeia(G_SklUseID, 100, 120, false);

        // Each phase starts one coroutine per target, all at once, and waits only on the last one
        // started. With three hits it waits on routines[2]. With no hits there is no wait at all.
        Coroutine[] routines = new Coroutine[Hitchr.Count];

        var ii = 0;
        foreach (int i in Hitchr)
        {
			routines[ii] = StartCoroutine(_AngelWingReadyMove(i));
			ii = ii + 1;
        }

		if( Hitchr.Count > 0 ){
			yield return routines[ii - 1];
		}

		ii = 0;
        foreach (int i in Hitchr) {
			routines[ii] = StartCoroutine(_AngelWingUpMove(i));
			ii = ii + 1;
		}

		if( Hitchr.Count > 0 ){
			yield return routines[ii - 1];
		}

		// The targets hold at the top for GOUKARIN_FIRE_FEATHER_WAIT_TIME before the bound effect
		// finishes and the self effect is destroyed.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, GOUKARIN_FIRE_FEATHER_WAIT_TIME);

		G_BoundEffect.SetBoundFinish();
		if (effect_self != null) {
			Destroy(effect_self);
			effect_self = null;
		}

		ii = 0;
		foreach( int i in Hitchr ){
			routines[ii] = StartCoroutine(_AngelWingDownMove(i, Hitchr_pos[ii]));
			ii = ii + 1;
		}
		if( Hitchr.Count > 0 ){
			yield return routines[ii - 1];
		}
		// Damage is worked out only after every down move has been started and the last one has
		// finished. It is then passed to spMobAnaStart.
		dmg = _AngelWingUpdateDamage(Hitchr);
        yield return StartCoroutine(spMobAnaStart(dmg));

		ball.SetCharaDispON();
        ball.BackFireReStart();

		if( ChkMyClientEnemy( G_SklUseID ) == true ){
			G_ChrLife[G_SklUseID].SetGuageDispON();
		}
        if (chr.isLBoss)
        {
            ball._DispBossFire(true);
        }

        if (OneStrick != null ) {
			Destroy(OneStrick);
			OneStrick = null;
		}

        // Each hit target has its Z rotation offset reset and idle turned back on before the
        // hidden effects are shown again.
        foreach (int i in Hitchr)
        {
            G_ChrBall[i].SetOffsetRotZ(0.0f, false);
            G_ChrBall[i].ChgChrIdleON();
            SetCharaPat(i, NIKU_ENUMS.DISPPAT.WAIT);
        }

		AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID }, true, true);
		AnotherEffectsDispOnOff(true, Hitchr, true, true);

		if( ChkMyClientEnemy( G_Ring.G_PhaseID ) == true ){
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
		}

        //終わり
        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
