/*
 * Runs two skill performances inside the battle sequence. For the blood-oath formation, the
 * preparation step gathers the user and up to four teammates, creates the letter, chair and flash
 * effects, and stores damage for each enemy whose circle touches the letter's polygon. Coroutines
 * then move executors into place, show the letter and grant a buff, slam it to apply the stored
 * damage, fade it and send everyone back, and cleanup restores effects. Every step shares one
 * BloodOathArmyFormationInfo that preparation fills. Absolute zero starts one coroutine that runs
 * setup, a jump-and-spin attack, the team follow-up and an exit, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;
using static NIKU_ENUMS;
using NORVIRIX;

public partial class SeqBattle : UIBase {

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション処理</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private void _BloodOathArmyFormation_Preparation(BloodOathArmyFormationInfo execInfo) {

		//スピリッツで上書き
		execInfo.Initialize(G_SklUseID); {
			
			//自分チーム
			List<ChrStatus> otherExecutor = new List<ChrStatus>();
			// Walks ChrList in order and keeps teammates other than the user, capped at four, so
			// executorList below holds at most five entries with the user at index 0.
			G_Ring.ChrList.ForEach((_cs) => {

				//スキル使用者、自分チームじゃない奴は除外する
				if(!_cs.isTeamChr() || _cs.chrid == execInfo.atkId) {
					// Returning from the lambda skips only this character; ForEach moves on to the
					// next.
					return;
				}

				//演出実行者に追加
				if(otherExecutor.Count < 4) {
					otherExecutor.Add(_cs);
				}

			});

			//サイズ順に演出実行者を並び変える
			otherExecutor.OrderBy(_cs => _cs.sizeH);

			//最終的な演出実行者リストを作成
			execInfo.executorList.Add(execInfo.atkStatus);
			execInfo.executorList.AddRange(otherExecutor);

			//演習実行者数より配置を決める
			execInfo.PickFormation(); {

				//参加者情報を取得
				execInfo.teamList  = G_Ring.ChrList.FindAll(_cs => _cs.isTeamChr());
				// teamList holds every character for which isTeamChr holds, not just the capped
				// executors; buffs, heals and effect toggles later use this whole list.
				execInfo.enemyList = G_Ring.ChrList.FindAll(_cs => _cs.isTargetChr());
				
				//参加者初期座標を取得
				execInfo.teamList.ForEach(_cs => {
					// startingPos is keyed by chrid, and Add throws on a duplicate id; FadeLetter
					// looks up each executor's id here to jump it back.
					execInfo.startingPos.Add(_cs.chrid, _cs.nowpos2);
				});

				//スキルエフェクトの実体化
				execInfo.skillEff = new SpSkillEffect<BloodOathArmyFormation>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
				// The formation is set on the letter before GetPolygonPoints is read below, so the
				// hit test takes the points after the letter is set.
				execInfo.skillEff.script.SetLetter(execInfo.formation);

				//チェアーエフェクトの実体化（不足分）
				if(execInfo.IsChairNeeded) {
					// Chairs fill the slots executors leave empty: with two executors, end = 5 - 2
					// = 3 chairs are created, and with five none are.
					for(int i = 0, end = 5 - execInfo.executorList.Count; i < end; ++i) {
						execInfo.chairEffs.Add(new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "Chair"));
					}
				}

				//スキルエフェクトの実体化
				execInfo.pikaEff = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.BattleObject, battleObjId: ModelManager.BATTLEOBJID.SUMMONS_ENEMY_EFFECT);

				//ダメージエフェクト確定
				List<Vector3> letterPoly = execInfo.skillEff.script.GetPolygonPoints();
				// Damage is decided here, before any animation: each enemy whose circle of radius
				// sizeH around nowpos2 touches the letter gets an entry, and LetterDamage only
				// applies these stored values.
				execInfo.enemyList.ForEach(_cs => {
					if(IsHitToPolygon(_cs.nowpos2, _cs.sizeH, letterPoly)) {
						// Any fractional part of the skill damage is dropped by the int cast.
						int dmg = (int)GetSkillDmage(_cs.chrid);
						execInfo.hitDamageDict.Add(_cs, dmg);
					}
				});

				//スキル演出中は表現が変な方に表示されるのを防ぐ
				StartSP(SP_STARTMODE.MODEALL, false);

				//ポーズ方向修正
				execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
				execInfo.atkBall.SetOffsetRotZ(0f, false);

				// Effects on all team characters and enemies are switched off with execInfo.param;
				// CleanUp turns them back on, but for enemies only when they are still alive.
				execInfo.teamList.ForEach(_cs => {
					_cs.ToggleAllEffects(false, execInfo.param);
				});
				execInfo.enemyList.ForEach(_cs => {
					_cs.ToggleAllEffects(false, execInfo.param);
				});
			}
		}
	}

	//- 追記 - 中心点_chkPos、半径_chkRadiusの円がポリゴンと接触するか判定する
	private bool IsHitToPolygon(Vector2 _chkPos, float _chkRadius, List<Vector3> _polygonPoints, bool _isLastEqualToFirst = false)
	{
		//ポリゴン内部に中心がかかっていれば
		if(NikuMath.ChkPointInPolygon(_polygonPoints.Select(_v => (Vector2)_v).ToList(), _chkPos)) {
			// A circle whose center lies inside the polygon counts as a hit even if it touches no
			// edge, such as a small enemy deep inside a large letter.
			return true;
		}

		//頂点の数
		int vertexCount = _polygonPoints.Count + (_isLastEqualToFirst ? -1 : 0);

		//最終ポイント
		Vector3 lastPoint = _isLastEqualToFirst ? _polygonPoints[vertexCount] : _polygonPoints[0];

		//ポリゴンと円の交差判定
		for(int i = 0; i < vertexCount; ++i) {

			//線分座標
			Vector3 p1 = _polygonPoints[i];
			// Edges join each point to the next, and the final edge closes onto lastPoint. With 4
			// points and _isLastEqualToFirst false, vertexCount is 4 and the edges are 0-1, 1-2,
			// 2-3, 3-0. With 5 points and true, vertexCount is 4 and the edges end at 3-4, the
			// duplicate of point 0. The list needs at least one point because lastPoint reads an
			// index.
			Vector3 p2 = (i == vertexCount - 1) ? lastPoint : _polygonPoints[i + 1];

			//線分との交差判定
			if(NikuMath.ChkLineCircleIntersect(p1, p2, _chkPos, _chkRadius)) {
				// Returns on the first edge the circle crosses; later edges are not tested.
				return true;
			}
		}

		//交差しない
		return false;
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（重なり順を一時的に変更）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション処理（重なり順の一時的変更処理）</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_ChangePriority(BloodOathArmyFormationInfo execInfo) {

		//描画順を強制
		SortFlag = false;
		// After SortFlag is cleared and the frame ends, each executor gets priority 852 plus 5 for
		// each place from the end. With three executors, index 0 (the user) gets 862, index 1 gets
		// 857 and index 2 gets 852. ResetPriority sets SortFlag back to true.
		yield return YieldInstructionCache.WaitForEndOfFrame;

		{
			//メインキャラの描画優先度を取得
			int mainPriority = execInfo.atkBall.GetPriority();

			//設定数分処理
			for(int i = 0, end = execInfo.executorList.Count; i < end; ++i) {

				//調整値
				int adjuster = (execInfo.executorList.Count - 1 - i) * 5;

				//描画優先度を変更
				execInfo.executorList[i].chrBall.SetPriority(852 + adjuster);
			}

			//描画優先度の変更を反映させる
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（重なり順を戻す）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション処理（重なり順の戻し処理）</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_ResetPriority(BloodOathArmyFormationInfo execInfo) {

		//描画順を戻す
		SortFlag = true;
		// Waiting for the frame end puts a frame boundary between restoring SortFlag and the
		// return jumps that FadeLetter starts next.
		yield return YieldInstructionCache.WaitForEndOfFrame;
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（定位置に移動）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション定位置に移動開始</summary>
	/// <param name="execInfo">プレイヤーブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_GetInPosition(BloodOathArmyFormationInfo execInfo) {
		// Priorities are changed before any movement. While chairs remain, each of the five slots
		// runs SingleMove to completion; once they run out, the remaining slots start SingleMove
		// in parallel.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//チェアーの移動数
		int chairToPlace = execInfo.chairEffs.Count;

		//配置位置を取得
		List<Vector2> formationPos = execInfo.GetFormationPosition();

		//演出チャー移動済み数
		int moveChrIndex = 0;

		//コルーチン情報リスト
		List<Coroutine> coList = new List<Coroutine>();

		//重なりを補正
		yield return _BloodOathArmyFormation_ChangePriority(execInfo);

		//配置位置ごとに移動
		for(int i = 0; i < 5; ++i) {

			//チェアが有れば
			if(chairToPlace > 0) {

				//開始
				yield return _BloodOathArmyFormation_SingleMove(execInfo, formationPos, i, chairToPlace--, moveChrIndex);
				// In this branch moveChrIndex stays 0, so the user hops beside each chair slot in
				// turn, and chairToPlace-- passes the count before it is decremented. With two
				// executors and three chairs, slots 0, 1 and 2 get chairs with chairLeft 3, 2 and
				// 1, then slot 3 goes to executor 0 and slot 4 to executor 1.
				yield return this.WaitForFixedSeconds(0.15f);
			}

			//チェアが無ければ
			else {

				//コルーチン情報を記録
				coList.Add(StartCoroutine(_BloodOathArmyFormation_SingleMove(execInfo, formationPos, i, chairToPlace, moveChrIndex++)));
				// These moves start 0.10 s apart without being awaited, so jumps overlap; coList
				// lets the group wait below. When chairs were made there are 5 - n of them, so the
				// non-chair slots number n and moveChrIndex ends at n - 1.
				yield return this.WaitForFixedSeconds(0.10f);
			}
		}

		//全員が移動終了するまで待機
		yield return this.WaitForCoroutineGroup(coList);

		//間
		yield return this.WaitForFixedSeconds(0.5f);

		//ピカッ！
		execInfo.pikaEff.localPosition = execInfo.atkPos + new Vector3(execInfo.atkSize * 0.5f, execInfo.atkSize);
		// The flash is offset (atkSize × 0.5, atkSize) from atkPos; with atkSize 100 that is (50,
		// 100).
		execInfo.pikaEff.SetActive(true);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_159);

		//間
		yield return this.WaitForFixedSeconds(0.5f);
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（定位置に移動）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーションを定位置に移動開始</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	/// <param name="formation">演出形成位置</param>
	/// <param name="step">配置位置の番号</param>
	private IEnumerator _BloodOathArmyFormation_SingleMove(BloodOathArmyFormationInfo execInfo, List<Vector2> formation, int step, int chairLeft, int moveIndex) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//移動対象を取得
		ChrStatus execCS = execInfo.executorList[moveIndex];
		Vector2 jumpTarget = formation[step];
		if(chairLeft > 0) {
			// For a chair move the executor lands sizeH left of the slot so the chair can take the
			// slot itself: slot (0, 0) with sizeH 60 gives a jump target of (-60, 0).
			jumpTarget += Vector2.left * execCS.sizeH;
		}

		//ジャンプ移動
		execCS.chrBall.SetCommonJumpTo(jumpTarget, 200f, 3.5f);

		//移動完了まで待機
		yield return execCS.chrBall.WaitForConfReady();
		// The chair appears only after the jump reports ready and a further 0.2 s pause.
		yield return this.WaitForFixedSeconds(0.2f);

		//チェアーが残っていれば
		if(chairLeft > 0) {

			//対象のチェアーを特定させる
			int chairIndex = execInfo.chairEffs.Count - chairLeft;

			//演出用チェアーを取得
			SpSkillEffect<GameObject> chair = execInfo.chairEffs[chairIndex];
			// chairEffs.Count - chairLeft turns the countdown into ascending order: with three
			// chairs, chairLeft 3, 2 and 1 picks chairs 0, 1 and 2. Each chair starts at zero
			// scale on the executor's current position.
			chair.localScale = Vector3.zero;
			chair.localPosition = execCS.nowpos;
			chair.SetActive(true);
			yield return YieldInstructionCache.WaitForFixedUpdate;

			//SE
			SoundManagerUI.Instance.PlaySE(SeId.SE_122);

			//線形補間タプル
			SimpleTuple<Vector3, Vector2> posHTuple = SimpleTuple.Create(chair.localPosition, formation[step]);
			// Over 0.3 s the chair moves linearly to the slot, rises and falls by up to
			// FA_SHOT_OFSY on a wave curve, and grows from zero to full scale.
			SimpleTuple<float, float> posVTuple = SimpleTuple.Create(0f, FA_SHOT_OFSY);

			//チェアーを配置位置へ跳ねさせながら出す
			yield return NORVIRIX.Fade.FloatFade(_t => {
				Vector3 posLerp = Vector3.Lerp(posHTuple.Item1, posHTuple.Item2, _t);
				Vector3 jumpLerp = Vector3.up * NikuEase.LerpWave(posVTuple.Item1, posVTuple.Item2, _t, NikuEase.EASINGWAVE.QuadOutInWave);
				Vector3 scaleLerp = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.CubicIn);
				chair.localPosition = posLerp + jumpLerp;
				chair.localScale = scaleLerp;
			}, 0.3f);
		}
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（文字出現）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション文字出現開始</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_ShowLetter(BloodOathArmyFormationInfo execInfo) {

		//演出オブジェクトの移動
		execInfo.skillEff.SetActive(true);
		// The effect is activated and given one fixed update before ShowLetter starts.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//出現待機
		yield return execInfo.skillEff.script.ShowLetter();
		yield return this.WaitForFixedSeconds(0.5f);
		// Buffs come only after the letter has shown, paused and floated; a formation matched by
		// no case gets no buff.
		yield return execInfo.skillEff.script.FloatLetter();

		//各バフ付与
		switch(execInfo.formation) {

			//Ｘ型
			case BloodOathArmyFormation.Formation.X:

				//防御バフを付与
				execInfo.teamList.ForEach(_cs => {
					// X calls SetDefenceUpStatus(3, 0.5f) for every team character; V below calls
					// SetPowerUpStatus(3, 2f) for the same list.
					SetDefenceUpStatus(_cs.chrid, 3, 0.5f);
				});
				break;
			//Ｖ型
			case BloodOathArmyFormation.Formation.V:

				//攻撃バフを付与
				execInfo.teamList.ForEach(_cs => {
					SetPowerUpStatus(_cs.chrid, 3, 2f);
				});
				break;

			//Ｌ型
			case BloodOathArmyFormation.Formation.L:

				{
					// L heals using a 0.7 rate applied to a max HP through MulIntFloatCeiling,
					// after playing its sound.
					float _rate = 0.7f;

					//SE
					SoundManagerUI.Instance.PlaySE(SeId.SE_113);

					//プレイヤー全員の体力を回復させる

					//ＰＶＥ
					if(execInfo.atkStatus.isPVEComChara) {

						//味方全体に効果を表示&&回復
						execInfo.teamList.ForEach(_cs => {
							// On the PvE path each teammate is healed from its own getHitmax. On
							// the other path only the user is healed, from the ring's shared max,
							// and the rest are just shown the heal effect.
							int _MaxHp = _cs.getHitmax();
							int _HealValue = (int)NikuMath.MulIntFloatCeiling(_MaxHp, _rate);
							CommonChrRecover(_cs,_HealValue);
						});
					}
					else {
						// The max is the PvP-enemy variant when in PvP mode and the user is this
						// client's enemy; otherwise it is GetLifeMax.
						int _MaxHp;

						//自分がPvP敵キャラ
						if(isPvpMode && execInfo.atkStatus.isMyClientEnemy) {
						    _MaxHp = (int)RingStatus.GetLifeMaxPvPEN();
						}
						else {
						    _MaxHp = (int)RingStatus.GetLifeMax();
						}

						//回復量を計算
						int _HealValue = (int)NikuMath.MulIntFloatCeiling(_MaxHp, _rate);

						//今の自分に回復エフェクト
						CommonChrRecover(execInfo.atkStatus,_HealValue);

						//攻撃者以外に回復エフェクトを出す
						execInfo.teamList.ForEach(_cs => {
							// Skips the user, who was already passed to CommonChrRecover above.
							if(_cs.chrid == execInfo.atkId) {
								return;
							}

							//エフェクトを表示
							StartCoroutine(CommonStartShowHealEffect(_cs));
						});
					}
				}
				break;
		}

		//表示を見せる間
		yield return this.WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（文字スパーク）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション文字スパーク開始</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_SlamLetter(BloodOathArmyFormationInfo execInfo) {
		// SlamLetter gets a callback that applies the damage, and the letter script decides when
		// it fires; this coroutine then waits 0.5 s more.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//スパーク開始
		yield return execInfo.skillEff.script.SlamLetter(() => {

			//ダメージ
			_BloodOathArmyFormation_LetterDamage(execInfo);
		});

		//落下も待つ
		yield return this.WaitForFixedSeconds(0.5f);
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（文字スパークダメージ）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション文字スパークダメージ</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private void _BloodOathArmyFormation_LetterDamage(BloodOathArmyFormationInfo execInfo) {

		//SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);

		//画面を揺らす演出
		G_BoundEffect.SetBoundEx(100, 0.7f, true, 10, false);

		//エフェクトを灯す
		execInfo.hitDamageDict.ForEach(_kv => {

			//敵情報
			ChrStatus _cs = _kv.Key;

			//実際に与えるダメージ確定
			int _dmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(
				_cs.chrid,
				execInfo.atkId,
				_kv.Value,
				_hitcnt: -1,
				_hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST
			);
			// The stored value goes through ACTUAL_SP_UpdateDamageWithAddStatus and is cast to
			// int; totalDamage adds up every hit enemy. With no entries the loop does nothing,
			// though the sound and screen shake above still play.
			execInfo.totalDamage += _dmg;

			//ダメージエフェクト表示
			_SetSkillHitEffect(
				execInfo.atkId,
				_cs.chrid,
				_cs.nowpos,
				0.5f,
				false,
				false,
				execInfo.atkStatus
			);

			//ダメージ表示
			SetHitDmagePos(
				_cs.chrid,
				execInfo.atkId,
				_dmg,
				false,
				false,
				true
			);

			//被ダメージポーズと振動
			_cs.SetCharaPat(DISPPAT.DMAGE);
			// Hit enemies take the damage pose; CleanUp sets enemies that are still alive back to
			// WAIT.
			_cs.chrBall.SetCharaVibeTime(1f, 0.2f);
		});
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（文字消滅）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション文字消滅開始</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_FadeLetter(BloodOathArmyFormationInfo execInfo) {
		// The letter fades first, then chairs are collected and SortFlag is restored, and only
		// then do executors jump back.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//文字消去
		yield return execInfo.skillEff.script.FadeLetter();

		//チェアはつっこんで消す
		if(execInfo.chairEffs.Count > 0) {
			// Chairs exist only when preparation created them for fewer than five executors.
			yield return _BloodOathArmyFormation_ColletChairs(execInfo);
		}

		//コルーチン情報リスト
		List<Coroutine> coList = new List<Coroutine>();

		//元に戻す
		yield return _BloodOathArmyFormation_ResetPriority(execInfo);

		//全員移動し直し
		for(int i = 0; i < execInfo.executorList.Count; ++i) {
			// Each executor jumps back to the position stored for its chrid. The jumps start 0.10
			// s apart and their ready-waits are gathered so that all finish before this returns.
			ChrStatus _cs = execInfo.executorList[i];

			//移動
			_cs.chrBall.SetCommonJumpTurnTo(execInfo.startingPos[_cs.chrid], 200f, 3f, 0f, 1);

			//移動情報
			coList.Add(StartCoroutine(_cs.chrBall.WaitForConfReady()));
			yield return this.WaitForFixedSeconds(0.10f);
		}

		//全員が移動終了するまで待機
		yield return this.WaitForCoroutineGroup(coList);
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（チェア回収）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーションのチェア回収処理</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_ColletChairs(BloodOathArmyFormationInfo execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Chairs are collected last-placed first: with three chairs the index runs 2, 1, 0, each
		// collection awaited with 0.15 s between.
		for(int i = 0, end = execInfo.chairEffs.Count; i < end; i++) {

			//回収チェア取得
			int index = end - 1 - i;
			SpSkillEffect<GameObject> _chair = execInfo.chairEffs[index];

			//回収した最後のチェアーから吸収させる
			yield return _BloodOathArmyFormation_CollectChair(execInfo, _chair);

			//間隔操作
			yield return this.WaitForFixedSeconds(0.15f);
		}
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（チェア回収）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーションのチェア回収処理</summary>
	/// <param name="execInfo">ブラッドオースアーミーフォーメーションの実行情報</param>
	private IEnumerator _BloodOathArmyFormation_CollectChair(BloodOathArmyFormationInfo execInfo, SpSkillEffect<GameObject> _chair) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//左側に移動してチェアーをかっさらう
		Vector2 offset = Vector2.left * execInfo.atkStatus.sizeH;
		// The user lands sizeH left of each chair, the same offset used when chairs were placed.
		Vector2 jumpTarget = (Vector2)_chair.localPosition + offset;

		//チェアーの真横移動
		execInfo.atkBall.SetCommonJumpTo(jumpTarget, 100f, 3f);

		//移動完了まで待機
		yield return execInfo.atkBall.WaitForConfReady();
		yield return this.WaitForFixedSeconds(0.2f);

		//SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_122);

		//線形補間タプル
		SimpleTuple<Vector3, Vector3> posHTuple = SimpleTuple.Create(_chair.localPosition, execInfo.atkStatus.nowpos);
		// Over 0.3 s the chair arcs from its spot to the user's current position by up to
		// FA_SHOT_OFSY while shrinking to zero scale.
		SimpleTuple<float, float> posVTuple = SimpleTuple.Create(0f, FA_SHOT_OFSY);

		{
			//チェアーが抜き取られる
			yield return NORVIRIX.Fade.FloatFade(_t => {
				Vector3 posLerp = Vector3.Lerp(posHTuple.Item1, posHTuple.Item2, _t);
				Vector3 jumpLerp = Vector3.up * NikuEase.LerpWave(posVTuple.Item1, posVTuple.Item2, _t, NikuEase.EASINGWAVE.QuadOutInWave);
				Vector3 scaleLerp = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.CubicOut);
				_chair.localPosition = posLerp + jumpLerp;
				_chair.localScale = scaleLerp;
			}, 0.3f);
		}
	}

	//- 追記 - プレイヤーのブラッドオースアーミーフォーメーション（演出終了・クリーンアップ）
	/// <summary>プレイヤーブラッドオースアーミーフォーメーション演出終了・クリーンアップ</summary>
	/// <param name="execInfo">プレイヤーブラッドオースアーミーフォーメーションの実行情報</param>
	private void _BloodOathArmyFormation_CleanUp(BloodOathArmyFormationInfo execInfo) {

		//スキル終了クリーンアップ
		execInfo.CleanExecutionInfo();

		//ポーズ変更
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);

		//自分をもとに戻す
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkBall.ChgChrIdleON();

		//元に戻す
		execInfo.teamList.ForEach(_cs => {
			// Team effects all come back on; enemies whose isEnemyAlive is false keep their
			// effects off and their current pose.
			_cs.ToggleAllEffects(true, execInfo.param);
		});
		execInfo.enemyList.ForEach(_cs => {
			if(!_cs.isEnemyAlive) {
				return;
			}
			_cs.ToggleAllEffects(true, execInfo.param);
			_cs.SetCharaPat(DISPPAT.WAIT);
		});
	}

	//- 追記 - アブソリュート・ゼロのパブリック関数
	public void AbsoluteZeroStart()
	{
		// The caller does not wait; the sequence runs as a coroutine on this component.
		StartCoroutine(AbsoluteZeroMain());
	}

	//- 追記 - アブソリュート・ゼロの攻撃範囲表示処理
	public void AbsoluteZeroSkillArrow(bool _firstFlag)
	{
		//全体攻撃を表すために、バトルキャラからスキルランクを取る
		int skillRank = G_Ring.ChrList[G_Ring.G_PhaseID].skillRank;
		// The shown range is the blizzard hit area for the skill rank of the character at index
		// G_PhaseID, divided by PHANTOM_FALL_SCALE.
		float areaRange = AbsoluteZeroInfo.BlizzardHitArea(skillRank) / PHANTOM_FALL_SCALE;

		//攻撃範囲を表示
		_UpdateSingleTargetArrowWithArea(_firstFlag, areaRange);
	}

	//- 追記 - アブソリュート・ゼロメイン切り替え処理
	private IEnumerator AbsoluteZeroMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Built from G_SklUseID and G_SklHitID; every later step reads and writes this one
		// instance.
		AbsoluteZeroInfo spInfo = new AbsoluteZeroInfo(G_SklUseID, G_SklHitID);

		//準備(セットアップ)
		bool setupResult = AbsoluteZeroSetup(spInfo);

		//何か異常が発生したためスキルキャンセル
		if(!setupResult) {
			// A failed setup still runs Exit, so both paths end the same way; yield break skips
			// the attack and the follow-up.
			yield return StartCoroutine(AbsoluteZeroExit(spInfo));
			yield break;
		}

		//ジャンプ攻撃
		yield return StartCoroutine(AbsoluteZeroJumpAttack(spInfo));

		//自チームＭＡ演出開始
		yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));

		//終了処理(エクジット)
		yield return StartCoroutine(AbsoluteZeroExit(spInfo));
	}

	//- 追記 - アブソリュート・ゼロの処理に必要な情報を整理
	private bool AbsoluteZeroSetup(AbsoluteZeroInfo _spInfo)
	{
		//攻撃範囲内に入っているか
		AbsoluteZeroAreaHitCheck(_spInfo);

		//ブリザード演出
		Transform layerTrn = ((Component)_spInfo.atkBall).transform.FindChild("Layer1");
		// The blizzard effect is created under the child named "Layer1" of the attacker's ball.
		_spInfo.blizzardEffect = new SpSkillEffect<AbsoluteZeroBlizzard>(layerTrn.gameObject, SpSkillEffectPrefabType.Main);

		//回転演出
		string refabName = "Ring";
		_spInfo.rotationEffect = new SpSkillEffect<GameObject>(_spInfo.atkBall.gameObject, SpSkillEffectPrefabType.Other, refabName);

		//氷の槍作成
		refabName = "SnowSpear";
		// One spear per hit character, parented to its ball body and given its chrid; spear order
		// follows hitChrArray.
		foreach(ChrStatus chrSt in _spInfo.hitChrArray) {
			chrSt.SetCharaPat(DISPPAT.WAIT);
			SpSkillEffect<AbsoluteZeroSnowSpear> tempSpear = new SpSkillEffect<AbsoluteZeroSnowSpear>(chrSt.chrBall.G_BallBodyTrn.gameObject, SpSkillEffectPrefabType.Other, refabName);
			tempSpear.script.SetChrId(chrSt.chrid);
			_spInfo.snowSpearList.Add(tempSpear);
		}

		//戦闘速度調整
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		//攻撃者前面描画
		_DispSpChrEffectJump(false, _spInfo.atkId);

		//全員に同一の描画状態を設定
		_spInfo.EffectChange(false, _spInfo.atkStatus);
		// Setup succeeds only if the blizzard script, the ring object and every spear script
		// exist; an empty spear list passes the spear check because Find then returns null.
		_spInfo.EffectChange(false, _spInfo.hitChrArray);

		//スキル実行中に設定
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		//異常が無いかチェック
		return (_spInfo.blizzardEffect.script != null)
		    && (_spInfo.rotationEffect.obj != null)
		    && (_spInfo.snowSpearList.Find(snowSpear => snowSpear.script == null) == null)
		;
	}

	//- 追記 - アブソリュート・ゼロのジャンプ処理、攻撃処理
	private IEnumerator AbsoluteZeroJumpAttack(AbsoluteZeroInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//ジャンプして敵ユニットを中心へ移動
		yield return StartCoroutine(AbsoluteZeroJump(_spInfo));
		yield return this.WaitForFixedSeconds(0.2f);


		//回転
		Coroutine rotationCo = StartCoroutine(_AbsoluteZeroAttackRotation(_spInfo));

		//攻撃
		yield return StartCoroutine(_AbsoluteZeroDropAttack(_spInfo));
		// The rotation coroutine loops forever, so it is stopped once the drop attack ends; body
		// scale, ring and particles are then reset.
		StopCoroutine(rotationCo);

		//後片付け
		_spInfo.atkStatus.chrBall.SetBodyScale(Vector2.one);
		_spInfo.rotationEffect.SetActive(false);
		_spInfo.blizzardEffect.script.StopParticles();
		yield return this.WaitForFixedSeconds(0.5f);

		//キャラを攻撃中心座標に戻して、攻撃前の位置座標へ戻る
		yield return StartCoroutine(_AbsoluteZeroJumpLanding(_spInfo));

		//降りたところを見せつけたいので待ち時間
		yield return this.WaitForFixedSeconds(1.0f);
	}

	//- 追記 - アブソリュート・ゼロのジャンプ
	private IEnumerator AbsoluteZeroJump(AbsoluteZeroInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//攻撃者の座標を取得
		Vector2 startPos = _spInfo.atkPos;
		// The jump x is the attack area's center; y depends on the highest hit character.
		Vector2 _jumpPos = JumpAttackPos(_spInfo);

		//攻撃者から攻撃箇所へ向かう移動座標
		double atkAngle = NikuMath.GetPoint2Ang(_spInfo.atkPos, _jumpPos);

		//攻撃者のポーズを変更
		_spInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);

		//攻撃する場所へ向かう向きにする
		_spInfo.atkBall.SetOffsetRotZ((float)(atkAngle + 90.0), false);

		//影を消す
		_spInfo.atkBall.SetShadowOFF();

		//SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_58);

		//攻撃中心座標へジャンプする演出
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// Moves the attacker linearly from atkPos to the jump point over 0.3 s by setting
			// nowpos each step.
			_spInfo.atkStatus.setNowPos(Vector3.Lerp(startPos, _jumpPos, _t));
		}, 0.3f));

		//高い位置へジャンプした場合はズームイン
		if(_jumpPos.y >= 440f) {
			// With a non-negative atkSize, only the middle and top bands of JumpAttackPos reach
			// 440 or more and trigger the zoom.
			yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_spInfo.atkId, _spInfo.atkId, 0.25f));
		}
	}

	//- 追記 - アブソリュート・ゼロのジャンプ攻撃座標を取得
	private Vector2 JumpAttackPos(AbsoluteZeroInfo _spInfo)
	{
		// Highest nowpos2.y among hit characters; First throws if hitChrArray is empty, so at
		// least one character must have been hit.
		float enemyMaxHeightY = _spInfo.hitChrArray.OrderByDescending(chr => chr.nowpos2.y).First().nowpos2.y;

		float posX = _spInfo.rcvPos.x;  //攻撃範囲の中心
		float posJumpAdd = _spInfo.atkSize * 2f;

		// With atkSize 50, posJumpAdd is 100, so a highest y of 100 gives a jump y of 340, 200
		// gives 440, and 300 gives 540.
		if(enemyMaxHeightY < 146.66667f) {
			return new Vector2(posX, 440f - posJumpAdd);
		}
		else if(enemyMaxHeightY < 293.33334f) {
			return new Vector2(posX, 440);
		}
		else {
			return new Vector2(posX, 440f + posJumpAdd);
		}
	}

	//- 追記 - アブソリュート・ゼロの攻撃回転処理
	private IEnumerator _AbsoluteZeroAttackRotation(AbsoluteZeroInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//回転生成
		_spInfo.atkBall.ClearOffsetRotZ();
		_spInfo.atkBall.SetOffsetRotZ(KMO_TURN_ROT, false);

		//パーティクル
		_spInfo.rotationEffect.SetActive(true);
		if(_spInfo.atkStatus.isBoss) {
			// Boss attackers get a ring scaled 1.8 times on x and y.
			_spInfo.rotationEffect.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		}

		//回転する
		int scaleY = -1;
		// Flips body Y scale between -1 and 1 on every fixed update, starting at -1, until the
		// caller stops this coroutine.
		while(true) {
			_spInfo.atkBall.SetBodyScale(new Vector2(1f, scaleY));
			scaleY = -scaleY;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	//- 追記 - アブソリュート・ゼロの攻撃
	private IEnumerator _AbsoluteZeroDropAttack(AbsoluteZeroInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//ブリザード演出
		_spInfo.blizzardEffect.SetActive(true);
		yield return this.WaitForFixedSeconds(0.2f);

		//スキル発言
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 0f, 400, false, 1f, 1f);

		//SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_126);

		//１体づつ、氷槍演出を表示
		for(int i = 0; i < _spInfo.snowSpearList.Count; ++i) {
			// Spears start in list order; only the last animation is awaited, while the others run
			// with Animation(false), so AbsoluteZeroHit runs after the last one finishes.
			SpSkillEffect<AbsoluteZeroSnowSpear> snowSpear = _spInfo.snowSpearList[i];

			//指定位置に配置&&表示
			snowSpear.SetActive(true);

			//最後の１体の演出終了までは待機
			if(i == _spInfo.snowSpearList.Count - 1) {
				yield return StartCoroutine(snowSpear.script.Animation());
			}
			else {
				StartCoroutine(snowSpear.script.Animation(false));
			}
		}

		//ダメージ
		AbsoluteZeroHit(_spInfo);

		// この演出は視認性が悪いので間を多めに取る
		yield return this.WaitForFixedSeconds(0.2f);
	}

	//- 追記 - アブソリュート・ゼロのジャンプ攻撃着地処理
	private IEnumerator _AbsoluteZeroJumpLanding(AbsoluteZeroInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//どっち方向に移動するか
		bool isMoveLeft = _spInfo.atkPos.x > 0;

		//着地時の座標オフセット
		float landingPosAddBase = isMoveLeft ? JRS_RCVSTAND_X : 100f;

		//着地時の回転オフセット
		int rotationTo = isMoveLeft ? 360 : -360;

		//着地座標
			//Ｘステージ内に出す
			//Ａ、Ｄ、Ｉ敵編成時の初期ポジションギリギリでは敵の正面に出てきてしまう
		float landingPosX = Mathf.Clamp(_spInfo.atkPos.x + landingPosAddBase, -300f, 300f);
		// X moves by JRS_RCVSTAND_X when atkPos.x is positive, otherwise by 100, and is clamped to
		// ±300. For example, x = -450 gives -350, clamped to -300, so landingPosAdd is 150.
		float landingPosAdd = landingPosX - _spInfo.atkPos.x;
			//Ｙステージ内に出す
			//Ｃ、Ｇ、Ｉ編成時の移動座標ギリギリでは敵中央にしか出てこれない
		float landingPosY = Mathf.Clamp(_spInfo.atkPos.y, -260f, 440f);

		Vector2 landingPos = new Vector2(landingPosX, landingPosY);

		//角度を戻す＆ポーズを変更
		_spInfo.atkBall.ClearOffsetRotZ();
		_spInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);

		//回転演出を非表示
		_spInfo.rotationEffect.SetActive(false);

		//着地
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// Over 0.3 s the ball moves landingPosAdd across from atkPos, arcs up to 2 × atkSize
			// and spins a full turn, 360 one way or -360 the other.
			float posV = NikuEase.LerpWave(0f, _spInfo.atkSize * 2f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
			float posH = NikuEase.Lerp(0f, landingPosAdd, _t, NikuEase.EASING.Linear);
			float rotZ = NikuEase.Lerp(0f, rotationTo, _t, NikuEase.EASING.Linear);
			Vector2 jumpOffset = new Vector2(posH, posV);
			_spInfo.atkBall.SetPos((Vector2)_spInfo.atkPos + jumpOffset);
			_spInfo.atkBall.SetOffsetRotZ(rotZ, false);
		}, 0.3f));
		// The status position is set to the clamped landing point only after the arc ends.
		_spInfo.atkStatus.setNowPos(landingPos, false);

		//影を表示
		_spInfo.atkBall.SetShadowON();
	}
}
