/*
 * Runs a multi-target see-saw skill. The attacker dashes toward the main target; every target it
 * touches takes a hit, is sucked toward the left plate and is added to hitCharaList. After that
 * the see-saw slides in, each collected target falls onto it, is smashed down with a crack, and
 * drops back as the see-saw leaves. Real damage is applied last, and then every state is restored.
 * Each hit adds backup damage to totalDamage on the shared info object. Several stages start one
 * coroutine per target and then poll until the hit count equals the see-saw's SwingCountMax.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using NORVIRIX;
public partial class SeqBattle : UIBase
{
	//**************************************************
	// わたしのターン：ユーターンシーソー
	//--------------------------------------------------
	public void UTurnSeeSawStart ()
	{
		StartCoroutine (UTurnSeeSawMain ());
	}
	public void UTurnSeeSawSkillArrow (bool _firstFlag)
	{
		_UpdateTagergetArrow (_firstFlag);
	}
	private IEnumerator UTurnSeeSawMain ()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.UTurnSeeSawInfo sklInfo = new SeqBattle.UTurnSeeSawInfo (G_SklUseID, G_SklHitID);
		// If setup fails, the stages are skipped, but exit still runs and ends the turn.
		if (UTurnSeeSawSetup (sklInfo) == false) {
			UTurnSeeSawExit (sklInfo);
			yield break;
		}
		yield return StartCoroutine (UTurnSeeSawFirstMove (sklInfo));
		yield return StartCoroutine (UTurnSeeSawSlideIn (sklInfo));
		yield return StartCoroutine (UTurnSeeSawFallEnemy (sklInfo));
		yield return StartCoroutine (UTurnSeeSawSmashEnemy (sklInfo));
		yield return StartCoroutine (UTurnSeeSawSlideOut (sklInfo));
		yield return StartCoroutine (UTurnSeeSawDropEnemy (sklInfo));
		// ダメージ処理
		UTurnSeeSawDamageExec (sklInfo);
		yield return this.WaitForFixedSeconds (0.1f); // 崩壊演出を見せるちょっとした遅延用
		// The crack fade is not awaited. The 0.4 s wait after it covers its 0.4 s fade.
		StartCoroutine (UTurnSeeSawFadeHitEffect (sklInfo));
		yield return this.WaitForFixedSeconds (0.4f);
		// ダメージ処理
		yield return StartCoroutine (spMobAnaStart (sklInfo.totalDamage));
		UTurnSeeSawExit (sklInfo);
	}
	private bool UTurnSeeSawSetup (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 台準備
		SetPhaseSts (SeqBattle.PHASE_STS.SKLEXECWAIT);
		_sklInfo.seesawObject = new SeqBattle.SpSkillEffect<UTurnSeeSawEffectSeeSaw> (G_Transform.FindChild ("LayerMove/LayerMED").gameObject,
		                                                                              SeqBattle.SpSkillEffectPrefabType.Other, "SeeSaw");
		if (_sklInfo.seesawObject.script == null) {
			return false;
		}
		// 演出用の調整
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		_DispSpChrEffectJump (false, _sklInfo.atkId);
		UTurnSeeSawChangeEffect (false, _sklInfo.atkId);
		return true;
	}
	/// <summary>
	/// When _nonChangeF is true, the life gauge is left as it is. Exit passes true for hit targets
	/// because the drop animation has already switched their gauges back on.
	/// </summary>
	private void UTurnSeeSawChangeEffect (bool _b, int _id, bool _nonChangeF = false)
	{
		ChrStatus chara = G_Ring.ChrList [_id];
		ChrBall ball = G_ChrBall [_id];
		if (_nonChangeF == false) {
			chara.ControlLifeGaugeIfMyClientEnemy (_b);
		}
		ball.ControlCharacterIdling (_b);
		ball.DispBackFire (_b);
		ball.SetWeakStatus (_b);
		ball._DispBossFire (_b);
	}
	private void UTurnSeeSawExit (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 演出を元に戻す
		_sklInfo.atkStatus.setMoveDir (0);
		_sklInfo.atkBall.ClearOffsetRotZ ();
		_sklInfo.atkStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.seesawObject.SafeDestroy ();
		// Destroys any cracks still in the list; the crack fade stage normally empties the list
		// first.
		foreach (SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> crackObject in _sklInfo.crackList) {
			crackObject.SafeDestroy ();
		}
		_DispSpChrEffectJump (true, _sklInfo.atkId);
		UTurnSeeSawChangeEffect (true, _sklInfo.atkId);
		// Every hit target gets its jump effect back, but the pose, rotation and other effects are
		// restored only for targets that are still alive.
		foreach (ChrStatus rcvChara in _sklInfo.hitCharaList) {
			_DispSpChrEffectJump (true, rcvChara.chrid);
			if (isChrAlive (rcvChara.chrid)) {
				rcvChara.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
				rcvChara.chrBall.ClearOffsetRotZ ();
				UTurnSeeSawChangeEffect (true, rcvChara.chrid, true);
			}
		}
		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}
	private IEnumerator UTurnSeeSawFirstMove (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float targetAngle = NikuMath.GetPoint2AngF (_sklInfo.atkPos, _sklInfo.rcvPos);
		Vector3 atkStartPos = _sklInfo.atkPos;
		// The dash target is 1500 units from the attacker, in the direction of the main target.
		Vector3 atkEndPos = atkStartPos + (Vector3)NikuMath.GetAng2Vect (1500f, targetAngle);
		// Maps each hit character id to whether its suck-in animation is still running.
		Dictionary<int,bool> smashAnimeList = new Dictionary<int, bool> ();
		// 移動開始
		Fade moveFade = new Fade ();
		// Each fade step moves the attacker and tests for hits. The dash stops early once the
		// attacker's rectangle leaves the 500-unit area around the ring centre.
		yield return StartCoroutine (moveFade.FloatFade_Stoppable ((float _t) => {
			Vector3 nowPos = NikuEase.Lerp (atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
			// 位置
			_sklInfo.atkStatus.setNowPos (nowPos);
			// 判定
			_UTurnSeeSawHitCheck (_sklInfo, smashAnimeList);
			// 途中で領域外に出たら、移動停止
			if (NikuMath.ChkHitRect (NIKU.RING_CENTER_POS2, 500f, nowPos, _sklInfo.atkSize) == false) {
				moveFade.StopCurrentFade ();
			}
		}, 0.7f));
		// わたしの移動の場合、飛ばされている間はタイムアウト待ち
		float timeout = 5f;
		while (smashAnimeList.ContainsValue (true) && timeout > 0f) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
			timeout -= Time.fixedDeltaTime;
		}
	}
	private void _UTurnSeeSawHitCheck (SeqBattle.UTurnSeeSawInfo _sklInfo, Dictionary<int,bool> _smashAnimeList)
	{
		// 敵との判定
		for (int a = 0; a < 20; a++) {
			if (isTargetChr (a) == false)
				continue;
			ChrStatus rcv = G_Ring.ChrList [a];
			if (_sklInfo.hitCharaList.Contains (rcv))
				continue;
			float nowHitSize = _sklInfo.atkSize + rcv.sizeH;
			if (nowHitSize < Vector2.Distance (_sklInfo.atkPos, rcv.nowpos2))
				continue;
			// 被弾
			UTurnSeeSawDamageBackup (_sklInfo, rcv.chrid, 2);
			SoundManagerUI.Instance.PlaySE (SeId.SE_21);
			rcv.SetCharaPat (NIKU_ENUMS.DISPPAT.DMAGE);
			_DispSpChrEffectJump (false, a);
			UTurnSeeSawChangeEffect (false, a);
			_sklInfo.hitCharaList.Add (rcv);
			_smashAnimeList.Add (a, true);
			// 敵の吸い込まれ
			Vector3 rcvEndPos = SeqBattle.UTurnSeeSawInfo.PlatePosLeftDW + Vector3.down * _sklInfo.hitCharaList.Count;
			StartCoroutine (UTurnSeeSawRiftAnime (rcv, rcvEndPos, _smashAnimeList));
		}
	}
	private void UTurnSeeSawDamageBackup (SeqBattle.UTurnSeeSawInfo _sklInfo, int _rcvId, int _hitCount)
	{
		// Spawns a hit effect, computes backup damage for the given hit count, and adds it to
		// totalDamage. The counts used are 2 when a target is hit by the dash, 13 for the main
		// target's smash, 3 for the other smashes, and 5 when a target drops.
		_SetSkillHitEffect (_sklInfo.atkId, _rcvId, G_Ring.ChrList [_rcvId].nowpos2, 0.25f, false, false, _sklInfo.atkStatus);
		int dmg = (int)BKUP_SP_UpdateDmage (_rcvId, _sklInfo.atkId, (int)GetSkillDmage (_rcvId), _hitCount, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		_sklInfo.totalDamage += dmg;
	}
	private IEnumerator UTurnSeeSawRiftAnime (ChrStatus _chara, Vector3 _endPos, Dictionary<int,bool> _smashAnimeList)
	{
		// Over 0.5 s, moves the character to its end point, spins it 1440 degrees and raises its
		// offset to 1000. It then clears the character's flag, which releases the timeout wait in
		// the dash stage.
		Vector3 startPos = _chara.nowpos;
		Vector2 RiftOffset = Vector2.up * 1000f;
		// 影を消す
		StartCoroutine (_chara.chrBall.ShadowScaleOut (0.25f, 0, 0, 0, Easing.Linear));
		// 吸い込まれ
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_chara.setNowPos (NikuEase.Lerp (startPos, _endPos, _t, NikuEase.EASING.Linear));
			_chara.chrBall.SetOffsetRotZ (NikuEase.Lerp (0f, 1440f, _t, NikuEase.EASING.Linear));
			_chara.chrBall.SetOffsetPos (NikuEase.Lerp (Vector2.zero, RiftOffset, _t, NikuEase.EASING.Linear));
		}, 0.5f));
		_smashAnimeList [_chara.chrid] = false;
	}
	private IEnumerator UTurnSeeSawSlideIn (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// シーソーの展開
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Passes the hit list to the drop-to-filter step, shakes the screen, and then shows the
		// see-saw and slides it in.
		CommonDropOtherToFilterBack (_sklInfo, _sklInfo.hitCharaList);
		G_BoundEffect.SetBoundEx (50f, 0.5f, true, 15);
		_sklInfo.seesawObject.SetActive (true);
		yield return StartCoroutine (_sklInfo.seesawObject.script.SeeSawIn (0.25f));
	}
	private IEnumerator UTurnSeeSawFallEnemy (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 各対象をシーソーに乗せて、割る
		foreach (ChrStatus rcvChara in _sklInfo.hitCharaList) {
			Vector2 startOffset = rcvChara.chrBall.GetOffsetPos ();
			// Each target lands at the height of the plate thickness, shifted 50 units toward the
			// attacker; a target right of the attacker gets -50.
			Vector2 endOffset = Vector2.up * _sklInfo.PlateThickness + Vector2.right * ((rcvChara.nowpos2.x >= _sklInfo.atkPos.x) ? -50f : 50f);
			StartCoroutine (UTurnSeeSawFallAnime (_sklInfo, rcvChara, startOffset, endOffset));
		}
		// 待ちは乗る回数に合わせて変動するので待つ
		while (_sklInfo.hitCharaList.Count != _sklInfo.seesawObject.script.SwingCountMax) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	private IEnumerator UTurnSeeSawFallAnime (SeqBattle.UTurnSeeSawInfo _sklInfo, ChrStatus _chara, Vector2 _startOffset, Vector2 _endOffset)
	{
		// The fall spin is 1515 degrees plus a random extra from GetRandF(30, 0). Each landing
		// triggers one see-saw bounce.
		float FallAngle = 1515f + NikuMath.GetRandF (30f, 0f);
		// 落下角度＆位置調整
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_chara.chrBall.SetOffsetRotZ (NikuEase.Lerp (0f, FallAngle, _t, NikuEase.EASING.Linear));
			_chara.chrBall.SetOffsetPos (NikuEase.Lerp (_startOffset, _endOffset, _t, NikuEase.EASING.Linear));
		}, 0.5f));
		_sklInfo.seesawObject.script.SeeSawBound ();
	}
	private IEnumerator UTurnSeeSawSmashEnemy (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 男以外を奥から叩く
		yield return StartCoroutine (UTurnSeeSawSmashAnime (_sklInfo, _sklInfo.rcvStatus, _sklInfo.rcvPos + Vector3.down * _sklInfo.PlateLengthHalf, 0.1f));
		// 起き攻め
		foreach (ChrStatus rcvChara in _sklInfo.hitCharaList) {
			if (rcvChara == _sklInfo.rcvStatus)
				continue;
			Vector2 endPos = rcvChara.nowpos2 + Vector2.down * _sklInfo.PlateLengthHalf * 0.5f;
			StartCoroutine (UTurnSeeSawSmashAnime (_sklInfo, rcvChara, endPos, 0.1f));
		}
		// 待ちは乗る回数に合わせて変動するので待つ
		while (_sklInfo.hitCharaList.Count != _sklInfo.seesawObject.script.SwingCountMax) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	private IEnumerator UTurnSeeSawSmashAnime (SeqBattle.UTurnSeeSawInfo _sklInfo, ChrStatus _chara, Vector2 _endPos, float _time)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 startPos = _chara.nowpos2;
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			// Over _time, the body scale grows from 1 to 2 while the character moves, both using
			// QuadIn easing.
			float nowScale = NikuEase.Lerp (1f, 2f, _t, NikuEase.EASING.QuadIn);
			_chara.chrBall.SetBodyScale (Vector2.one * nowScale);
			Vector3 nowPos = NikuEase.Lerp (startPos, _endPos, _t, NikuEase.EASING.QuadIn);
			_chara.setNowPos (nowPos);
			_chara.chrBall.SetPos (nowPos);
		}, _time));
		// ひび割れ演出
		UTurnSeeSawAddHitEffect (_sklInfo, _chara);
		// After the crack appears, the main target is backed up with 13 hits and the others with
		// 3, and then the character vibrates.
		UTurnSeeSawDamageBackup (_sklInfo, _chara.chrid, (_chara.chrid == _sklInfo.rcvId) ? 13 : 3);
		StartCoroutine (_chara.chrBall.SetCharaVibeTime (0.5f, 0.2f));
	}
	private void UTurnSeeSawAddHitEffect (SeqBattle.UTurnSeeSawInfo _sklInfo, ChrStatus _status)
	{
		SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> crackObject;
		// The crack hangs under BulletManager. It is shown and kept in the list only if its script
		// was obtained.
		crackObject = new SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> (BulletManager.Instance.gameObject,
		                                                                   SeqBattle.SpSkillEffectPrefabType.Main);
		if (crackObject.script != null) {
			crackObject.SetActive (true);
			StartCoroutine (crackObject.script.CrackDispON (_status.nowpos2, _status.chrScale, 0.8f));
			_sklInfo.crackList.Add (crackObject);
		}
	}
	private IEnumerator UTurnSeeSawSlideOut (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 挟まったキャラを持って行かないように遅延させる
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// シーソーの退場
		yield return StartCoroutine (_sklInfo.seesawObject.script.SeeSawOut (0.25f));
		// The see-saw is hidden once its 0.25 s exit has finished.
		_sklInfo.seesawObject.SetActive (false);
	}
	private IEnumerator UTurnSeeSawDropEnemy (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 各対象をシーソーの引っ込みに合わせて落下させる
		foreach (ChrStatus rcvChara in _sklInfo.hitCharaList) {
			// Only the main target gets _topFlag, so only its landing shakes the screen.
			StartCoroutine (UTurnSeeSawDownAnime (_sklInfo, rcvChara, (rcvChara == _sklInfo.rcvStatus)));
		}
		// 待ちは乗る回数に合わせて変動するので待つ
		while (_sklInfo.hitCharaList.Count != _sklInfo.seesawObject.script.SwingCountMax) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	private IEnumerator UTurnSeeSawDownAnime (SeqBattle.UTurnSeeSawInfo _sklInfo, ChrStatus _chara, bool _topFlag)
	{
		// 着弾測外しのディレイ
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// シーソーが降りたような演出
		Vector2 downOffset = Vector2.up * 250f;
		// Moves the ground position 250 units down and raises the body offset by the same 250. The
		// offset then falls to zero over 0.8 s, which shows the drop.
		Vector3 standPos = _chara.nowpos - (Vector3)downOffset;
		_chara.setNowPos (standPos);
		_chara.chrBall.SetPos (standPos);
		_chara.chrBall.SetOffsetPos (downOffset);
		// 回転
		float startAngle = _chara.chrBall.GetOffsetRotZ ();
		// Adds four more turns to the character's current angle.
		float endAngle = startAngle + 1440f;
		// 影をだす
		StartCoroutine (_chara.chrBall.ShadowScaleIn (0.8f, 0, 0, 0, Easing.Linear));
		// 吸い込まれ
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_chara.chrBall.SetOffsetPos (NikuEase.Lerp (downOffset, Vector2.zero, _t, NikuEase.EASING.Linear));
			_chara.chrBall.SetOffsetRotZ (NikuEase.Lerp (startAngle, endAngle, _t, NikuEase.EASING.Linear));
			// 並行して縮小
			float nowScale = NikuEase.Lerp (2f, 1f, _t, NikuEase.EASING.Linear);
			_chara.chrBall.SetBodyScale (Vector2.one * nowScale);
		}, 0.8f));
		// 着弾音
		SoundManagerUI.Instance.PlaySE (SeId.SE_20);
		_chara.chrBall.SetCharaVibe (1f);
		// ライフゲージ
		_chara.ControlLifeGaugeIfMyClientEnemy (true);
		UTurnSeeSawDamageBackup (_sklInfo, _chara.chrid, 5);
		// ダウンピと物(シーソーで挟まれているので先に演出の良い方の物は除外しておく)による揺れを入れる
		if (_topFlag) {
			G_BoundEffect.SetBoundEx (40f, 0.3f, false, 15);
		}
	}
	private void UTurnSeeSawDamageExec (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// ダメージ処理
		int bossSlot = GetBossSlot ();
		foreach (ChrStatus rcvChara in _sklInfo.hitCharaList) {
			// 実ダメ
			int snglDmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus (rcvChara.chrid, _sklInfo.atkId, 0);
			// ダメージ表記
			if (bossSlot.Equals (-1) || isChrAlive (bossSlot)) {
				SetHitDmagePos (rcvChara.chrid, _sklInfo.atkId, snglDmg, false, false, true);
			}
			// 演出
			if (isChrAlive (rcvChara.chrid)) {
				StartCoroutine (rcvChara.chrBall.SetCharaVibeTime (1f, 0.4f));
			} else {
				rcvChara.chrBall.ClrCharaVibe ();
			}
		}
	}
	private IEnumerator UTurnSeeSawFadeHitEffect (SeqBattle.UTurnSeeSawInfo _sklInfo)
	{
		// 割れエフェクトを消去
		foreach (SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> crackObject in _sklInfo.crackList) {
			StartCoroutine (crackObject.script.CrackDispOFF (0.4f));
		}
		yield return this.WaitForFixedSeconds (0.4f);
		foreach (SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> crackObject in _sklInfo.crackList) {
			crackObject.SafeDestroy ();
		}
		_sklInfo.crackList.Clear ();
	}
}
