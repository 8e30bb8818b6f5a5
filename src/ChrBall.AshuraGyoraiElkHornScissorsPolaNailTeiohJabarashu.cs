using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku.Models;
using Niku.Models.Data;
using NORVIRIX;

public partial class ChrBall : UIPartsBase
{
	#region TurbinStorm

	IEnumerator _StartCombo_TurbinStorm(TurbinStormExecutionData execData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち

		ChrStatus chrstatus0 = SeqBattle.GetChrStatus(G_ObjIndex);

		#region Turbine Storm Preperation
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, chrstatus0.isBreakOn);
		G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		ChgChrIdleOFF();

		float _G_MoveWait = NKB_OFS_JUMPY;
		//弾取得
		while (execData.bulletId == -1)
		{
			for (int i = 0; i < 1; i++)
			{
				int _nBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
				if (_nBulletID == -1) continue;
				execData.bulletId = _nBulletID;
				break;
			}

			_G_MoveWait -= 1.0f;
			if (!(_G_MoveWait > 0.0f))
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				_EndCombo_TurbinStorm(execData);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
		#endregion

		execData.bulletPrefab = _getComboPrefab(false);
		BulletBase effect = execData.bulletPrefab.GetComponent<BulletBase>();
		if (effect != null)
		{
			effect.SetLocalScale(new Vector3(TurbinStormExecutionData.BULLET_SCALE_RATE_DICT[G_AtcComLevel], TurbinStormExecutionData.BULLET_SCALE_RATE_DICT[G_AtcComLevel], 1.0f));
		}
		List<Coroutine> coroutineList = new List<Coroutine>();

		BulletManager.SetComboGameObject(execData.bulletId, execData.bulletPrefab);
		Vector2 endPos = execData.initiatorPosition + NikuMath.GetAng2Vect(1200.0, G_AtkComAngle);
		BulletManager.SetAnimeMovePos(execData.bulletId, execData.initiatorPosition, endPos, 9.0, Bullet.DIRTYPE.HEAD);

		Vector3 myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		Vector2 onoPos = myPos.ToVector2() + NikuMath.GetAng2Vect(40.0, G_AtkComAngle);
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, onoPos.x, onoPos.y, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

		coroutineList.Add(StartCoroutine(_WaitTurbinStormEnd(execData)));

		yield return this.WaitForFixedSeconds(0.15f);

		yield return this.WaitForCoroutineGroup(coroutineList);
		_EndCombo_TurbinStorm(execData);
	}

	IEnumerator _WaitTurbinStormEnd(TurbinStormExecutionData execData)
	{
		//弾が消えるのを待つ
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float hitSize = 50.0f * TurbinStormExecutionData.BULLET_SCALE_RATE_DICT[G_AtcComLevel];
		float _G_MoveWait = 300.0f;

		while (true)
		{
			if (BulletManager.ChkAnmEnd(execData.bulletId))
			{
				//アニメ終了したら弾を止める
				BulletManager.StopBullet(execData.bulletId);
				break;
			}

			float bulletAngleZ = (float)(G_AtkComAngle - 90.0);
			SeqBattle.Instance.ComboTurbinStormHitCheck(G_ObjIndex, execData.bulletId, hitSize, bulletAngleZ);

			_G_MoveWait -= 1.0f;
			if (!(_G_MoveWait > 0.0f))
			{
				Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				_EndCombo_TurbinStorm(execData);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	void _EndCombo_TurbinStorm(TurbinStormExecutionData execData)
	{
		G_AtkComFrame = 0.0f;

		if (execData.bulletId != -1)
		{
			BulletManager.StopBullet(execData.bulletId);
		}

		SeqBattle.ClrComboAtack(G_ObjIndex);		//解除
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		ChgChrIdleON();
		SetConf(CONF_STS.CONF_READY, false);
	}
	#endregion TurbinStorm

	#region AshuraGyorai

	void _ChrBallSub_AshuraGyoraiAttack()
	{
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0.0f) return;

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_AshuraGyoraiAtack());
	}

	IEnumerator _AshuraGyoraiAtack()
	{
		// まずは演出を出す
		yield return StartCoroutine(_AshuraGyoraiCreateEffect());
		yield return this.WaitForFixedSeconds(0.1f);

		ChrStatus myStatus = SeqBattle.GetChrStatus(G_ObjIndex);
		Vector3 myPos = myStatus.nowpos;

		// 演出を表示して自キャラを非表示にする
		if (_AshuraGyoraiTmpObj != null)
		{
			_AshuraGyoraiTmpObj.SafeGetComponent<AshuraGyoraiEffect>().SetChrStatus(myStatus);
			_AshuraGyoraiTmpObj.SetActive(true);
			SetCharaDispOFF();
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		// 突き先登録
		int enemyId = G_TargetID;
		Vector3 enPos = new Vector3(0.0f, 85.0f, 0.0f);
		if (enemyId != -1)
		{
			ChrStatus enStatus = SeqBattle.GetChrStatus(enemyId);
			enPos = enStatus.nowpos;
		}
		// エイムを遷移させる
		if (G_AimTransform != null)
		{
			G_AimTransform.localPosition = new Vector3(enPos.x, enPos.y, 0.0f);
		}

		float angle = (enPos - myPos).ToVector2().GetAngle() + 90.0f;
		myStatus.chrBall.SetOffsetRotZ(angle, false);
		yield return StartCoroutine(_AshuraGyoraiAttack(myPos, enPos, myStatus));

		yield return this.WaitForFixedSeconds(0.2f);
		myStatus.chrBall.SetOffsetRotZ(0.0f, false);

		if (_AshuraGyoraiTmpObj != null)
		{
			Destroy(_AshuraGyoraiTmpObj);
			_AshuraGyoraiTmpObj = null;
			SetCharaDispON();
		}

		G_MoveWait = 0.3f;		// 動作待ち

		//発動演出後フラグを解除
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		// もういっかい
		SetConf(CONF_STS.CONF_COMBORETST, false);

		yield break;
	}

	IEnumerator _AshuraGyoraiAttack(Vector3 startPos, Vector3 endPos, ChrStatus myStatus)
	{
		ashuraGyoraiHitIdList.Clear();
		bool inHitStop = false;

		ashuraGyoraiWaitCount = 10;	// 以後は無限ループ防止
		while (ashuraGyoraiWaitCount > 0)
		{
			float movePerFrame = 140000.0f / 60.0f * Time.fixedDeltaTime;
			SeqBattle.Instance._AshuraGyoraiAttackHitCheck(myStatus.chrid);
			float toTargetDist = (endPos.ToVector2() - myStatus.nowpos2).magnitude;

			if (myStatus.isInHitStop == true && inHitStop == false)
			{
				inHitStop = true;
			}

			if (myStatus.isInHitStop == false)
			{
				TryClearHit();
				if (inHitStop == false)
				{
					Vector2 moveVector = (endPos.ToVector2() - myStatus.nowpos2).normalized;
					moveVector *= Mathf.Min(movePerFrame, toTargetDist);
					myStatus.addNowPos(moveVector);
				}
				inHitStop = false;
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			if (toTargetDist < movePerFrame)
			{
				ashuraGyoraiWaitCount--;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	void TryClearHit()
	{
		var hitCheckInfo = HitManager.HitCheckList[G_ObjIndex];
		List<HitInfo> tmpHitInfoList = hitCheckInfo.hitlist.FindAll(delegate(HitInfo aHitInfo) { return aHitInfo.FLAG; });
		tmpHitInfoList.ForEach(delegate(HitInfo aHitInfo)
		{
			ashuraGyoraiHitIdList.Add(aHitInfo.ID);
			if (ashuraGyoraiHitIdList.Count((aId) => (aHitInfo.ID == aId)) < 3)
			{
				HitManager.clrHit(G_ObjIndex, aHitInfo.ID);
				HitManager.clrHit(aHitInfo.ID, G_ObjIndex);
			}
			// ターゲット敵を削除した場合後処理を呼ぶのでそのときだけ止める
			else if (aHitInfo.ID == G_TargetID)
			{
				ashuraGyoraiWaitCount = 0;
			}
		});
	}

	IEnumerator _AshuraGyoraiCreateEffect()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		_AshuraGyoraiTmpObj = null;

		GameObject _ComboObj = _getComboPrefab(true);

		if ((_ComboObj == null) || (_ComboObj.name == "blank"))
		{
			yield break;
		}
		int _G_MoveWait = 0;

		// 作成してもらえるまでリトライ
		while (_G_MoveWait < 100)
		{
			if (_AshuraGyoraiTmpObj == null)
			{
				_AshuraGyoraiTmpObj = GameObject.Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				// 作成されなかったらリトライ
				if (_AshuraGyoraiTmpObj == null)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}

			if (_AshuraGyoraiTmpObj != null)
			{
				_AshuraGyoraiTmpObj.transform.parent = G_TransChrBase;	// 独自に作ってるだけなので、親を変更してやる
				_AshuraGyoraiTmpObj.transform.Identify();
				_AshuraGyoraiTmpObj.SetActive(false);

				// レイヤー処理
				NGUITools.SetLayer(_AshuraGyoraiTmpObj, G_TransChrBase.gameObject.layer);

				yield break;
			}

			_G_MoveWait++;
			if (_G_MoveWait < 100)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		Debug.LogError("prefabみつからないんじゃぁ～～");
		yield break;
	}

	#endregion
	#region ElkHornScissors

	public void SetCombo_ElkHornScissors()
	{
		ElkHornScissorsExecutionData execData = new ElkHornScissorsExecutionData();
		_ElkHornScissors_Preparation(execData);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_ElkHornScissors(execData));
	}

	IEnumerator _StartCombo_ElkHornScissors(ElkHornScissorsExecutionData execData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 当たるはずのターゲットがみつからなかったので終了
		if (execData.targetId == -1)
		{
			yield return this.WaitForFixedSeconds(1.0f);
			_ElkHornScissors_Finish(execData);
			yield break;
		}

		execData.skillObject.SetActive(true);
		execData.skillAnimation.AnimateForward();

		yield return execData.skillAnimation.WaitForAnimation();
		_ElkHornScissors_ApplyDamage(execData);

		yield return this.WaitForFixedSeconds(0.2f);
		execData.skillObject.SetActive(false);
		_ElkHornScissors_Finish(execData);
	}

	void _ElkHornScissors_Preparation(ElkHornScissorsExecutionData execData)
	{
		// レベル取得
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		execData.Rank = G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		G_MoveWait = 0.0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;

		execData.initiatorStatus = SeqBattle.GetChrStatus(G_ObjIndex);
		execData.skillPrefab = _getComboPrefab(false);

		// ターゲット登録
		execData.targetId = SeqBattle.GetShootAttackTarget(execData.initiatorStatus.nowpos2);
		//当たるはずのターゲットがいる
		if (execData.targetId != -1)
		{
			execData.targetStatus = SeqBattle.GetChrStatus(execData.targetId);
			Vector2 targetpos = SeqBattle.GetChrStatus(execData.targetId).nowpos2;
			Vector2 myPos2 = targetpos - execData.initiatorStatus.nowpos2;
			execData.inRangeTargetInfoList = SeqBattle.GetAllEnemyInfoInFanShapedArea(G_ObjIndex, execData.initiatorStatus.nowpos2, myPos2, 180.0f, execData.AttackRange, true, true, false);

			_ElkHornScissors_AnimationPreparation(execData);
		}
	}

	void _ElkHornScissors_AnimationPreparation(ElkHornScissorsExecutionData execData)
	{
		// コンボプレハブの作成、プレハブアニメーションの準備をする
		if (execData.skillPrefab == null)
		{
			return;
		}
		ChrBall chrBall = execData.initiatorStatus.chrBall;
		var obj = GameObject.Instantiate(execData.skillPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (obj == null)
		{
			return;
		}
		execData.skillObject = obj;
		NGUITools.SetLayer(execData.skillObject, chrBall.gameObject.layer);
		execData.skillObject.transform.parent = chrBall.G_TransChrBase;
		execData.skillObject.transform.Identify();
		execData.skillAnimation = obj.GetComponent<AbstractAnimatedObject>();
		execData.skillBase = obj.GetComponent<BulletBase>();
		execData.skillBase.SetLocalScale(Vector3.one * execData.HornScale);

		Vector2 myPos2 = execData.targetStatus.nowpos2 - execData.initiatorStatus.nowpos2;
		execData.skillBase.SetLocalRotation(Vector3.forward * myPos2.GetAngle());

		execData.skillObject.SetActive(false);
	}

	void _ElkHornScissors_ApplyDamage(ElkHornScissorsExecutionData execData)
	{
		execData.inRangeTargetInfoList.ForEach(delegate(SeqBattle.SimpleHitInformation targetInfo)
		{
			SeqBattle.Instance._ElkHornScissors_Hit(G_ObjIndex, targetInfo.RcvId, targetInfo.IsWeakPointHit);
		});
	}

	void _ElkHornScissors_Finish(ElkHornScissorsExecutionData execData)
	{
		G_AtkComFrame = 0;
		_ElkHornScissors_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	void _ElkHornScissors_CleanUp(ElkHornScissorsExecutionData execData)
	{
		_ElkHornScissors_CleanUpSelf();
		execData.CleanExecutionData();
	}

	void _ElkHornScissors_CleanUpSelf()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);		//解除
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}
	#endregion

	#region PolaNail
	//攻撃前に弾を作っておく
	public bool SetCombo_PolaNail(Niku.Models.Data.ComboData.Type _comboType)
	{
		Vector2 myPos = G_Transform.localPosition;
		G_TargetID = SeqBattle.GetShootAttackTarget(myPos);
		if (G_TargetID == -1)
		{
			return false;
		}
		G_MoveWait = AURA_BASE_TIME;
		Vector2 targetPos = SeqBattle.GetCharaPosi(G_TargetID);
		G_AtkComAngle = NikuMath.GetPoint2Ang(myPos, targetPos);

		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		int _iBulletNum = GetPolaNailBulletNum(_comboType);
		for (int i = 0; i < _iBulletNum; i++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
			PolaSlashIdList.Add(-1);
		}
		StartCoroutine(_StartCombo_PolaNail(_iBulletNum, _comboType));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		return true;
	}

	IEnumerator _StartCombo_PolaNail(int _bulletNum, Niku.Models.Data.ComboData.Type _comboType)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		while (G_MoveWait > 0.0f)
		{
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		}

		ChgChrIdleOFF();

		int iBulletCnt = 0;
		int _G_MoveWait = 0;

		ChrStatus myStatus = SeqBattle.GetChrStatus(G_ObjIndex);
		ChrStatus targetStatus = SeqBattle.GetChrStatus(G_TargetID);

		Vector2 myInitialPos = myStatus.nowpos;
		Vector2 targetPos = targetStatus.nowpos;
		G_AtkComAngle = NikuMath.GetPoint2Ang(myInitialPos, targetPos);

		// じゃまをしない距離で近づく
		float targetDist = (myStatus.sizeH + targetStatus.sizeH) * 1.2f;
		float dist = Vector2.Distance(myInitialPos, targetPos);
		float fumikomiDist = Mathf.Clamp(dist - targetDist, 0.0f, 70.0f);

		Vector2 toTarget = (targetPos - myInitialPos).normalized * fumikomiDist;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			Vector2 localPos = NORVIRIX.Fade.Lerp(myInitialPos, myInitialPos + toTarget, _t, NORVIRIX.Easing.QuadOut);
			SeqBattle.GetChrStatus(G_ObjIndex).nowpos = localPos;
		}, 0.2f, false));

		GameObject bulletObj = _getComboPrefab(false);

		//弾取得
		while (true)
		{
			for (int i = 0; i < _bulletNum; i++)
			{
				//弾をとってたら終了
				if (PolaSlashIdList[i] != -1) continue;
				int _nBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
				if (_nBulletID == -1) continue;
				PolaSlashIdList[i] = _nBulletID;
				iBulletCnt++;
			}

			if (iBulletCnt >= _bulletNum) break;

			_G_MoveWait++;
			if (_G_MoveWait >= 100)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				_EndCombo_PolaNail();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		}

		//斬る
		yield return StartCoroutine(PolaNailSlashHitCheck(bulletObj));

		// 元の位置に戻る
		Vector2 myPos = myStatus.nowpos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			Vector2 localPos = NORVIRIX.Fade.Lerp(myPos, myInitialPos, _t, NORVIRIX.Easing.QuadOut);
			SeqBattle.GetChrStatus(G_ObjIndex).nowpos = localPos;
		}, 0.2f, false));

		_EndCombo_PolaNail();
	}

	void _EndCombo_PolaNail()
	{
		//共通処理
		G_AtkComFrame = 0.0f;

		//指定弾停止
		foreach (int iID in PolaSlashIdList)
		{
			if (iID == -1) continue;
			BulletManager.StopBullet(iID);
		}
		PolaSlashIdList.Clear();

		SeqBattle.ClrComboAtack(G_ObjIndex);		//解除
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		ChgChrIdleON();
		SetConf(CONF_STS.CONF_READY, false);
	}

	int GetPolaNailBulletNum(Niku.Models.Data.ComboData.Type _comboType)
	{
		Dictionary<int, int> countDic = PolaNailCountList;
		if (countDic.ContainsKey(G_AtcComLevel))
		{
			return countDic[G_AtcComLevel];
		}
		return 0;
	}

	IEnumerator PolaNailSlashWaitEnd(int _bulletId, int _targetId)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち

		int _G_MoveWait = 0;
		while (_G_MoveWait < 100)
		{
			//弾が消えるのを待つ
			//アニメ終了したら弾を止める
			if (BulletManager.ChkAnmEnd(_bulletId) == true)
			{
				BulletManager.StopBullet(_bulletId);
				yield break;
			}

			if (SeqBattle.Instance.PolaNailBulletHitCheck(G_ObjIndex, _bulletId, _targetId, 60.0f))
			{
				yield break;
			}

			_G_MoveWait++;

			yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち
		}
	}

	IEnumerator PolaNailSlashHitCheck(GameObject _bulletObj)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;     // Waitレジスタ解除待ち

		ChrStatus myStatus = SeqBattle.GetChrStatus(G_ObjIndex);
		List<ChrStatus> targetList = PolaNailGetTargetList();
		int targetCount = targetList.Count;
		//とりあえずの間見立てると範囲内
		//カウント数が弾数以下でリストにターゲットがあるかぎりループ
		for (int i = 0; i < PolaSlashIdList.Count; i++)
		{
			// bulletIDが足りない
			if (PolaSlashIdList[i] == -1)
			{
#if UNITY_EDITOR
				Debug.LogWarning("足りない");
#endif
				continue;
			}

			// こっから先、ターゲットを探しているループ

			if (targetList.Count <= 0)
			{
				yield break;
			}
			ChrStatus target = targetList[0];
			targetList.RemoveAt(0);         // 取得したら消しておく
			float angle = (target.nowpos2 - myStatus.nowpos2).GetAngle();
			_bulletObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, angle);

			//攻撃対象キャラステータス取得してとびだす仕込み
			Vector2 targetPos = target.nowpos2;

			// 弾に対象いれとく
			BulletManager.Instance.SetBulletActive(PolaSlashIdList[i]);

			// 弾を移動させる
			StartCoroutine(_StartBullet_PolaNail(PolaSlashIdList[i], G_ObjIndex, target.chrid, _bulletObj));
			// だめそーの演出
			StartCoroutine(_StartBullet_PolaNailDameso(target, angle));
			// それっぽいSE
			SoundManagerUI.Instance.PlaySE(SeId.SE_396, 1.0f);

			// 対象がいない弾の
			if (targetList.Count <= 0)
			{
				yield break;
			}
			yield return this.WaitForFixedSeconds(PolaNailSlashFireWait);
		}
	}

	// 弾を自分の位置から標的まで飛ばし、当たるかアニメが終わるまで待つ
	IEnumerator _StartBullet_PolaNail(int _bulletId, int _myId, int _targetId, GameObject _bulletObj)
	{
		Vector2 stPos = SeqBattle.GetChrStatus(_myId).nowpos2;
		Vector2 edPos = SeqBattle.GetChrStatus(_targetId).nowpos2;
		BulletManager.SetComboGameObject(_bulletId, _bulletObj);
		BulletManager.SetBulletPos(_bulletId, stPos);
		BulletManager.SetAnimeMovePos(_bulletId, stPos, edPos, 9.0, Bullet.DIRTYPE.HEAD);
		yield return StartCoroutine(PolaNailSlashWaitEnd(_bulletId, _targetId));
	}

	// だめそーの演出: 標的の手前 (爪の飛んでくる側) におのまとぺを出す
	IEnumerator _StartBullet_PolaNailDameso(ChrStatus _target, float _angle)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 onoPos = _target.nowpos2 - NikuMath.GetAng2Vect(40.0, _angle);
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, onoPos.x, onoPos.y, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
	}

	List<ChrStatus> PolaNailGetTargetList()
	{
		List<ChrStatus> targetList = new List<ChrStatus>();

		ChrStatus myStatus = SeqBattle.GetChrStatus(G_ObjIndex);

		for (int i = 0; i < 20; i++)
		{
			ChrStatus status = RingStatus.Instance.ChrList[i];
			if (!status.isTargetChr()) continue;
			if (!(Vector2.Distance(status.nowpos2, myStatus.nowpos2) <= 160.0f + status.sizeH)) continue;
			targetList.Add(status);
		}
		return targetList;
	}
	#endregion

	#region TsutenkakuTaiwen
	public void SetCombo_TeiohJabarashu()
	{
		int comboLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		G_AtcComLevel = Mathf.Clamp(comboLevel, 1, 4);
		G_MoveWait = 0;

		StartCoroutine(StartComboTeiohJabarashu());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	IEnumerator StartComboTeiohJabarashu()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		GameObject bulletObj = null;
		yield return StartCoroutine(CreateTeiohJabarashuPrefab(_getComboPrefab(false), delegate(GameObject _obj)
		{
			bulletObj = _obj;
		}));
		if (bulletObj == null)
		{
			EndComboTeiohJabarashu();
			yield break;
		}

		double bulletRange = 150.0 * G_AtcComLevel;

		Vector2 myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		int targetId = SeqBattle.GetTsutenkakuTarget(_T_BULLET_WIDTH_BASE, myPos);
		int bulltId = -1;
		yield return StartCoroutine(_SetTsutenkakuBullet(delegate(int _id) { bulltId = _id; }));
		//弾確保失敗
		if (bulltId == -1)
		{
			EndComboTeiohJabarashu();
			yield break;
		}

		float zang = BulletAngleTeiohJabarashu(myPos, targetId);

		_tsutenkaku_Onomatope();

		yield return StartCoroutine(ShootMoveTeiohJabarashu(bulltId, myPos, zang, bulletObj, bulletRange, _T_BULLET_WIDTH_BASE));

		yield return YieldInstructionCache.WaitForFixedUpdate;
		EndComboTeiohJabarashu();
	}

	IEnumerator CreateTeiohJabarashuPrefab(GameObject _ComboObj, System.Action<GameObject> _callback)
	{
		if (_ComboObj == null)
		{
			_callback(null);
			yield break;
		}

		int bulltId = -1;
		yield return StartCoroutine(_SetTsutenkakuBullet(delegate(int _id) { bulltId = _id; }));

		int wait = 100;
		while (!BulletManager.SetComboGameObject(bulltId, _ComboObj))
		{
			if (wait-- <= 0) break;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Vector3 myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		BulletManager.SetBulletPos(bulltId, myPos);
		GameObject tmpObj = BulletManager.GetBulletObj(bulltId);
		_callback(tmpObj);

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	float BulletAngleTeiohJabarashu(Vector2 _myPos, int _targetId)
	{
		if (_targetId != -1)
		{
			return (float)NikuMath.GetPoint2Ang(_myPos, SeqBattle.GetChrStatus(_targetId).nowpos2);
		}
		return (float)NikuMath.GetPoint2Ang(_myPos, new Vector2(0.0f, 85.0f));
	}

	IEnumerator ShootMoveTeiohJabarashu(int _bulletId, Vector2 _bulletPos, float _zang, GameObject _comboObj, double _bulletRange, double _bulletHitLen)
	{
		// ショットとかしないので、弾を動かすだけで大丈夫
		BulletManager.SetBulletPos(_bulletId, _bulletPos);
		BulletManager.SetBulletRot(_bulletId, _zang, Bullet.DIRTYPE.NONE, 0.0f);

		Vector2 endPos = _bulletPos + NikuMath.GetAng2Vect(_bulletRange, _zang);

		Vector3 startScale = new Vector3(1.0f, 0.0f, 1.0f);
		Vector3 endScale = Vector3.zero;

		if (TeiohJabarashuParameter.TeiohJabarashuBulletScale.ContainsKey(G_AtcComLevel))
		{
			endScale = TeiohJabarashuParameter.TeiohJabarashuBulletScale[G_AtcComLevel];
		}

		// 演出用と当たり用処理を移動させる
		BulletManager.Instance.SetBulletActive(_bulletId);

		double prefabZang = _zang;
		if ((prefabZang += 270.0) >= 360.0)
		{
			prefabZang %= 360.0;
		}
		_comboObj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)prefabZang);
		_comboObj.SetActive(true);

		bool firstHit = false;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_comboObj.transform.localScale = NORVIRIX.Fade.Lerp(startScale, endScale, _t, NORVIRIX.Easing.QuadOut);
			BulletManager.SetBulletPos(_bulletId, NORVIRIX.Fade.Lerp(_bulletPos, endPos, _t, NORVIRIX.Easing.Linear));
			firstHit = SeqBattle.Instance.ComboPiercingHit(G_ObjIndex, _bulletId, _bulletHitLen, _bulletPos, firstHit);
		}, 0.15f, false));

		BulletManager.StopBullet(_bulletId);
		yield return this.WaitForFixedSeconds(0.5f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			_comboObj.transform.localScale = NORVIRIX.Fade.Lerp(endScale, startScale, _t, NORVIRIX.Easing.QuadOut);
		}, 0.05f, false));

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
	#endregion TsutenkakuTaiwen
}
