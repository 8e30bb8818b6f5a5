/*
 * Plays a cannon-shot skill as a coroutine. It spawns a shell and two smoke effects under the
 * "LayerTOP" object and moves the shell from the user toward the hit target on each fixed update.
 * It then drops a ring of bomb effects around the target, with the count and radius set by the
 * user's skill rank. Each eligible opponent within that radius takes damage, is knocked back and
 * gets a damage number, and the total damage is passed to the closing announcement. G_SklUseID and
 * G_SklHitID must be set before this runs; at the end the user's pose is restored, the smoke is
 * destroyed and the phase is forced to TURNEND.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using static NIKU_ENUMS;

/// <summary> SeqBattleのスキル演出関連クラスファイルです。</summary>
public partial class SeqBattle : UIBase {

	/// <summary> SP_HELL_CANNONBALLの演出 </summary>
	IEnumerator _SP_HELLCANNONBALL() {
		// 少し待機
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 変形を元に戻すときに使用するエフェクト置き場
		GameObject grpDeformationRelease = GameObject.Find("LayerTOP");
		// Every UIPanel created below gets this same depth, so the shell, smokes and bombs all
		// draw in one layer.
		int ROOTDEPTH = 400; // レイヤーをウィンドウの手前にしたい場合があるので、クォータ管理していた

		// 変形を元に戻すときに使用するエフェクト置き場GameObject管理
		if (grpDeformationRelease == null) {
			// 取れなかったら、ただのログを
			Debug.LogError("しまった。GameObjectは存在ないため、SP_HELL_CANNONBALLのエフェクトやめた");
			// This exit comes before _transformFiringPosition is called, so nothing on this path
			// needs _DeformationRelease.
			yield break;
		}
		// 発射モーションの変形を解除するときに使用するオブジェクト
		GameObject grpFiringPosition = _transformFiringPosition();

		// しょうぐん演出用の弾丸を生成
		GameObject unitShell = Instantiate(SeqBattle.Instance._GetSpOtherEffectPrefabByNameOnly ("Shell"), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		// Each effect gets its own UIPanel at ROOTDEPTH; the same pattern repeats for both smokes
		// and every bomb.
		UIPanel mainPanel1 = unitShell.gameObject.AddComponent<UIPanel>();
		if ( mainPanel1) {
			mainPanel1.depth = ROOTDEPTH;
		}
		unitShell.transform.parent       = grpDeformationRelease.transform;
		unitShell.transform.localScale    = Vector3.one;
		unitShell.transform.localPosition = Vector3.zero;

		// しょうぐん演出用の煙を生成
		GameObject unitSmoke = Instantiate(SeqBattle.Instance._GetSpOtherEffectPrefabByNameOnly ("Shell_Smoke"), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		UIPanel mainPanel2 = unitSmoke.gameObject.AddComponent<UIPanel>();
		if ( mainPanel2) {
			mainPanel2.depth = ROOTDEPTH;
		}
		unitSmoke.transform.parent       = grpDeformationRelease.transform;
		unitSmoke.transform.localScale    = Vector3.one;
		unitSmoke.transform.localPosition = Vector3.zero;

		// しょうぐん演出用に、血糊を削除
		GameObject unitDarkBlood = unitSmoke.transform.FindChild ("base/light/darkblood").gameObject;
		if ( unitDarkBlood) {
			unitDarkBlood.gameObject.SetActive(false);
		}

		// しょうぐん演出用に、もう１個煙を作る。
		GameObject unitSmoke2 = Instantiate(SeqBattle.Instance._GetSpOtherEffectPrefabByNameOnly ("Shot_Smoke"), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		UIPanel mainPanel3 = unitSmoke2.gameObject.AddComponent<UIPanel>();
		if ( mainPanel3) {
			mainPanel3.depth = ROOTDEPTH;
		}
		unitSmoke2.transform.parent       = grpDeformationRelease.transform;
		unitSmoke2.transform.localScale    = Vector3.one;
		unitSmoke2.transform.localPosition = Vector3.zero;

		Vector3 posTouchObj	= G_Ring.ChrList[G_SklHitID].nowpos; // ベクトルを引くときに(という計算をここでするので間違っているが...まいいか)
		Vector3 posMineObj	= G_Ring.ChrList[G_SklUseID].nowpos;
		// Direction from user to target, flattened onto z = 0 and normalized, so speed and offsets
		// below are in units along the screen plane.
		Vector3 vecTouch	= new Vector3(posTouchObj.x-posMineObj.x, posTouchObj.y-posMineObj.y, 0.0f).normalized;
		// 57.29578 converts radians to degrees; subtracting 90 makes 0 mean "straight up". A
		// target directly right of the user, vecTouch (1,0), gives -90; a target directly above,
		// (0,1), gives 0.
		float tmpZ1	= Mathf.Atan2(vecTouch.y, vecTouch.x) * 57.29578f - 90.0f;
		// The user's ball is turned to face opposite the shot direction for the firing pose; it is
		// set back to 0 once the blasts finish.
		G_ChrBall[G_SklUseID].SetOffsetRotZ(tmpZ1 + 180.0f, false);

		// 発射ブレ演出開始
		StartCoroutine(_PhaseSP_HELLCANNONBALL_ShotRecoil(vecTouch));

		// 音鳴らし
		// 既存の弾丸発射SEに+アタック音 = そのため音量抑える
		SoundManagerUI.Instance.PlaySE(SeId.SE_61, (float)1);

		// ダメージ計算用に、一旦初期化
		int i1 = 0;
		int i2 = 0;

		// 弾丸のポジションを設定
		unitShell.transform.localPosition = posMineObj + vecTouch * PB_1ST_JUMP_HEIGHT;
		// The shell starts PB_1ST_JUMP_HEIGHT units along the shot direction from the user and is
		// rotated by tmpZ1 so that it points at the target.
		unitShell.transform.localEulerAngles	 = new Vector3(0, 0, tmpZ1);
		
		// 煙のポジションを設定
		unitSmoke.transform.parent  = unitShell.transform;
		// Once reparented, the smoke's position is local to the shell, so it travels with it,
		// offset along the shell's own down axis.
		unitSmoke.transform.localPosition = Vector3.zero + Vector3.down * SD_HIT_PHOTOSIZE;

		// 煙のポジションを設定
		unitSmoke2.transform.localPosition	= posMineObj + vecTouch * 50.0f;
		unitSmoke2.transform.localEulerAngles = new Vector3(0, 0, tmpZ1);

		// 移動スピード設定
		float speed1 = 1100.0f;
		// speed1 is units per second, scaled by deltaTime. speed2 is compared with a squared
		// distance, so flight ends within about 31.6 units (the square root of 1000) of the
		// target.
		float speed2 = 1000.0f;

		// 目標のポジションに近づくまでループ
		while ((unitShell.transform.localPosition-posTouchObj).sqrMagnitude > speed2) {
			float dist1 = (unitShell.transform.localPosition - posTouchObj).sqrMagnitude;

			// 弾丸をすすめる
			unitShell.transform.localPosition += vecTouch * Time.deltaTime * speed1;

			// 1フレ後の状態を取得しておいて
			float dist2 = (unitShell.transform.localPosition - posTouchObj).sqrMagnitude;

			// 目標から離れ始めたら中止
			if (dist2 > dist1) {
				// Overshoot guard: if one step carries the shell past the target, the distance
				// grows and the loop ends instead of flying on.
				break;
			}

			// 次のフレームに
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 弾丸削除 == Killドコドコ
		if (unitShell) {
			Destroy(unitShell);
			unitShell = null;
		}

		// 振動追加
		G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 150, false);

		// 攻撃XXスキルの大きさによって変える
		float distSPW	= 0.0f;
		int	charSkillRank		= StageDataManager.Instance.GetCharaSkillRank1( G_SklUseID );
		// Ranks 1 to 4 map to 3, 5, 7 or 9 bombs and a radius of 70, 105, 140 or 175. Any other
		// rank leaves limit and distSPW at 0, so no bombs spawn and no opponent can be within
		// range, but the flight, smoke and announcement still run.
		int	charSEX				= charSkillRank - 1;
		int	limit				= 0;

		switch ( charSEX ) {
		case 0:
			limit = 3;
			distSPW = 70.0f;	// 単位はピクセルだと思う
			break;
		case 1:
			limit = 5;
			distSPW = 105.0f;	// 単位はピクセルだと思う
			break;
		case 2:
			limit = 7;
			distSPW = 140.0f;	// 単位はピクセルだと思う
			break;
		case 3:
			limit = 9;
			distSPW = 175.0f;	// 単位はピクセルだと思う
			break;
		}

		// 爆発するエフェクトのポジションを設定
		List<Vector3> hitListPos = new List<Vector3>();
		// The first entry is zero, so the first bomb lands on the target itself.
		hitListPos.Add(Vector3.zero);


		// 進行方向のベクトルの角度（単純に88度→268度なんかの場合正負が逆転してややこしくなるので回避処理）
		if (tmpZ1 < 0) {
			tmpZ1 = tmpZ1 + SD_ROT_RETURNJUMP;
		}
		// Adding back the 90 subtracted earlier gives the atan2 angle of the shot direction, plus
		// whatever the negative-angle adjustment added.
		float tmpdeg	= tmpZ1 + 90.0f;
		
		// Each offset is a unit vector at tmpdeg plus a fixed angle, scaled by half the radius. At
		// rank 1 that is 35 units, with bombs 110 degrees either side of the travel direction.
		// Each case adds limit - 1 entries, so the list holds exactly one position per bomb.
		switch (limit) {
		case 3:
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			break;
		case 5:
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			break;
		case 7:
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-20.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-20.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-160.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-160.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			break;
		case 9:
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-FA_SHOT_OFSY) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-20.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-20.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-160.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-160.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg+70.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg+70.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			hitListPos.Add(new Vector3(Mathf.Cos((tmpdeg-110.0f) * Mathf.Deg2Rad), Mathf.Sin((tmpdeg-110.0f) * Mathf.Deg2Rad), 0.0f) * distSPW*0.5f);
			break;
		}

		// 弾丸の爆発１個目から調査
		int cntHitList	= 0;
		// Pause between consecutive bombs; nine bombs take about 0.135 seconds.
		float deltaWaitTime = 0.015f;

		// 爆発するまでのループ処理
		while (cntHitList < limit) {

			// 次の爆発するエフェクトのポジションを設定
			GameObject unitBullet = Instantiate(SeqBattle.Instance._GetSpOtherEffectPrefabByNameOnly ("Bomb"), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			UIPanel	mainPanel4 = unitBullet.gameObject.AddComponent<UIPanel>();
			if (mainPanel4) {
				mainPanel4.depth = ROOTDEPTH;
			}
			unitBullet.transform.parent	  = grpDeformationRelease.transform;
			unitBullet.transform.localScale	  = Vector3.one;

			// 配列から持ってきて座標に足す
			if (cntHitList > -1 && cntHitList < hitListPos.Count) {
				// With one list entry per bomb this always holds; it only guards the index.
				unitBullet.transform.localPosition = posTouchObj + hitListPos[cntHitList];
			}

			// ほんのちょっとだけ待ってから消す
			if( unitBullet) { UnityEngine.Object.Destroy( unitBullet, 1.0f ); }

			// 1、5、9発目のときは、SE鳴らす
			cntHitList += 1;
			// The counter is incremented first, so the cases count bombs from 1: the sound plays
			// on the 1st, 5th and 9th bomb.
			switch (cntHitList) {
			case 1:
			case 5:
			case 9:
				SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);
				break;
			}

			// 全弾発射までの微妙な時間が入る
			yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, deltaWaitTime);
		}

		// ボム爆発演出前に、あたり判定を作る
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.1f);

		// 振動を止める
		G_BoundEffect.SetBoundValue(0.0);

		// 座標計算とか発生時に必要
		int sumAllDamage = 0;

		// 反応して噴出Xを搭乗する必要があるので、外から用意
		Vector2 HReactionStart2 = Vector2.zero;

		// 弱点を考慮したエフェクトにするために、Trueを入れるフラグイメージ
		bool initWeakBossEffect = false;

		// Opponents hit here are collected so their pose can be reset after the announcement.
		List<int> listSmallHit	= new List<int>();

		// 無敵かどうかチェック
		for (int chki = 0; chki < 20; chki ++) {

			// 自分自身は省く
			if (chki == G_SklUseID) { continue; }

			// 同じチームは省く
			if (ChkTeamAtack(chki)) { continue; }

			// 全て排除終わったらなんかやっていく
			ChrStatus cs = G_Ring.ChrList[chki];

			// 確保しているかチェック
			if ( false == cs.chkUseChara() )		{ continue; }

			// 生きているかチェック
			if ( false == cs.chkAliveChara(false) )	{ continue; }

			// 召喚獣は省く
			if ( cs.chkSummonsChara() ) { continue; }

			// 居ない人は省く
			if ( cs.IsInvisible )		{ continue; }
			
			// Only used, living, non-summoned, visible opponents in slots 0 to 19, other than the
			// user, reach this point.
			Vector3 pos = G_Ring.ChrList[chki].nowpos;

			// 距離を出して、距離判定
			float dist1 = (posTouchObj - pos).magnitude;

			// Range is measured from the target's position, not from the individual bomb offsets,
			// using the full distSPW as the radius.
			if (dist1 < distSPW) {
				// 効果音を鳴らす
				if (initWeakBossEffect == false) {

					// 爆発魔法の仲間
					SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

					// The flag only makes the blast sound play once per cast, on the first
					// opponent in range.
					initWeakBossEffect = true;
				}

				// The weak-point result decides both the damage variant and which hit effect is
				// shown.
				bool weakEffectOK = ChkHitWeak(chki, G_Ring.G_PhaseID, -1, true, false, false);

				i2	= GetSkillDamageWeakCheck(chki, weakEffectOK);

				// 属性がアリレバ属性用のエフェクトを出す
				if (weakEffectOK) {
					_SetSkillEffectWeak(G_Ring.G_PhaseID, chki, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2, pos, HReactionStart2, (float)0.2);
				} else {
					_SetSkillHitEffect(G_Ring.G_PhaseID, chki, pos, (float)0.2, false, weakEffectOK,  G_Ring.ChrList[G_Ring.G_PhaseID], 1.0f, 1.0f, false);
				}

				// 吹っ飛びエフェクト再生
				G_ChrBall[chki].SetKnockBack();

				if (chki == G_SklHitID) {
					// 最後調査対象限定で、ダメージ取り消しが入る設計だったから、-1しないと駄目だった
					i1 = (int)ACTUAL_SP_UpdateDmage(chki, G_SklUseID, i2, -1, HIT_COUNT_TYPE.LAST);
				} else {
					i1 = (int)ACTUAL_SP_UpdateDmage(chki, G_SklUseID, i2, 3, HIT_COUNT_TYPE.LAST);
				}

				// Shows the damage number i1 returned by the update, which is also what is added
				// to sumAllDamage.
				SetHitDmagePos(chki, G_SklUseID, i1, false, false, true);
				SetCharaPat(chki, DISPPAT.DMAGE);

				// アイドルモーション戻す
				G_ChrBall[chki].ChgChrIdleON();

				// 小ダメージリストに入れる
				listSmallHit.Add(chki);

				// サムに足す
				sumAllDamage = sumAllDamage + i1;
			}
		}

		// 部下の音符落とし演出 (クラッカー的なイメージから)
		float FA_OFS_SFX	= 50.0f;
		float FA_OFS_SFY	= 120.0f;
		// The onomatopoeia offset is picked by the quadrant of the adjusted tmpZ1, shifting it 50
		// units sideways and 120 up or down from the target.
		if (tmpZ1 <= 90.0f) {
			_StartSkillOnomatopoeiaPosAssign(posTouchObj.x-FA_OFS_SFX, posTouchObj.y-FA_OFS_SFY, 0.0f, 0.0f, 1.0f, 1.0f);
		} else if (tmpZ1 <= 180.0f) {
			_StartSkillOnomatopoeiaPosAssign(posTouchObj.x-FA_OFS_SFX, posTouchObj.y+FA_OFS_SFY, 0.0f, 0.0f, 1.0f, 1.0f);
		} else if (tmpZ1 <= 270.0f) {
			_StartSkillOnomatopoeiaPosAssign(posTouchObj.x+FA_OFS_SFX, posTouchObj.y+FA_OFS_SFY, 0.0f, 0.0f, 1.0f, 1.0f);
		} else {
			_StartSkillOnomatopoeiaPosAssign(posTouchObj.x+FA_OFS_SFX, posTouchObj.y-FA_OFS_SFY, 0.0f, 0.0f, 1.0f, 1.0f);
		}

		// 0.5秒演出を終わらせてみる
		yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.5f);

		// 変形を元に戻す
		_DeformationRelease(grpFiringPosition);

		// とりゃ大爆発は終了
		SetCharaPat(G_SklUseID, DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].ChgChrIdleON();
		// Clears the 180-degree firing rotation set before the shell flew.
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f, false);

		// アナウンスを途中から出す
		yield return StartCoroutine(spMobAnaStart(sumAllDamage));

		// Damaged opponents keep their damage pose until the announcement coroutine has finished.
		foreach (int v1 in listSmallHit) {
			SetCharaPat(v1, DISPPAT.WAIT);
			G_ChrBall[v1].ChgChrIdleON();
		}

		// 煙を消す
		if (unitSmoke) {
			// The smoke is kept until after the announcement and is removed only if it still
			// exists.
			UnityEngine.Object.Destroy(unitSmoke);
		}

		// 煙を消す
		if (unitSmoke2) {
			UnityEngine.Object.Destroy(unitSmoke2);
		}

		// フェーズ強制終了
		SetPhaseSts(PHASE_STS.TURNEND);
	}
}
