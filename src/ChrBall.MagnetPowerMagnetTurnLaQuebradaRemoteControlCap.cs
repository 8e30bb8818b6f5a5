/*
 * Runs several combo skills for one battle character as coroutines paced by fixed updates. Each
 * public SetCombo_ method sets CONF_GENERALCOMBOWAIT and starts a driver coroutine, which chains
 * phases with yield return StartCoroutine so each phase finishes before the next begins. Each
 * run's state travels in a fresh info object handed to every phase. Positions, angles and scales
 * are driven by Fade.FloatFade and NikuEase interpolation, with hit checks sent to SeqBattle along
 * the way. Each skill's end method clears the combo flags via SeqBattle, sets the WAIT pattern,
 * direction -90 and speed 0, and sets CONF_READY last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;
using System.Linq;
using NORVIRIX;
/**
 * Skill実装用メソッドと付随Method
 * 
 */
public partial class ChrBall : UIPartsBase
{
	#region Skill_LionMane
	/// <summary>
	/// Runs the LionMane swing for 1.2 s of fixed steps. It activates the bullet, starts the
	/// Combo_10001 animation when the swing bullet has one, then triggers a hit check every 0.3 s,
	/// up to three times. The _loop_time countdown is not reduced on the step that fires, so hits
	/// land at roughly 0.3, 0.6 and 0.9 s, all inside the 1.2 s window. The vibration set here is
	/// cleared only at the very end, after the bullet stops.
	/// </summary>
	IEnumerator _LionManeObjHitAnimation(int _BulletId)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetCharaDispBodyOnly();
		BulletManager.Instance.SetBulletActive(_BulletId);
		SetCharaVibe(0.3f);
		Combo_10001 AntenaObjAnim = BulletManager.GetBulletObj(SwingObjBulletIDLionMane).GetComponentInChildren<Combo_10001>();
		if(AntenaObjAnim != null)
		{
			AntenaObjAnim.AnimStart();
		}

		float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;	// アニメ基準がキャラサイズ小、キャラサイズ基準の計算にするため
		float _loop_time = 0.3f;
		float _anim_time = 1.2f;
		int _swingcnt = 3;
		while(_anim_time > 0)
		{
			if(_swingcnt > 0)
			{
				if(_loop_time <= 0)
				{
					int _hitlen = (int)SeqBattle.Instance.GetComboHitSize(ComboData.Type.LionMane, G_AtcComLevel - 1);

					// キャラが大きいほど判定大きくする
					if (tmpsca > 1)
					{
						// Scales the hit size by the character size, then trims it by 10%. For
						// example, a size of 0.84 gives tmpsca 1.5, so a base of 100 becomes 150
						// and then 135. Sizes at or below 0.56 keep the base value.
						var _hitInt = (int)NikuMath.MulIntFloat(_hitlen, tmpsca);
						_hitlen = (int)NikuMath.MulIntFloat(_hitInt, 0.9f);
					}
					
					// The sound plays only when the check reports a hit, but the swing count drops
					// either way, so a miss also uses up one of the three swings.
					if (SeqBattle.Instance._LionManeHitCheck(G_ObjIndex, _hitlen))
					{
						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27);
					}
					_swingcnt--;
					_loop_time = 0.3f;
				}
				else
				{
					_loop_time -= Time.fixedDeltaTime;
				}
			}
			_anim_time -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Only reached after the 1.2 s loop; waits until the Combo_10001 animation reports it has
		// stopped before the bullet is released. When the earlier lookup found none, there is
		// nothing to wait for.
		while(AntenaObjAnim != null && AntenaObjAnim.isPlaying)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		BulletManager.StopBullet(_BulletId);
		ClrCharaVibe();
	}

	/// <summary>
	/// Returns the character to idle once LionMane ends; CONF_READY is set last, after the combo
	/// flags and the CHR_USESTS_SPABLON status are cleared.
	/// </summary>
	void _EndCombo_LionMane()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SetBodyDispON(); //ちょっとここだわよ・・・
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		SetConf(ChrBall.CONF_STS.CONF_READY, false);
	}
	#endregion

	#region Skill_MagnetPower
	/// <summary>
	/// Pre-creates MagnetPowerInfo.BulletNum shared combo bullets so the SerchFreeBullet calls in
	/// _StartCombo_MagnetPower can find free ones. G_AtcComLevel takes the rank read by Initialize,
	/// and CONF_GENERALCOMBOWAIT is set only after the coroutine has been started.
	/// </summary>
	public void SetCombo_MagnetPower()
	{
		G_MoveWait = PolaNailAttackRadius;
		ChgChrIdleOFF();
		var executionInfo = new MagnetPowerInfo();
		executionInfo.Initialize(G_ObjIndex);
		G_AtcComLevel = executionInfo.comboRank;
		for (int i = 0; i < MagnetPowerInfo.BulletNum; ++i)
		{
		    BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		StartCoroutine(_StartCombo_MagnetPower(executionInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	IEnumerator _StartCombo_MagnetPower(MagnetPowerInfo execInfo)
	{
		// The collider stays solid, not a trigger, through effect setup and bullet launch, and is
		// switched back to a trigger on both exit paths below.
		BoxCollider box = execInfo.myBall.GetComponent<BoxCollider>();
		box.isTrigger = false;
		// If the prefab or instance is missing, the init coroutine has already run
		// _EndCombo_MagnetPower, so this routine stops here.
		yield return StartCoroutine(MagnetPowerInitEffect(execInfo));
		if (execInfo.effectObj == null)
		{
			box.isTrigger = true;
			yield break;
		}

        // ターゲットに向けて4本のポストから弾を撃つ
        Vector3 targetPos = SeqBattle.GetCharaPosi(SeqBattle.GetHomingAttackTarget());
        List<Coroutine> coroutineGroup = new List<Coroutine>();
		if (execInfo.effectObj != null)
		{
			execInfo.effectObj.SetActive(true);
		}

		// 弾がホーミング無しでポストと襲う位置を通って移動し続ける
	    for (int i = 0; i < MagnetPowerInfo.BulletNum; ++i)
	    {
	        int         id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, execInfo.myChrId);
	        if (id != -1)
	        {
	            // Bullet i starts at post i modulo the post count, so with four posts and six
	            // bullets the fifth and sixth reuse the first two posts. When no free bullet is
	            // found, that slot is skipped and no move coroutine is added for it.
	            Vector3 startPos = NIKU.PostPosList[i % NIKU.PostPosList.Count];
	            BulletManager.SetBulletPos(id, startPos);
	            BulletManager.Instance.SetBulletActive(id);
	            execInfo.bulletIdList.Add(id);
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_43 );
	            coroutineGroup.Add(StartCoroutine(MagnetPowerBulletMove(execInfo, id, startPos, targetPos)));
	        }

	    }
		box.isTrigger = true;
		// Only once every bullet has stopped is the effect destroyed and state reset.
		yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coroutineGroup);
		_EndCombo_MagnetPower(execInfo);
	}

	/// <summary>
	/// Sweeps one bullet along the straight line from startPos to endPos five times, 0.2 s per
	/// pass, so each pass restarts at startPos and the whole run lasts about 1 s. Every
	/// interpolation step runs the MagnetPower hit check with the shared execInfo, and the bullet
	/// is stopped after the last pass.
	/// </summary>
	public IEnumerator MagnetPowerBulletMove(MagnetPowerInfo execInfo, int bulletId, Vector3 startPos, Vector3 endPos)
	{
		for (int a = 0; a < 5; a++){
			yield return StartCoroutine(Fade.FloatFade(
				(_t) =>
				{
					BulletManager.SetBulletPos(bulletId, Fade.Lerp(startPos, endPos, _t, Easing.Linear));
					SeqBattle.Instance.ComboNowBulletPosHitCheckWithAddStatusForMagnetPower(execInfo, execInfo.myChrId, bulletId, execInfo.hitArea);
				} ,
				0.2f
				));
		}
		BulletManager.StopBullet(bulletId);
	}

	
	/// <summary>
	/// Parents the effect under the character ball, hides it and applies the ball's layer; it
	/// becomes visible only when _StartCombo_MagnetPower activates it. On a missing prefab or a
	/// failed instantiate, this routine ends the combo itself and leaves execInfo.effectObj null,
	/// which the caller uses as its failure signal.
	/// </summary>
	IEnumerator MagnetPowerInitEffect(MagnetPowerInfo execInfo)
	{
		GameObject prefab = _getComboPrefab();
		if (prefab == null)
		{
			_EndCombo_MagnetPower(execInfo);
			yield break;
		}

		GameObject effectObj = null;
		effectObj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (effectObj == null)
		{
			_EndCombo_MagnetPower(execInfo);
			yield break;
			
		}
		if (effectObj != null)
		{
			effectObj.transform.SetParent(execInfo.myBall.transform);
			effectObj.transform.Identify();
			effectObj.gameObject.SetActive(false);
			NGUITools.SetLayer(effectObj, execInfo.myBall.gameObject.layer);
		}
		execInfo.effectObj = effectObj;
	}


	/// <summary>
	/// Destroys the effect only if one was created, so this also serves the early failure paths
	/// where effectObj is still null.
	/// </summary>
	void _EndCombo_MagnetPower(MagnetPowerInfo execInfo)
	{

		if (execInfo.effectObj != null)
		{
			UnityEngine.Object.Destroy(execInfo.effectObj);
		}
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		SetConf(ChrBall.CONF_STS.CONF_READY, false);
	}

	#endregion Skill_MagnetPower

	#region Skill_MagnetTurn

	/// <summary>
	/// Unlike MagnetPower, preparation (info setup and beam effect creation) happens before the
	/// coroutine starts. A failed preparation is detected inside the coroutine through
	/// comboEff.isPreparationOk.
	/// </summary>
	public void SetCombo_MagnetTurn()
	{
		var executionInfo = new MagnetTurnInfo();
		
		_MagnetTurn_Preparation(executionInfo);
		
		G_MoveWait = 0;
		
		StartCoroutine(StartComboMagnetTurn(executionInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	
	
	/// <summary>
	/// Phase order matters. The beam must start before the jump so _MagnetTurn_MaintainMagnetPower
	/// follows the character during it, and _MagnetTurn_StopMagnetPower must run after the jump to
	/// end that loop. With no homing target, the phases are skipped and only the end routine runs.
	/// The failure path waits the same AURA_BASE_TIME before ending.
	/// </summary>
	IEnumerator StartComboMagnetTurn(MagnetTurnInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (execInfo.comboEff.isPreparationOk == false)
		{
			// 磁力エフェクトの生成に失敗してたら強制終了.
			yield return StartCoroutine(ForceEndComboMagnetTurn(execInfo));
			yield break;
		}
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this,AURA_BASE_TIME);
		execInfo.targetId = SeqBattle.GetHomingAttackTarget();
		if (execInfo.targetId != -1)
		{
			yield return StartCoroutine(FinalDropKickCursorAim(execInfo));
			// The post is chosen from the character's position at this moment, after aiming and
			// before any movement.
			execInfo.targetPostPos = _MagnetTurn_GetFarthestPostPos(execInfo.myStatus.nowpos);
			yield return StartCoroutine(_MagnetTurn_StartMagnetPower(execInfo));
			yield return StartCoroutine(_MagnetTurn_JumpToFarthestPost(execInfo));
			_MagnetTurn_StopMagnetPower(execInfo);
			_MagnetTurn_UpdateCursor(execInfo);
			yield return StartCoroutine(FinalDropKickAttack(execInfo));
			yield return StartCoroutine(FinalDropKickReturn(execInfo));
		}
		
		EndComboMagnetTurn(execInfo);
	}
	
	void _MagnetTurn_Preparation(MagnetTurnInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		execInfo.comboEff = new ComboSkillEffect<GameObject>(BulletManager.Instance.gameObject, execInfo.myBall, ChrBall.ComboSkillEffectPrefabType.Common, "MagnetPowerThunder");
	}

	/// <summary>
	/// Moves the character toward the chosen post and stops two sizeH short of it. For example,
	/// from (0,0) to a post at (500,0) with sizeH 50, the stop point is (400,0). Duration is that
	/// distance divided by DH_BULLETSTART_HEIGHT, so longer jumps take longer. Hit checks run on
	/// every step of both phases.
	/// </summary>
	IEnumerator _MagnetTurn_JumpToFarthestPost(MagnetTurnInfo execInfo)
	{
		execInfo.myBall.BottomFireON();
		Vector3 toPostDir = (execInfo.targetPostPos - execInfo.myStatus.nowpos).normalized;
		Vector3 moveTargetPos = execInfo.targetPostPos - (toPostDir * execInfo.myStatus.sizeH * 2.0f);
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		float jumpAngle = toPostDir.GetAngle() + 90.0f;
		execInfo.myBall.SetOffsetRotZ(jumpAngle);
		
		Vector3 startPos = execInfo.myStatus.nowpos;
		float duration = Vector2.Distance(startPos, moveTargetPos) / DH_BULLETSTART_HEIGHT;
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_57 );
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			Vector3 pos = Fade.Lerp(startPos, moveTargetPos, _t, Easing.QuadOut);
			execInfo.myStatus.setNowPos(pos, true);
			SeqBattle.Instance.FinalDropKickHitCheck(execInfo.myChrId);
		}, duration));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_57 );
		
		float kickAngle = (execInfo.targetPostPos - execInfo.targetPos).GetAngle() + 90.0f;
		kickAngle += SPREAD_BULLET_ANGLE;
		Vector3 sdToPost = execInfo.targetPostPos - execInfo.initialPos;
		Vector3 targetToPost = execInfo.targetPostPos - execInfo.targetPos;
		Vector3 pulledDir = (sdToPost + targetToPost).normalized;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_27 );
		// Swings around the post for 0.3 s. The tilt turns from jumpAngle to kickAngle, and the
		// character stays 2 sizeH from the post along that angle. It is also pushed out along
		// pulledDir, the normalized sum of the initial-position-to-post and target-to-post
		// vectors, by a wave that rises to PolaNailAttackRadius and returns to zero.
		yield return StartCoroutine (Fade.FloatFade ((_t) => {
			var angle = NikuEase.Lerp (jumpAngle, kickAngle, _t);
			var offset = NikuEase.LerpWave (0f, PolaNailAttackRadius, _t, NikuEase.EASINGWAVE.QuadOutInWave);
			var offsetPos = Vector2.up.GetRotated (angle) * execInfo.myStatus.sizeH * 2;
			var pos = execInfo.targetPostPos + (pulledDir * offset) + (Vector3)offsetPos;
			execInfo.myBall.SetOffsetRotZ (angle);
			execInfo.myStatus.setNowPos (pos, true);
			SeqBattle.Instance.FinalDropKickHitCheck (execInfo.myChrId);
		}, 0.3f));
	}
	
	/// <summary>
	/// Returns the post farthest from position. A later post replaces the current pick only when it
	/// is strictly farther, so ties keep the earlier post. The Vector3 result is narrowed to
	/// Vector2 on return.
	/// </summary>
	Vector2 _MagnetTurn_GetFarthestPostPos(Vector2 position)
	{
		Vector3 result = NIKU.PostPosList.First();
		float enemyToPostDistMax = 0.0f;
		MagnetTurnInfo.PostPosList.ForEach((aPostPos) =>
		{
			var dist = Vector2.Distance(aPostPos, position);
			if (dist > enemyToPostDistMax)
			{
				result = aPostPos;
				enemyToPostDistMax = dist;
			}
		});
		return result;
	}

	void _MagnetTurn_UpdateCursor(MagnetTurnInfo execInfo)
	{
		if (G_AimTransform != null)
		{
			G_AimTransform.localPosition = execInfo.targetPos;
		}
	}
	
	
	/// <summary>
	/// Places the beam effect at the character, rotates it toward the post and stretches its X
	/// scale from 0 to distance/265 over 0.3 s with ExpoIn; for example, a distance of 530 ends at
	/// scale 2. It then sets keepMaintainMagnetPower and starts the follow loop without waiting for
	/// it.
	/// </summary>
	IEnumerator _MagnetTurn_StartMagnetPower(MagnetTurnInfo execInfo)
	{
		float sdToPostAngle = (float)NikuMath.GetPoint2Ang(execInfo.myStatus.nowpos, execInfo.targetPostPos);
		execInfo.comboEff.localScale = new Vector3(0.0f, 1, 1);
		execInfo.comboEff.localPosition = execInfo.myStatus.nowpos;
		execInfo.comboEff.localRotation = Quaternion.AngleAxis(sdToPostAngle, Vector3.forward);
		execInfo.comboEff.SetActive(true);
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.myBall.ChgChrIdleOFF();
		execInfo.myBall.SetOffsetRotZ(sdToPostAngle + 90);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_43 );

		float targetXScale = (float)NikuMath.GetPoint2Dist(execInfo.myStatus.nowpos, execInfo.targetPostPos) / 265f;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			float xScale = NikuEase.Lerp(0.0f, targetXScale, _t, NikuEase.EASING.ExpoIn);
			execInfo.comboEff.localScale = new Vector3(xScale, 1, 1);
		}, 0.3f));

		execInfo.keepMaintainMagnetPower = true;
		StartCoroutine(_MagnetTurn_MaintainMagnetPower(execInfo));
	}

	void _MagnetTurn_StopMagnetPower(MagnetTurnInfo execInfo)
	{
		execInfo.keepMaintainMagnetPower = false;
		execInfo.comboEff.SetActive(false);
	}

	/// <summary>
	/// Re-applies position, angle and length every fixed step so the beam keeps joining the moving
	/// character to the post. The loop ends only when _MagnetTurn_StopMagnetPower clears the flag.
	/// </summary>
	IEnumerator _MagnetTurn_MaintainMagnetPower(MagnetTurnInfo execInfo)
	{
		while (execInfo.keepMaintainMagnetPower)
		{
			execInfo.comboEff.localPosition = execInfo.myStatus.nowpos;
			float sdToPostAngle = (float)NikuMath.GetPoint2Ang(execInfo.myStatus.nowpos, execInfo.targetPostPos);
			execInfo.comboEff.localRotation = Quaternion.AngleAxis(sdToPostAngle, Vector3.forward);
			float targetXScale = (float)NikuMath.GetPoint2Dist(execInfo.myStatus.nowpos, execInfo.targetPostPos) / 265f;
			execInfo.comboEff.localScale = new Vector3(targetXScale, 1, 1);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	
	IEnumerator ForceEndComboMagnetTurn(MagnetTurnInfo execInfo)
	{
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this,AURA_BASE_TIME);
		EndComboMagnetTurn(execInfo);
	}
	
	/// <summary>
	/// Besides the shared teardown, this resets the Z rotation offset that the jump and beam phases
	/// applied.
	/// </summary>
	void EndComboMagnetTurn(MagnetTurnInfo execInfo)
	{
		execInfo.CleanUp();
		
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		SetOffsetRotZ(0.0f);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		
		SetConf(CONF_STS.CONF_READY, false);
	}
	#endregion

	#region Skill_LaQuebrada
	/// <summary>
	/// Here CONF_GENERALCOMBOWAIT is set before the coroutine starts, and preparation runs inside
	/// the coroutine.
	/// </summary>
	public void SetCombo_LaQuebrada()
	{
		LaQuebradaExecutionData execData = new LaQuebradaExecutionData();
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_LaQuebrada(execData));
	}

	/// <summary>
	/// After the attack, the character jumps back to initialPos, and _LaQuebrada_Finish runs only
	/// once WaitForConfReady completes.
	/// </summary>
	IEnumerator _StartCombo_LaQuebrada(LaQuebradaExecutionData execData)
	{
		_LaQuebrada_Preparation(execData);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
		
		yield return StartCoroutine(_LaQuebrada_Animation(execData));
		execData.myBall.SetCommonJumpTo(execData.initialPos, 200.0f, 4f);
		yield return StartCoroutine(execData.myBall.WaitForConfReady());
		_LaQuebrada_Finish(execData);
	}

	void _LaQuebrada_Preparation(LaQuebradaExecutionData execData)
	{
		execData.Initialize(G_ObjIndex);
		
		execData.myBall.ChgChrIdleOFF();
		execData.AfterImageEffect.RenderQueue = G_BasePanel.startingRenderQueue - 5;
		execData.AfterImageEffect.Initialize(execData.myStatus, 0.04f, 0.2f, DH_SCA_1STDOWN);
		
		G_MoveWait = 0;
		G_AtkComCnt = 0; //_SeqAtkCombo0の処理内で コンボ攻撃終了判定に使用しているフラグ
		G_AtkComFrame = 0f; //滞在時間
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// Runs three arcs in sequence. First comes a run-up hop to FirstJumpPos at 900 units per
	/// second with a 200-high arc; a 450 run-up, for example, lasts 0.5 s. Next is a 0.3 s QuadIn
	/// jump to SecondJumpPos that peaks at PolaNailAttackRadius, and last comes the attack. Pauses
	/// of 0.2 s and 0.4 s separate the arcs, and the afterimage runs for the whole sequence.
	/// </summary>
	IEnumerator _LaQuebrada_Animation(LaQuebradaExecutionData execData)
	{
		execData.AfterImageEffect.Play();
		
		Vector2 startPos         = execData.myStatus.nowpos2;
		Vector2 runDirection     = ((Vector2)execData.FirstJumpPos - startPos).normalized;
		float   runDistance		 = Vector2.Distance(startPos, execData.FirstJumpPos);
		float   runDuration		 = runDistance/900f;
		float	firstJumpHeight	 = 200f;
		// The tilt sign is +1 when the jump point is at or left of the start, and -1 when it lies
		// to the right.
		int		angleMod		 = startPos.x >= execData.FirstJumpPos.x ? 1 : -1;
		
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				Vector2 pos = NikuEase.Lerp((Vector3)startPos, execData.FirstJumpPos, _t);
				execData.myStatus.setNowPos(pos);
				float offset = NikuEase.LerpWave(0, firstJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 2.0f);
				execData.myBall.SetOffsetPos(Vector2.up * offset);
				var angle = NikuEase.Lerp(0.0f, SPREAD_BULLET_ANGLE * angleMod, _t);
				execData.myBall.SetOffsetRotZ(angle);
			}, runDuration));
			
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		
		float secondJumpHeight = PolaNailAttackRadius;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				Vector2 pos = NikuEase.Lerp(execData.FirstJumpPos, execData.SecondJumpPos, _t, NikuEase.EASING.QuadIn);
				execData.myStatus.setNowPos(pos);
				float offset = NikuEase.LerpWave(0, secondJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f);
				execData.myBall.SetOffsetPos(Vector2.up * offset);
			}, 0.3f));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

		yield return StartCoroutine(_LaQuebrada_Attack(execData));
		execData.AfterImageEffect.Stop();
	}
	
	/// <summary>
	/// Takes an idle aim marker, starts it at the character and eases it to TargetPos over 0.5 s,
	/// then has it home on the receiver's transform when one is set. TargetPos and target are
	/// assigned before the first yield. They are therefore already set when _LaQuebrada_Attack,
	/// which starts this routine without waiting, reads them.
	/// </summary>
	IEnumerator _LaQuebrada_Aim(LaQuebradaExecutionData execData)
	{
		Vector3 startPos  	 = G_Transform.localPosition;
		execData.target      = TargetAimManager.GetIdleObj(execData.myChrId);
		execData.target.transform.localPosition = startPos;
		execData.target.ManualActive();
		execData.TargetPos = NIKU.RING_CENTER_POS3;
		if (execData.rcvId >= 0 && execData.rcvStatus != null)
		{
			execData.TargetPos = execData.rcvStatus.nowpos;
		}
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				Vector3 pos = NikuEase.Lerp(startPos, execData.TargetPos, _t, NikuEase.EASING.QuadOut);
				execData.target.transform.localPosition = pos;
			},  0.5f));
		if (execData.rcvId != -1)
		{
			execData.target.Homing(execData.rcvBall.G_Transform);
		}
		
	}
	
	IEnumerator _LaQuebrada_Attack(LaQuebradaExecutionData execData)
	{
		// When ChkAllKill is true for the character's team, no receiver is set, and the jump lands
		// on the ring centre.
		int nearestTarget = SeqBattle.ChkAllKill((int)execData.myStatus.team) ? -1 : SeqBattle.GetHomingAttackTarget();
		if (nearestTarget >= 0)
		{
			execData.SetRcv(nearestTarget);
		}
		StartCoroutine(_LaQuebrada_Aim(execData));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		
		Vector3 endPos = NIKU.RING_CENTER_POS3;
		if (execData.rcvId >= 0 && execData.rcvStatus != null)
		{
			// Aims above the receiver's position by 0.75 sizeH; for example, a sizeH of 80 lifts
			// the landing point by 60.
			endPos = execData.TargetPos + Vector3.up * execData.rcvStatus.sizeH * 0.75f;
		}
		
		float finalJumpHeight = 400f;
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				Vector2 pos = NikuEase.Lerp(execData.SecondJumpPos, endPos, _t, NikuEase.EASING.Linear);
				execData.myStatus.setNowPos(pos);
				float offset = NikuEase.LerpWave(0, finalJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f);
				execData.myBall.SetOffsetPos(Vector2.up * offset);
				var angle = NikuEase.Lerp(0.0f, SPREAD_BULLET_ANGLE * execData.HorizontalModifier, _t, NikuEase.EASING.QuadOut);
				execData.myBall.SetOffsetRotZ(angle);
			}, 0.4f));
		execData.target.Stop();
		// The hit is applied only if the receiver still counts as a target character after the 0.4
		// s jump.
		if (execData.rcvStatus != null && execData.rcvStatus.isTargetChr())
		{
			SeqBattle.Instance._LaQuebrada_ApplyHit(execData.myStatus, execData.rcvStatus);
		}
	}

	void _LaQuebrada_Finish(LaQuebradaExecutionData execData)
	{
		G_AtkComFrame = 0f;
		_LaQuebrada_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	void _LaQuebrada_CleanUp(LaQuebradaExecutionData execData)
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SetOffsetRotZ(0.0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	#endregion Skill_LaQuebrada

	#region Skill_RemoteControlCap
	public void SetCombo_RemoteControlCap()
	{
		var executionInfo = new RemoteControlCapExecutionInfo();
		
		_RemoteControlCap_Preparation(executionInfo);
		
		G_MoveWait = 0;
		
		StartCoroutine(StartComboRemoteControlCap(executionInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	
	/// <summary>
	/// Fails when the cap instance is missing, fewer than three bullet ids were found, or there is
	/// no target; it then waits 1.2 s before the normal teardown. A non-null capObject also means
	/// bodyObject was created, because the cap is instantiated only after the body succeeds.
	/// </summary>
	IEnumerator StartComboRemoteControlCap(RemoteControlCapExecutionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		yield return StartCoroutine(_RemoteControlCap_SearchBullet(execInfo));
		
		if (execInfo.capObject == null || IListExtensions.IsNullOrEmpty(execInfo.bulletIds) || execInfo.bulletIds.Count < 3 || execInfo.targetId == -1)
		{
			yield return StartCoroutine(ForceEndComboRemoteControlCap(execInfo));
			yield break;
		}
		
		yield return StartCoroutine(_RemoteControlCap_PreliminaryAction(execInfo));
		yield return StartCoroutine(_RemoteControlCap_Throw(execInfo));
		
		EndComboRemoteControlCap(execInfo);
	}

	/// <summary>
	/// Runs before the coroutine starts, so the target and path are fixed at cast time.
	/// capMoveLength is the target distance times 2/√3; for example, a distance of 300 gives about
	/// 346.4.
	/// </summary>
	void _RemoteControlCap_Preparation(RemoteControlCapExecutionInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		_RemoteControlCap_PrepareAnimation(execInfo);
		execInfo.targetId = SeqBattle.GetHomingAttackTarget();
		
		if (execInfo.targetId != -1)
		{
			execInfo.targetPos = SeqBattle.GetCharaPosi(execInfo.targetId);
			execInfo.pathStartingAngle = NikuMath.GetPoint2AngF(execInfo.myStatus.nowpos2, execInfo.targetPos);
			execInfo.capMoveAngle = execInfo.pathStartingAngle - AR_BULLET_ANGLE;
			var dist = NikuMath.GetPoint2Dist(execInfo.myStatus.nowpos2, execInfo.targetPos);
			execInfo.capMoveLength = dist * 2.0f / Mathf.Sqrt(3.0f);
		}
	}

	/// <summary>
	/// Makes two instances of the same combo prefab. The body is parented to the head image in
	/// non-bullet mode, and the cap is parented to the bullet manager in bullet mode at the
	/// character's scale. Both start hidden, and any early return leaves capObject null, which the
	/// start routine treats as failure.
	/// </summary>
	void _RemoteControlCap_PrepareAnimation(RemoteControlCapExecutionInfo execInfo)
	{
		GameObject prefab = execInfo.myBall._getComboPrefab();
		if (prefab == null)
		{
			return;
		}
		// 本体を生成.
		execInfo.bodyObject = GameObject.Instantiate(prefab);
		if (execInfo.bodyObject == null)
		{
			return;
		}
		NGUITools.SetLayer(execInfo.bodyObject, execInfo.myBall.gameObject.layer);
		execInfo.bodyObject.transform.parent = G_TransHeadImg;
		execInfo.bodyObject.transform.Identify();
		execInfo.bodyEffect = execInfo.bodyObject.GetComponent<RemoteControlCapEffect>();
		if (execInfo.bodyEffect != null)
		{
			execInfo.bodyEffect.SelectBulletMode(false);
		}
		execInfo.bodyObject.SetActive(false);

		// 頭を生成.
		execInfo.capObject = GameObject.Instantiate(prefab);
		if (execInfo.capObject == null)
		{
			return;
		}
		NGUITools.SetLayer(execInfo.capObject, execInfo.myBall.gameObject.layer);
		execInfo.capObject.transform.parent = BulletManager.Instance.gameObject.transform;
		execInfo.capObject.transform.Identify();
		execInfo.capEffect = execInfo.capObject.GetComponent<RemoteControlCapEffect>();
		if (execInfo.capEffect != null)
		{
			execInfo.capEffect.SelectBulletMode(true, execInfo.myStatus.chrScale);
		}
		execInfo.capObject.SetActive(false);
	}

	IEnumerator _RemoteControlCap_SearchBullet(RemoteControlCapExecutionInfo execInfo)
	{
		// 先にUObject.Instantiate呼ぶと少し重いので、指定したアクションに移る前に生成しておく
	    for (int i = 0; i < 3; ++i)
	    {
	        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
	    }
       	
		
		// 先にインスタンス化した弾が、リスト作成時点でアクティブになっていないなどでidが-1で上書きされてしまい、結果バグるので、
		// 100回はリストを作成しなおすようにしました。
		int PastSearchCount = 0;
		// Tries for at most 100 fixed steps and adds at most one free id per step, stopping once
		// three ids are held.
		while (PastSearchCount < 100 && execInfo.bulletIds.Count < 3)
		{
			int id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
			if (id != -1)
			{
				execInfo.bulletIds.Add(id);
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			++PastSearchCount;
		}
	}

	IEnumerator ForceEndComboRemoteControlCap(RemoteControlCapExecutionInfo execInfo)
	{
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.2f);
		EndComboRemoteControlCap(execInfo);
	}
	
	void EndComboRemoteControlCap(RemoteControlCapExecutionInfo execInfo)
	{
		execInfo.CleanUp();
		
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Turns the character toward the target, then after 0.2 s shows the body effect in place of
	/// the character body and rocks its angle for 0.2 s. modifiedT runs from 0 to 2 with QuadIn.
	/// The offset climbs to AR_BULLET_ANGLE at 1 and falls back to 0 at 2, so 0.5 and 1.5 both give
	/// half the angle.
	/// </summary>
	IEnumerator _RemoteControlCap_PreliminaryAction(RemoteControlCapExecutionInfo execInfo)
	{
		SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.myBall.SetOffsetRotZ(execInfo.pathStartingAngle + 90.0f);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		execInfo.bodyObject.SetActive(true);
		execInfo.myBall.SetBodyDispOFF();
		yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				float modifiedT = Fade.Lerp(0.0f, 2.0f, _t, Easing.QuadIn);
				float offset = 0.0f;
				if (modifiedT > 1)
				{
					offset = AR_BULLET_ANGLE * (2.0f - modifiedT);
				}
				else
				{
					offset = modifiedT * AR_BULLET_ANGLE;
				}
				execInfo.myBall.SetOffsetRotZ(execInfo.pathStartingAngle + 90 + offset);
			}, 0.2f));
	}
	#endregion
}
