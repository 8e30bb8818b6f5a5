/*
 * Runs the roof-tile rain special attack as a chain of coroutines that share one KawaraShigureInfo
 * object. The main phase starts the tile drop, waits until the halfWayDrop flag is set, then
 * starts the attacker's inflation so it overlaps the rest of the drop. It waits for both the
 * finishDrop and finishInflate flags before playing the cut-in, the attack, the damage display and
 * cleanup, and finally sets the phase to TURNEND. The attack stage launches the wind effect and
 * the tile scattering without waiting on them, and both run alongside its two-second shrink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// 瓦時雨
/// </summary>
public partial class SeqBattle : UIBase
{
	/// <summary>
	/// カワラシグレの開始（矢印発動時に呼ばれる）
	/// </summary>
	public void PhaseKawaraShigure()
	{
		StartCoroutine(_PhaseSP_KawaraShigure());
	}

	/// <summary>
	/// カワラシグレの矢印処理
	/// </summary>
	/// <param name="_firstFlag">矢印の有効化/無効化</param>
	public void KawaraShigureSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 45f, 2f);	//左右45度＋最初ダブルビート
	}

	/// <summary>
	/// 瓦時雨の全体的な処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator _PhaseSP_KawaraShigure()
	{
		var execInfo = new KawaraShigureInfo();
		// The second argument is the angle from G_VectST to G_VectED, rotated by 90 degrees, and
		// stored as the attack direction.
		execInfo.Initialize(G_SklUseID, (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST) + 90f);
		// Setup is started without a yield so this coroutine can poll its flags each fixed update
		// and start the inflation partway through the drop.
		StartCoroutine(_KawaraShigure_Setup(execInfo));
		//瓦生成
		while (!execInfo.halfWayDrop) {
			yield return YieldInstructionCache.WaitForFixedUpdate;	//半分以上投下したら終わる
		}
		StartCoroutine(_KawaraShigure_Inflate(execInfo));	//膨らむ
		//膨らみと投下の完了を待つ
		while (!execInfo.finishDrop || !execInfo.finishInflate) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		//カットイン演出
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(_KawaraShigure_Attack(execInfo));	//攻撃
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		yield return StartCoroutine(_KawaraShigure_CleanUp(execInfo));	//終了処理
		yield return YieldInstructionCache.WaitForEndOfFrame;	//後処理の最終フレームが終わるのを待つ。
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// 瓦投下処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator _KawaraShigure_Setup(KawaraShigureInfo execInfo)
	{
		execInfo.atkBall.BackFireOFF();	//けむり関連オフ
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);	//正直、パターンを変えてもあまりポーズが変わらないので微妙。
		execInfo.atkBall.SetOffsetRotZ(0f, false);	//立ち絵のキャラ回転
		execInfo.atkBall.ChgChrIdleOFF();	//アイドリングOFF
		//膨らみを仰向けのトップに表示する場合
		if (execInfo.isFaceUp) {
			// Sorting stays off while the character is enlarged, so the raised priority is not
			// overwritten.
			SortFlag = false;	//トップに表示するためソートを無効に。
			execInfo.atkBall.SetPriority(860);
			execInfo.atkStatus.setStatusFlag(134217728ul);	//大きくなっている間はソートをしない。
		}

		//膨らむ瓦の確保
		for (int i = 0; i < execInfo.skillProjectileCount; i++) {
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		int id = -1;
		float tmpcnt = 0;
		// Waits one fixed update at a time until a free COMBOSHARE bullet can be found, until
		// skillProjectileCount ids are reserved. SerchFreeBullet returning -1 means none is free
		// yet.
		while (execInfo.skillProjectileCount > tmpcnt) {
			if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID)) != -1) {
				execInfo.kawaraIDs.Add(id);
				++tmpcnt;
			} else {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		//Skill_Kawaraのレベルに該当するprefabを探す
		execInfo.kawaraPrefab = GetSkillEffect();
		// If no prefab is found, this sets finishDrop and halfWayDrop and exits, so the main
		// sequence can go on.
		if (execInfo.kawaraPrefab == null) {
			execInfo.halfWayDrop = true;
			execInfo.finishDrop = true;
			yield break;
		}

		//座標計算
		int stackCount = execInfo.kawaraSpawnPoint.Count;
		// Tiles are placed in pairs (k = 0, 1), so there are kawaraIDs.Count / 2 drops. With an
		// odd count, the last id is never positioned. The pair index i cycles through the
		// stackCount spawn points, and i / stackCount counts how many times a stack has been
		// revisited.
		for (int i = 0; i < execInfo.kawaraIDs.Count / 2; ++i) {
			List<int> animatedObjects = new List<int>();
			Dictionary<int, Vector2> spawnPos = new Dictionary<int, Vector2>();
			Dictionary<int, Vector2> dropPos = new Dictionary<int, Vector2>();
			for (int k = 0; k < 2; ++k) {

				int bulletID = execInfo.kawaraIDs[i * 2 + k];
				BulletManager.SetComboGameObject(bulletID, execInfo.kawaraPrefab);
				GameObject kawaraGO = BulletManager.GetBulletObj(bulletID);
				if (kawaraGO != null) {
					kawaraGO.SetActive(true);
					var kawaraObject = kawaraGO.GetComponentInChildren<KawaraObject>();
					if (kawaraObject != null) {

						// 瓦が暗く見えてしまうので、SetDefault系を無効化
						kawaraObject.isDefault = false;

						// Later pairs in a stack get higher depths, offset by the stack's layer
						// priority. Example: stackCount 3, i 4, k 1 gives 2*1+1 = 3 plus
						// perStackCount times kawaraLayerPriority[1].
						kawaraObject.SpriteDepth = (2 * (i / stackCount)) + k + (execInfo.perStackCount * execInfo.kawaraLayerPriority[i % stackCount]);
						if (execInfo.isFaceUp) {
							// Subtracting the projectile count keeps the tiles' render queue below
							// the face-up character's.
							kawaraObject.RenderQueue = 3960 - execInfo.skillProjectileCount;	//キャラの前に表示。
						} else {
							kawaraObject.RenderQueue = 4100;
						}
					}

					BulletManager.SetBulletScale(bulletID, Vector2.one * 0.5f);
					animatedObjects.Add(bulletID);
					// Each tile sits 7 units further in y per layer within its stack. With the
					// same i 4, k 1 that is (2*1+1)*7 = 21 units above the spawn point.
					spawnPos.Add(bulletID, new Vector2(execInfo.kawaraSpawnPoint[i % stackCount].x, execInfo.kawaraSpawnPoint[i % stackCount].y + (2 * (i / stackCount) + k) * 7f));
					dropPos.Add(bulletID, new Vector2(spawnPos[bulletID].x, spawnPos[bulletID].y + 50f));
				}
			}
			//透明から透明に見える中間位置に降りてくる
			float startTime = UnityEngine.Time.fixedTime;
			// Over 0.04 seconds each tile in the pair moves from dropPos, 50 units further in y,
			// to its spawn position. The position is then snapped to the exact target, because the
			// last lerp step can stop short of 1.
			while (UnityEngine.Time.fixedTime - startTime <= 0.04f) {
				float timeNow = UnityEngine.Time.fixedTime;
				animatedObjects.ForEach(bulletID => {
					BulletManager.SetBulletPos(bulletID, Vector2.Lerp(dropPos[bulletID], spawnPos[bulletID], (timeNow - startTime) / 0.04f));
				});
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			animatedObjects.ForEach(bulletID => {
				BulletManager.SetBulletPos(bulletID, spawnPos[bulletID]);
			});
			// Set once half of the pairs have landed. Example: 20 ids give 10 pairs, and the flag
			// turns on after pair index 5, letting the main phase start the inflation.
			if ((i >= execInfo.kawaraIDs.Count / 4) && (!execInfo.halfWayDrop)) {
				execInfo.halfWayDrop = true;
			}
		}
		execInfo.finishDrop = true;
	}

	/// <summary>
	/// 膨らみ処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator _KawaraShigure_Inflate(KawaraShigureInfo execInfo)
	{
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		float startAngle = 0f;
		execInfo.atkBall.SetOffsetRotZ(startAngle, false);	//立ち絵のキャラ回転
		float endAngle = 0f;
		if (execInfo.isFaceLeft) {
			endAngle = startAngle - PB_1ST_JUMP_HEIGHT;
		} else {
			endAngle = startAngle + PB_1ST_JUMP_HEIGHT;
		}
		// The pivot is the point sizeH away from the character's center in the start-angle
		// direction; with startAngle 0 it is directly below. Each frame the center is placed sizeH
		// * scale from this pivot, so the base stays fixed while the body doubles and tilts.
		float pivotX = execInfo.atkStatus.nowpos.x + execInfo.atkStatus.sizeH * Mathf.Sin(startAngle * Mathf.Deg2Rad);
		float pivotY = execInfo.atkStatus.nowpos.y - execInfo.atkStatus.sizeH * Mathf.Cos(startAngle * Mathf.Deg2Rad);
		float startTime = UnityEngine.Time.fixedTime;
		while (UnityEngine.Time.fixedTime - startTime <= 0.5f) {
			float timeNow = UnityEngine.Time.fixedTime;
			float runtime = timeNow - startTime;
			// Scale eases from 1 to 2 over 0.5 seconds. The final values are then set outright so
			// the end state does not depend on the last sampled time.
			float newBodyScale = NORVIRIX.Fade.Lerp(1f, 2f, runtime / 0.5f, NORVIRIX.Easing.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(newBodyScale, newBodyScale));

			float newAngle = NORVIRIX.Fade.Lerp(startAngle, endAngle, runtime / 0.5f, NORVIRIX.Easing.QuadOut);
			execInfo.atkBall.SetOffsetRotZ(newAngle, false);
			execInfo.atkStatus.setNowPos(new Vector3(pivotX - execInfo.atkStatus.sizeH * newBodyScale * Mathf.Sin(newAngle * Mathf.Deg2Rad), pivotY + execInfo.atkStatus.sizeH * newBodyScale * Mathf.Cos(newAngle * Mathf.Deg2Rad)), false);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		execInfo.atkBall.SetBodyOnlyScale(Vector2.one * 2f);
		execInfo.atkBall.SetOffsetRotZ(endAngle, false);
		// One more fixed update lets the final scale and rotation take effect before the main
		// phase sees finishInflate.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		execInfo.finishInflate = true;
	}

	/// <summary>
	/// 攻撃処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator _KawaraShigure_Attack(KawaraShigureInfo execInfo)
	{
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(execInfo.attackAngle, false);	//立ち絵のキャラ回転
		execInfo.atkStatus.setNowPos(execInfo.startPos, false);
		float startTime = UnityEngine.Time.fixedTime;
		StartCoroutine(_KawaraShigure_WindBlow(execInfo));
		StartCoroutine(_KawaraShigure_DisperseBullet(execInfo));
		while (UnityEngine.Time.fixedTime - startTime <= 2f) {
			float timeNow = UnityEngine.Time.fixedTime;
			float runtime = timeNow - startTime;
			// Scale eases from 2^1.5 (about 2.83) back to 1 over two seconds. The vertical offset
			// (scale − 1) * sizeH moves the body with the growth and reaches zero when the scale
			// is 1.
			float newBodyScale = NORVIRIX.Fade.Lerp(Mathf.Pow(2f, 1.5f), 1f, runtime / 2f, NORVIRIX.Easing.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(newBodyScale, newBodyScale));
			execInfo.atkBall.SetBodyOnlyOffset(new Vector2(0f, (newBodyScale - 1f) * execInfo.atkStatus.sizeH));
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	private IEnumerator _KawaraShigure_WindBlow(KawaraShigureInfo execInfo)
	{
		// Places the wind effect r units from the attacker along the attack direction (sin, −cos).
		// Example: sizeH 40 gives r = 180.
		float r = 2f * execInfo.atkStatus.sizeH + 100f;
		Vector3 tmppos = new Vector3(
			execInfo.atkStatus.nowpos.x + r * Mathf.Sin(execInfo.attackAngle * Mathf.Deg2Rad),
			execInfo.atkStatus.nowpos.y - r * Mathf.Cos(execInfo.attackAngle * Mathf.Deg2Rad),
			0f
		);
		GameObject tmpgo = Instantiate(
			_GetSpOtherEffectPrefab("WindBlow", "1"),
			tmppos, Quaternion.LookRotation(Vector3.forward)
		) as GameObject;
		_StartSkillOnomatopoeia(G_SklUseID, 100f, 120f);
		NGUITools.SetLayer(tmpgo, ParticleEffect.Instance.gameObject.layer);
		tmpgo.transform.parent = this.transform;
		tmpgo.transform.localScale = new Vector3(1f, 1f, 1f);
		tmpgo.transform.localPosition = tmppos;

		RenderQueueAdjuster tmpadjuster = tmpgo.GetComponentInChildren<RenderQueueAdjuster>();
		if (tmpadjuster != null) {
			tmpadjuster.targetWidget = execInfo.atkBall.BallWidget;
		}

		// The effect is turned 180 degrees from the attack angle. It is destroyed after 2.3
		// seconds, which is later than the end of the attack's two-second loop.
		tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, execInfo.attackAngle - 180f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_126);
		yield return this.WaitForFixedSeconds(2.3f);
		Destroy(tmpgo);
	}

	private IEnumerator _KawaraShigure_DisperseBullet(KawaraShigureInfo execInfo)
	{
		// Scatters the tiles in reverse order of reservation, with one shot coroutine per tile.
		// Each direction component gets its own random offset of up to 20 degrees. The delay of
		// 0.5 / Count seconds spreads all launches over about half a second. An empty list skips
		// the loop, so it never divides by zero.
		for (int i = execInfo.kawaraIDs.Count - 1; i >= 0; --i) {
			Vector2 moveDir = new Vector2(
				Mathf.Sin((execInfo.attackAngle + (float)NikuMath.GetRandFloat(-20f, 20f)) * Mathf.Deg2Rad),
				- Mathf.Cos((execInfo.attackAngle + (float)NikuMath.GetRandFloat(-20f, 20f)) * Mathf.Deg2Rad)
			);
			StartCoroutine(_KawaraShigure_ShootBullet(
				execInfo.kawaraIDs[i],
				moveDir,
				execInfo
			));
			yield return this.WaitForFixedSeconds(0.5f / execInfo.kawaraIDs.Count);
		}
	}
}
