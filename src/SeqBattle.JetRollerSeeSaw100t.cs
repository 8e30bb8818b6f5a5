/*
 * Runs one special skill as a chain of coroutines. The public entry method starts the main
 * coroutine. The main coroutine builds one info object from the current skill user and target ids,
 * runs setup, and then waits on each stage in turn: move, power-up, see-saw entry, first smash,
 * reverse, second smash, slide-out and drop. After the stages it fades the crack, plays the damage
 * sequence and restores everything. Every stage reads and writes the same info object, which holds
 * the spawned effects, the positions and the accumulated damage. If setup fails, the stages are
 * skipped and the exit routine runs at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
public partial class SeqBattle : UIBase
{
	//**************************************************
	// わたしのターン：V100t旋風爆弾靴
	//--------------------------------------------------
	///////////////////////////////////////////////////////////////////////////
	//SPスキル：記述始め周辺
	//-----------------------------------------------------------------------
	public void PhaseSP_JetRollerSeeSaw100t ()
	{
		// Starts the sequence without waiting for it, so this call returns before the skill has
		// played.
		StartCoroutine (JetRollerSeeSaw100tMain ());
	}
	/// <summary>
	/// SPスキル本編。
	/// </summary>
	/// <returns>The スキル.</returns>
	private IEnumerator JetRollerSeeSaw100tMain ()
	{
		// Waits one fixed update before reading G_SklUseID and G_SklHitID into the info object.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.JetRollerSeeSaw100tInfo spInfo = new SeqBattle.JetRollerSeeSaw100tInfo (G_SklUseID, G_SklHitID);
		// If any required effect cannot be loaded, the exit routine still runs, so the phase still
		// moves on to TURNEND.
		if (JetRollerSeeSaw100tSetup (spInfo) == false) {
			JetRollerSeeSaw100tExit (spInfo);
			yield break;
		}
		// 発動演出
		yield return StartCoroutine (StartToEndCutinCo ());
		// Each stage is awaited, so the next one starts only when the previous one has finished.
		// Later stages depend on where earlier ones left the characters; for example, Smash1st
		// assumes the attacker is standing at PlateRightDW.
		yield return StartCoroutine (JetRollerSeeSaw100tMoveStart (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tPowerUp (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tSlideIn (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tSmash1st (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tReverse (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tSmash2nd (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tSlideOut (spInfo));
		yield return StartCoroutine (JetRollerSeeSaw100tDropEnemy (spInfo));
		// クラック終了
		StartCoroutine (spInfo.crackObject.script.CrackDispOFF (0.5f));
		yield return this.WaitForFixedSeconds (0.5f);
		// ダメージ処理
		yield return StartCoroutine (spMobAnaStart (spInfo.totalDamage));
		JetRollerSeeSaw100tExit (spInfo);
	}
	/// <summary>
	/// シーソーセットアップ。
	/// </summary>
	/// <returns><c>true</c>, if スキルセットアップ was setuped, <c>false</c> otherwise.</returns>
	/// <param name="_spInfo">Sp info.</param>
	private bool JetRollerSeeSaw100tSetup (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		// 台準備
		SetPhaseSts (SeqBattle.PHASE_STS.SKLEXECWAIT);
		// Parents the see-saw under LayerMove/LayerMED. A null script means the effect component
		// was not obtained, and setup then reports failure.
		_spInfo.seesawObject = new SeqBattle.SpSkillEffect<JetRollerSeeSaw100tEffectSeeSaw> (G_Transform.FindChild ("LayerMove/LayerMED").gameObject,
		                                                                                     SeqBattle.SpSkillEffectPrefabType.Other, "SeeSaw");
		if (_spInfo.seesawObject.script == null) {
			return false;
		}
		// クラック
		_spInfo.crackObject = new SeqBattle.SpSkillEffect<UTurnSeeSawEffectCrack> (ParticleEffect.Instance.gameObject,
		                                                                           SeqBattle.SpSkillEffectPrefabType.Other, "RoofHit");
		if (_spInfo.crackObject.script == null) {
			return false;
		}
		// フォーカスオブジェクト
		_spInfo.focusObject = new SeqBattle.SpSkillEffect<GameObject> (_spInfo.atkBall.G_TransChrBase.gameObject,
		                                                               SeqBattle.SpSkillEffectPrefabType.Main);
		// The character effect hangs from the parent of the attacker's head transform.
		_spInfo.v100tObject = new SeqBattle.SpSkillEffect<JetRollerSeeSaw100tEffectVchara> (_spInfo.atkBall.G_BallHeadTrn.parent.gameObject,
		                                                                                    SeqBattle.SpSkillEffectPrefabType.Other, "V100Chara");
		if (_spInfo.v100tObject.script == null) {
			return false;
		}
		// Passes the inverse of the attacker's chrScale; for example, a scale of 2 gives 0.5.
		_spInfo.v100tObject.script.Setup (1f / _spInfo.atkStatus.chrScale);
		// 演出用の調整
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		// The first damage value is read before this skill applies any hit.
		_spInfo.firstDamage = _spInfo.rcvStatus.getSklDmage ();
		_spInfo.isHitWeak = ChkHitWeak (_spInfo.rcvId, _spInfo.atkId);
		_spInfo.oneHitSkillDamage = GetSkillDamageWeakCheck (_spInfo.rcvId, _spInfo.isHitWeak);
		_spInfo.atkLife.DispDamageAnime (false);
		_spInfo.rcvLife.DispDamageAnime (false);
		// Hides the jump effects and the idle and status effects of both fighters for the length
		// of the skill.
		_DispSpChrEffectJump (false, _spInfo.atkId, _spInfo.rcvId);
		JetRollerSeeSaw100tChangeEffect (false, _spInfo.atkId, _spInfo.rcvId);
		return true;
	}
	/// <summary>
	/// For each id, switches the life gauge, idling, back fire, weak status and boss fire together.
	/// False hides them for the skill and true brings them back. Because it takes any number of
	/// ids, exit can restore the attacker and the receiver separately.
	/// </summary>
	private void JetRollerSeeSaw100tChangeEffect (bool _b, params int[] _ids)
	{
		foreach (int id in _ids) {
			ChrStatus chara = G_Ring.ChrList [id];
			ChrBall ball = G_ChrBall [id];
			chara.ControlLifeGaugeIfMyClientEnemy (_b);
			ball.ControlCharacterIdling (_b);
			ball.DispBackFire (_b);
			ball.SetWeakStatus (_b);
			ball._DispBossFire (_b);
		}
	}
	/// <summary>
	/// シーソー後始末。
	/// </summary>
	/// <param name="_spInfo">Sp info.</param>
	private void JetRollerSeeSaw100tExit (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		// 演出を元に戻す
		_spInfo.atkStatus.setMoveDir (0);
		// Resets the attacker's pose and rotation and destroys all four effects. The attacker's
		// effects are always restored.
		_spInfo.atkBall.ClearOffsetRotZ ();
		_spInfo.atkStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
		_spInfo.seesawObject.SafeDestroy ();
		_spInfo.crackObject.SafeDestroy ();
		_spInfo.focusObject.SafeDestroy ();
		_spInfo.v100tObject.SafeDestroy ();
		_DispSpChrEffectJump (true, _spInfo.atkId, _spInfo.rcvId);
		JetRollerSeeSaw100tChangeEffect (true, _spInfo.atkId);
		// The receiver's pose, rotation and effects are restored only if it is still alive. The
		// phase always ends with TURNEND.
		if (isChrAlive (_spInfo.rcvId)) {
			_spInfo.rcvStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.WAIT);
			_spInfo.rcvBall.ClearOffsetRotZ ();
			JetRollerSeeSaw100tChangeEffect (true, _spInfo.rcvId);
		}
		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}
	/// <summary>
	/// シーソーの作動開始。
	/// </summary>
	/// <returns>The スキル moveを start.</returns>
	/// <param name="_spInfo">Sp info.</param>
	private IEnumerator JetRollerSeeSaw100tMoveStart (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		// Waits for the receiver's knockback to finish before moving it, then turns off its idle
		// animation.
		yield return StartCoroutine (_spInfo.rcvBall.WaitKnockBack ());
		_spInfo.rcvBall.ChgChrIdleOFF ();
		// 飛ばしの埋め込みを行う
		Vector3 rcvStartPos = _spInfo.rcvPos;
		Vector3 rcvEndPos = SeqBattle.JetRollerSeeSaw100tInfo.PlateLeftDW;
		Vector3 standVect = (_spInfo.rcvPos.x < _spInfo.atkPos.x) ? Vector3.right : Vector3.left;
		Vector3 atkStartPos = _spInfo.atkPos;
		// The attacker lands beside the left plate, toward the side it started on. Example: if the
		// receiver was left of the attacker, standVect is right; with sizes 40 and 60, the
		// attacker ends 100 units right of PlateLeftDW.
		Vector3 atkEndPos = rcvEndPos + standVect * (_spInfo.atkSize + _spInfo.rcvSize);
		Vector2 JumpOffset = Vector2.up * 200f;
		// 左側へジャンプ飛ばし
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_spInfo.atkStatus.setNowPos (NikuEase.Lerp (atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
			_spInfo.rcvStatus.setNowPos (NikuEase.Lerp (rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
			// Both balls get the same wave offset each step, so they hop in step with each other.
			Vector2 wave = NikuEase.LerpWave (Vector2.zero, JumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			_spInfo.atkBall.SetOffsetPos (wave);
			_spInfo.rcvBall.SetOffsetPos (wave);
		}, 0.2f));
		yield return this.WaitForFixedSeconds (0.2f);
		// 本体だけ右側へジャンプ
		atkStartPos = _spInfo.atkPos;
		atkEndPos = SeqBattle.JetRollerSeeSaw100tInfo.PlateRightDW;
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_spInfo.atkStatus.setNowPos (NikuEase.Lerp (atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
			_spInfo.atkBall.SetOffsetPos (NikuEase.LerpWave (Vector2.zero, JumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0));
		}, 0.2f));
	}
	/// <summary>
	/// パワーアップ設定。
	/// </summary>
	/// <returns>The スキル power up.</returns>
	/// <param name="_spInfo">Sp info.</param>
	private IEnumerator JetRollerSeeSaw100tPowerUp (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		// Shows the character effect and hides the attacker's body during the head-set animation,
		// then shows the body again before the power-up animation. The effect is hidden once the
		// animation ends.
		yield return this.WaitForFixedSeconds (0.2f);
		_spInfo.v100tObject.SetActive (true);
		SoundManagerUI.Instance.PlaySE (SeId.SE_159);
		_spInfo.focusObject.SetActive (true);
		_spInfo.atkBall.SetCharaDispOFF ();
		_spInfo.atkBall.DispShadow (true);
		_spInfo.v100tObject.script.BodyDisp = true;
		yield return StartCoroutine (_spInfo.v100tObject.script.HeadSetAnime ());
		_spInfo.v100tObject.script.BodyDisp = false;
		_spInfo.atkBall.SetCharaDispON ();
		yield return this.WaitForFixedSeconds (0.3f);
		yield return StartCoroutine (_spInfo.v100tObject.script.PowerUpAnime ());
		_spInfo.v100tObject.SetActive (false);
	}
	/// <summary>
	/// シーソー入場。
	/// </summary>
	/// <returns>The スキル slide in.</returns>
	/// <param name="_spInfo">Sp info.</param>
	private IEnumerator JetRollerSeeSaw100tSlideIn (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.seesawObject.SetActive (true);
		// The see-saw slides in over 0.25 s and bounces only after it has arrived.
		yield return StartCoroutine (_spInfo.seesawObject.script.SeeSawIn (0.25f));
		_spInfo.seesawObject.script.SeeSawBound ();
		// 演出用ディレイ
		yield return this.WaitForFixedSeconds (0.5f);
	}
	/// <summary>
	/// 初激。
	/// </summary>
	/// <returns>The スキル smash1st.</returns>
	/// <param name="_spInfo">Sp info.</param>
	private IEnumerator JetRollerSeeSaw100tSmash1st (SeqBattle.JetRollerSeeSaw100tInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 JumpOffset = Vector2.up * SD_OFS_JUMPHEIGHT;
		// The attacker moves from the lower right plate to the upper one. A linear offset carries
		// it across while a wave of height SD_OFS_JUMPHEIGHT forms the jump arc.
		Vector2 atkEndOffset = SeqBattle.JetRollerSeeSaw100tInfo.PlateRightUP - SeqBattle.JetRollerSeeSaw100tInfo.PlateRightDW;
		// ジャンプ
		SoundManagerUI.Instance.PlaySE (SeId.SE_58);
		_spInfo.atkBall.DispShadow (false);
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			Vector2 offs = NikuEase.Lerp (Vector2.zero, atkEndOffset, _t, NikuEase.EASING.Linear) + NikuEase.LerpWave (Vector2.zero, JumpOffset, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
			_spInfo.atkBall.SetOffsetPos (offs);
		}, 0.5f));
		// 踏み台演出
		yield return this.WaitForFixedSeconds (0.04f);
		// The swing starts 0.04 s after the landing, and only then is the attacker's offset
		// cleared.
		_spInfo.seesawObject.script.SeeSawSwingNormal ();
		// オフセットの解除
		Vector2 RcvJumpOffset = Vector2.up * 1000f;
		_spInfo.atkBall.ClrOffsetPos ();
		// 弾き飛ばされる
		_spInfo.rcvStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.DMAGE);
		StartCoroutine (_spInfo.rcvBall.ShadowScaleOut (0.1f, 0, 0, 0, Easing.Linear));
		yield return StartCoroutine (Fade.FloatFade ((float _t) => {
			_spInfo.rcvBall.SetOffsetPos (NikuEase.Lerp (Vector2.zero, RcvJumpOffset, _t, NikuEase.EASING.Linear));
		}, 0.1f));
		JetRollerSeeSaw100tRoofHitDamage (_spInfo, 5);
		yield return this.WaitForFixedSeconds (0.5f);
	}
}
