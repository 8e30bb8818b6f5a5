/*
 * Coroutine state machines for SeqBattle skill sequences. Each nested class implements
 * IEnumerator<object>, keeps its resume point in an integer state field, and exposes the
 * instruction it yields through Current; Unity waits on that instruction before calling MoveNext
 * again. bcg runs the Blackhole and ExtremeBlackhole absorb skill from the charge effect through
 * gathering targets, damage and turn end, splitting each step into helpers that either yield via
 * Suspend or chain straight into the next step. bfo, bhh and bhi drive a drop-impact sequence and
 * screen transitions. Several others show only a Dispose that releases a list or dictionary
 * enumerator held while suspended. Reset throws in every class that defines it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Niku;
using Niku.Models;
using Niku.Models.Data;

public partial class SeqBattle : UIBase {
	private sealed partial class bcg : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		/// <summary>
		/// Copies the saved state and sets afkx to -1 before dispatching, so a step that throws or
		/// finishes leaves the iterator ended; a step that yields writes the next state back
		/// through Suspend. States 6 and 7 both resume at DropTargets, after the 0.5 s Blackhole
		/// wait or the 0.25 s ExtremeBlackhole wait, and state 8 re-polls target readiness each
		/// fixed update.
		/// </summary>
		public bool MoveNext() {
			uint state = (uint)this.afkx;
			this.afkx = -1;
			switch (state) {
				case 0u: {
					// The first call always waits one fixed update before any charge work starts.
					return this.Suspend(YieldInstructionCache.WaitForFixedUpdate, 1);
				}

				case 1u: {
					return this.PrepareCharge();
				}

				case 2u: {
					return this.ShowChargeEffect();
				}

				case 3u: {
					return this.GatherTargets();
				}

				case 4u: {
					return this.AfterGather();
				}

				case 5u: {
					// Reached only for ExtremeBlackhole; ends the endless bound effect started in
					// GatherTargets, then AfterGather runs and, when there are targets, waits
					// another 0.25 s into state 7.
					this.afkz.G_BoundEffect.SetBoundFinish();
					return this.AfterGather();
				}

				case 6u:
				case 7u: {
					return this.DropTargets();
				}

				case 8u: {
					return this.WaitTargetsReady();
				}

				case 9u: {
					// Reached once _AbsorbDamage has completed; holds 0.3 s before targets are
					// restored.
					return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.3f), 10);
				}

				case 10u: {
					return this.RestoreTargets();
				}

				case 11u: {
					return this.ZoomOut();
				}

				case 12u: {
					return this.Finish();
				}
			}
			return false;
		}

		/// <summary>
		/// Stores the instruction as Current and the state MoveNext resumes from; returning true is
		/// what makes Unity wait, so a helper that returns another helper's result runs that step
		/// within the same frame.
		/// </summary>
		private bool Suspend(object instruction, int nextState) {
			this.afky = instruction;
			this.afkx = nextState;
			return true;
		}

		/// <summary>
		/// Clears the stored damage, charge effect and range, so a run with no targets hands 0 to
		/// spMobAnaStart. Only Blackhole zooms the camera on the skill user and waits 0.5 s; other
		/// types show the charge effect at once.
		/// </summary>
		private bool PrepareCharge() {
			this.afkb = 0f;
			this.afkc = null;
			this.afkd = 0;
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				RingCamera.ZoomINCHR(this.afkz.G_SklUseID, this.afkz.G_SklUseID, 0.25f, null);
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.5f), 2);
			}
			return this.ShowChargeEffect();
		}

		private bool ShowChargeEffect() {
			ChrStatus user = this.afkz.G_Ring.ChrList[this.afkz.G_Ring.G_PhaseID];
			// The charge effect sits at the current phase character on its ball widget and is kept
			// in afkc so Cleanup can destroy it.
			this.afkc = ParticleEffect.Instance.SetEffect(user.nowpos.x, user.nowpos.y, this.afkz.G_ChrBall[this.afkz.G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
			// Turns the effect to the skill direction minus 90 degrees, e.g. a direction of 90
			// gives no rotation.
			this.afkc.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(user.getSklDir() - 90.0));
			return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.3f), 3);
		}

		/// <summary>
		/// Finds the characters to absorb: those inside a wedge centred on the user's skill
		/// direction, 90 degrees wide for Blackhole and 45 for ExtremeBlackhole, and within range
		/// afkb as judged by ChkHitPosition. Each hit is hidden, recorded and sent into
		/// _AbsorbMove, then the skill type decides how long to wait before AfterGather.
		/// </summary>
		private bool GatherTargets() {
			this.afkz._StartSkillOnomatopoeia(this.afkz.G_SklUseID, 100f, 120f, false, 1f, 1f);
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.ExtremeBlackhole) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126, 1f);
				this.afkz.G_BoundEffect.SetBoundEndless(5d);
			}
			ChrStatus user = this.afkz.G_Ring.ChrList[this.afkz.G_Ring.G_PhaseID];
			this.afke = new Vector2(user.nowpos.x, user.nowpos.y);
			this.afkf = user.getSklDir();
			this.afkg = 0d;
			this.afkh = 0d;
			// Moves a negative direction into 0..360 before offsetting, e.g. -30 becomes 330.
			if (this.afkf < 0d) {
				this.afkf += 360d;
			}
			// Edges are then folded into -180..180. For afkf 330, Blackhole gives 375 % 360 = 15
			// and 285, which becomes -75; for afkf 10 it gives 55 and -35, since C# keeps the sign
			// of a negative remainder.
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				this.afkg = (this.afkf + 45d) % 360d;
				this.afkh = (this.afkf - 45d) % 360d;
			} else if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.ExtremeBlackhole) {
				this.afkg = (this.afkf + 22.5) % 360d;
				this.afkh = (this.afkf - 22.5) % 360d;
			}
			if (this.afkg > 180d) {
				this.afkg -= 360d;
			}
			if (this.afkh > 180d) {
				this.afkh -= 360d;
			}
			// afki and afkj lie AS_SHOT_RANGE from the user along each wedge edge and serve as the
			// second point of each side test below.
			this.afki = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(this.afkg / 180d * System.Math.PI)) + this.afke.x, (float)(AS_SHOT_RANGE * System.Math.Sin(this.afkg / 180d * System.Math.PI)) + this.afke.y);
			this.afkj = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(this.afkh / 180d * System.Math.PI)) + this.afke.x, (float)(AS_SHOT_RANGE * System.Math.Sin(this.afkh / 180d * System.Math.PI)) + this.afke.y);
			// Any other skill type leaves the range at the 0 set in PrepareCharge.
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				this.afkb = SD_OFS_JUMPHEIGHT;
			} else if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.ExtremeBlackhole) {
				this.afkb = ARROW_LX3;
			}
			// afkk, afkm and afkl stay index-aligned: target index, original body scale and
			// original position. afkn holds the last index added and stays -1 when nothing is
			// caught, which AfterGather uses to skip to Cleanup.
			this.afkk = new List<int>();
			this.afkl = new List<Vector3>();
			this.afkm = new List<Vector2>();
			this.afkn = -1;
			// Scans the 20 ring slots, skipping the skill user, non-targets, anything out of
			// range, and anything outside either edge line.
			for (this.afko = 0; this.afko < 20; this.afko++) {
				if (this.afko == this.afkz.G_SklUseID) {
					continue;
				}
				this.afkp = this.afkz.G_Ring.ChrList[this.afko];
				if (!this.afkp.isTargetChr()) {
					continue;
				}
				if (!NikuMath.ChkHitPosition(user.nowpos.x, user.nowpos.y, this.afkz.G_Ring.ChrList[this.afko].nowpos.x, this.afkz.G_Ring.ChrList[this.afko].nowpos.y, this.afkb)) {
					continue;
				}
				this.afkq = new Vector2(this.afkz.G_Ring.ChrList[this.afko].nowpos.x, this.afkz.G_Ring.ChrList[this.afko].nowpos.y);
				// A target is kept only when ChkSide against the afki edge is not positive and
				// against the afkj edge is not negative, placing it between the two edges.
				if (NikuMath.ChkSide(this.afkq, this.afke, this.afki) > 0) {
					continue;
				}
				if (NikuMath.ChkSide(this.afkq, this.afke, this.afkj) < 0) {
					continue;
				}
				this.afkk.Add(this.afko);
				this.afkm.Add(this.afkz.G_ChrBall[this.afko].GetBodyScale());
				this.afkl.Add(this.afkz.G_Ring.ChrList[this.afko].nowpos);
				// Hides idle motion, the enemy life gauge and all status displays on the absorbed
				// target; RestoreTargets turns the status displays back on for all of them and
				// idle motion back on for survivors.
				this.afkz.G_ChrBall[this.afko].ChgChrIdleOFF();
				if (SeqBattle.ChkMyClientEnemy(this.afko)) {
					this.afkz.G_ChrLife[this.afko].SetGuageDispOFF();
				}
				this.afkz.G_ChrBall[this.afko].SetStatusEffectBaseDisp(false);
				this.afkz.G_ChrBall[this.afko].SetBatStatusEffectBaseDisp(false, true);
				this.afkz.G_ChrBall[this.afko].SetStatusIconEffectBaseDisp(false);
				// _AbsorbMove runs as its own coroutine and is not waited on; the fixed waits
				// below and the readiness poll in WaitTargetsReady pace the sequence instead.
				this.afkz.StartCoroutine(this.afkz._AbsorbMove(this.afko));
				this.afkn = this.afko;
			}
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 2f), 4);
			}
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.ExtremeBlackhole) {
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, MIXER_SCA_UP_MOVE), 5);
			}
			return this.AfterGather();
		}

		/// <summary>
		/// With no targets it skips the drop and damage and goes straight to Cleanup. Otherwise
		/// Blackhole waits 0.5 s and ExtremeBlackhole 0.25 s before dropping, and any other type
		/// drops at once.
		/// </summary>
		private bool AfterGather() {
			if (this.afkn == -1) {
				return this.Cleanup();
			}
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.5f), 6);
			}
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.ExtremeBlackhole) {
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.25f), 7);
			}
			return this.DropTargets();
		}

		/// <summary>
		/// Flips each absorbed ball upside down, moves its offset from 1000 units up down to zero,
		/// scales its shadow in over 0.1 s and clears the given status flag bit on its ChrStatus.
		/// </summary>
		private bool DropTargets() {
			this.afkr = new Vector2(0.0f, 1000f);
			this.afks = new Vector2(0.0f, 0.0f);
			this.afkt = this.afkk.GetEnumerator();
			try {
				while (this.afkt.MoveNext()) {
					this.afku = this.afkt.Current;
					this.afkz.G_ChrBall[this.afku].SetOffsetRotZ(180f, true);
					this.afkz.G_ChrBall[this.afku].SetOffsetMove(this.afkr, this.afks, 4f);
					this.afkz.StartCoroutine(this.afkz.G_ChrBall[this.afku].ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
					this.afkz.G_Ring.ChrList[this.afku].clrStatusFlag(134217728ul);
				}
			} finally {
				this.afkt.Dispose();
			}
			return this.WaitTargetsReady();
		}

		/// <summary>
		/// Checks only the ball of afkn, the last target added, polling each fixed update until it
		/// reports CONF_READY. It then starts _AbsorbDamage over all of afkk and yields its
		/// Coroutine, so this iterator resumes only after that finishes; the callback stores the
		/// damage in afkd for spMobAnaStart.
		/// </summary>
		private bool WaitTargetsReady() {
			if (this.afkz.G_ChrBall[this.afkn].GetConf() != ChrBall.CONF_STS.CONF_READY) {
				return this.Suspend(YieldInstructionCache.WaitForFixedUpdate, 8);
			}
			return this.Suspend(this.afkz.StartCoroutine(this.afkz._AbsorbDamage(this.afkk, delegate(int damage) {
				this.afkd = damage;
			})), 9);
		}

		/// <summary>
		/// Every absorbed target gets its status displays back, but shadow, upright rotation, idle
		/// motion and the WAIT pattern return only for one that has not left, is alive and is not
		/// dead.
		/// </summary>
		private bool RestoreTargets() {
			this.afkv = this.afkk.GetEnumerator();
			try {
				while (this.afkv.MoveNext()) {
					this.afkw = this.afkv.Current;
					this.afkz.G_ChrBall[this.afkw].SetStatusEffectBaseDisp(true);
					this.afkz.G_ChrBall[this.afkw].SetBatStatusEffectBaseDisp(true, true);
					this.afkz.G_ChrBall[this.afkw].SetStatusIconEffectBaseDisp(true);
					ChrStatus target = this.afkz.G_Ring.ChrList[this.afkw];
					if (target.chkLeaveChara() || !target.chkAliveChara(false) || target.chkDeadChara(false)) {
						continue;
					}
					this.afkz.G_ChrBall[this.afkw].SetShadowON();
					this.afkz.G_ChrBall[this.afkw].SetOffsetRotZ(0f, false);
					this.afkz.G_ChrBall[this.afkw].ChgChrIdleON();
					SeqBattle.SetCharaPat(this.afkw, NIKU_ENUMS.DISPPAT.WAIT);
				}
			} finally {
				this.afkv.Dispose();
			}
			return this.Cleanup();
		}

		/// <summary>
		/// The cast to UnityEngine.Object uses Unity's equality, so an effect already destroyed
		/// elsewhere also compares equal to null. Afterwards spMobAnaStart runs with the stored
		/// damage and the iterator waits for it to end.
		/// </summary>
		private bool Cleanup() {
			if ((UnityEngine.Object)this.afkc != (UnityEngine.Object)null) {
				UnityEngine.Object.Destroy(this.afkc);
				this.afkc = null;
			}
			return this.Suspend(this.afkz.StartCoroutine(this.afkz.spMobAnaStart(this.afkd)), 11);
		}

		/// <summary>
		/// Only Blackhole zoomed in, so only it zooms back out and waits 0.5 s before Finish.
		/// </summary>
		private bool ZoomOut() {
			if (this.afkz.G_SkillType1 == Niku.Models.Data.SpecialData.Type.Blackhole) {
				RingCamera.ZoomOUT(0.25f);
				return this.Suspend(MonoBehaviourExtensions.WaitForFixedSeconds(this.afkz, 0.5f), 12);
			}
			return this.Finish();
		}

		/// <summary>
		/// Restores the phase character's idle motion and, for a client enemy, its life gauge, then
		/// moves the battle to TURNEND; returning false ends the coroutine.
		/// </summary>
		private bool Finish() {
			this.afkz.G_ChrBall[this.afkz.G_Ring.G_PhaseID].ChgChrIdleON();
			if (SeqBattle.ChkMyClientEnemy(this.afkz.G_Ring.G_PhaseID)) {
				this.afkz.G_ChrLife[this.afkz.G_Ring.G_PhaseID].SetGuageDispON();
			}
			this.afkz.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
			this.afkx = -1;
			return false;
		}

		/// <summary>
		/// Sets the state to -1 so a later MoveNext returns false; no step suspends inside its list
		/// loops, so there is nothing else to release.
		/// </summary>
		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			this.afkx = -1;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	private sealed partial class beb : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal int aged;

		/// <summary>
		/// Its atkStatus position is written by agep.
		/// </summary>
		internal SeqBattle.MachinegunKickInfo _spInfo;

		/// <summary>
		/// List enumerator held while suspended in state 2, which is why Dispose releases it only
		/// there.
		/// </summary>
		internal System.Collections.Generic.List<int>.Enumerator agee;

		internal int agef;

		internal float ageg;

		internal UnityEngine.Vector3 ageh;

		internal UnityEngine.Vector3 agei;

		internal UnityEngine.Vector3 agej;

		internal UnityEngine.Vector3 agek;

		/// <summary>
		/// Resume state; -1 once disposed.
		/// </summary>
		internal int agel;

		/// <summary>
		/// Instruction last yielded, returned by both Current getters.
		/// </summary>
		internal object agem;

		internal SeqBattle.MachinegunKickInfo agen;

		internal SeqBattle ageo;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agem;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agem;
			}
		}

		/// <summary>
		/// Reads and clears the state, then disposes agee only when suspended in state 2, the one
		/// resume point inside the loop over it; a second call finds -1 and does nothing.
		/// </summary>
		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			uint state = (uint)this.agel;
			this.agel = -1;
			switch (state) {
				case 0u: {
					return;
				}

				case 1u: {
					return;
				}

				case 3u: {
					return;
				}

				case 2u: {
					try {
					}
					finally {
						this.agee.Dispose();
					}
					return;
				}
			}
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Positions atkStatus for progress _t: a linear lerp from agei to agej plus a sideways
		/// swing along agek rotated by KMO_TURN_ROT, normalized and scaled by 20·sin(π·_t). The
		/// swing is 0 at _t 0 and 1 and peaks at 20 units at _t 0.5, so the path bows out yet ends
		/// on agej.
		/// </summary>
		internal void agep(float _t) {
			Vector3 basePos = NORVIRIX.Fade.Lerp(this.agei, this.agej, _t, NORVIRIX.Easing.Linear);
			Vector3 swing = Vector3Extensions.GetZRotated(this.agek, KMO_TURN_ROT).normalized * Mathf.Sin(Mathf.PI * _t) * 20f;
			this._spInfo.atkStatus.setNowPos(basePos + swing, true);
		}
	}

	/// <summary>
	/// Drop-and-impact sequence for a ButtDriveInfo skill: lands attacker and receiver together,
	/// plays impact effects and an aura fade, applies the final damage, and ends when the aura fade
	/// ends.
	/// </summary>
	private sealed class bfo : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.ButtDriveInfo _sklInfo;

		/// <summary>
		/// Aura scales captured before the fade, index-aligned with GassAuraEffectList.
		/// </summary>
		internal System.Collections.Generic.List<UnityEngine.Vector3> agpy;

		internal System.Collections.Generic.List<SeqBattle.SpSkillEffect<UnityEngine.GameObject>>.Enumerator agpz;

		internal SeqBattle.SpSkillEffect<UnityEngine.GameObject> agqa;

		internal UnityEngine.Vector3 agqb;

		/// <summary>
		/// Aura fade coroutine, yielded in state 3 so the iterator ends only when it completes.
		/// </summary>
		internal UnityEngine.Coroutine agqc;

		/// <summary>
		/// Receiver's skill damage before the final update; agqe holds the value after it.
		/// </summary>
		internal int agqd;

		internal int agqe;

		internal System.Collections.Generic.List<SeqBattle.SPHitInfo>.Enumerator agqf;

		internal SeqBattle.SPHitInfo agqg;

		internal int agqh;

		internal int agqi;

		internal object agqj;

		internal SeqBattle.ButtDriveInfo agqk;

		internal SeqBattle agql;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agqj;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agqj;
			}
		}

		/// <summary>
		/// State 0 waits one fixed update, state 1 lands both balls, state 2 plays the impact and
		/// starts the aura fade, state 3 applies damage and waits out the fade, and state 4 ends.
		/// The state is cleared to -1 on entry and set again only when a step yields.
		/// </summary>
		public bool MoveNext() {
			uint state = (uint)this.agqi;
			this.agqi = -1;
			switch (state) {
				case 0u: {
					this.agqj = YieldInstructionCache.WaitForFixedUpdate;
					this.agqi = 1;
					return true;
				}

				case 1u: {
					this.agql.StartCoroutine(this._sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
					this.agql.StartCoroutine(this._sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
					// Both balls fall together from an offset of 1000 to 0 over 0.3 s with QuadIn
					// easing, speeding up toward the ground; yielding the coroutine holds state 2
					// until they land.
					this.agqj = this.agql.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
						float offset = NikuEase.Lerp(1000f, 0f, t, NikuEase.EASING.QuadIn);
						this._sklInfo.atkBall.SetOffsetPos(Vector2.up * offset);
						this._sklInfo.rcvBall.SetOffsetPos(Vector2.up * offset);
					}, 0.3f, false));
					this.agqi = 2;
					return true;
				}

				case 2u: {
					Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
					this.agql.G_BoundEffect.SetBoundEx(50d, 0.1f, false, 15, false);
					GimicManager.Instance.SetGimicPrefab(this._sklInfo.rcvStatus.nowpos.x, this._sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
					this._sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
					this.agql._SetSkillHitEffect(this._sklInfo.atkId, this._sklInfo.rcvId, this._sklInfo.rcvStatus.nowpos, 0.25f, false, false, this._sklInfo.atkStatus, 1f, 1f, false);
					this.agql._StartSkillOnomatopoeia(this._sklInfo.atkId, 120f, 150f, false, 1f, 1f);
					// Captures each aura's scale first so the fade lerps from its own start value
					// to 1.6.
					this.agpy = new List<Vector3>();
					this.agpz = this._sklInfo.GassAuraEffectList.GetEnumerator();
					try {
						while (this.agpz.MoveNext()) {
							this.agqa = this.agpz.Current;
							this.agpy.Add(this.agqa.localScale);
						}
					}
					finally {
						this.agpz.Dispose();
					}
					this.agqb = new Vector3(1.6f, 1.6f, 1f);
					// Runs for 2 s and is not waited on here, so damage in state 3 lands 1 s into
					// it. GassAuraPanelList is read at GassAuraEffectList positions and needs at
					// least as many entries; null panels are skipped.
					this.agqc = this.agql.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
						for (int i = 0; i < this._sklInfo.GassAuraEffectList.Count; i++) {
							this._sklInfo.GassAuraEffectList[i].localScale = NikuEase.Lerp(this.agpy[i], this.agqb, t, NikuEase.EASING.QuintOut);
							if ((UnityEngine.Object)this._sklInfo.GassAuraPanelList[i] != (UnityEngine.Object)null) {
								this._sklInfo.GassAuraPanelList[i].alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.QuintOut);
							}
						}
					}, 2f, false));
					this.agqj = MonoBehaviourExtensions.WaitForFixedSeconds(this.agql, 1f);
					this.agqi = 3;
					return true;
				}

				case 3u: {
					// Adds and shows only the increase from this final hit: e.g. skill damage 300
					// before and 450 after the update adds 150 to totalDamage and pops up 150.
					this.agqd = this._sklInfo.rcvStatus.getSklDmage();
					this.agqe = (int)this.agql.ACTUAL_SP_UpdateDamageWithAddStatus(this._sklInfo.rcvId, this._sklInfo.atkId, this._sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
					this._sklInfo.totalDamage += this.agqe - this.agqd;
					this.agql.SetHitDmagePos(this._sklInfo.rcvId, this._sklInfo.atkId, this.agqe - this.agqd, false, false, true);
					this.agqf = this._sklInfo.targetList.GetEnumerator();
					try {
						while (this.agqf.MoveNext()) {
							this.agqg = this.agqf.Current;
							// Every other listed target gets a zero-damage update with the LAST
							// hit count type and a 0 popup; the receiver is skipped since it was
							// updated above.
							if (this.agqg.HitId != this._sklInfo.rcvId) {
								this.agqh = (int)this.agql.ACTUAL_SP_UpdateDamageWithAddStatus(this.agqg.HitId, this._sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
								this.agql.SetHitDmagePos(this.agqg.HitId, this._sklInfo.atkId, 0, false, false, true);
							}
						}
					}
					finally {
						this.agqf.Dispose();
					}
					// Waits out about the last second of the 2 s aura fade before finishing.
					this.agqj = this.agqc;
					this.agqi = 4;
					return true;
				}

				case 4u: {
					this.agqi = -1;
					break;
				}
			}
			return false;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			this.agqi = -1;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	private sealed partial class bgq : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.LoveKakizomeAttackInfo execInfo;

		/// <summary>
		/// Dictionary enumerator held while suspended in states 4 or 5 and released by Dispose.
		/// </summary>
		internal System.Collections.Generic.Dictionary<int, SeqBattle.LoveKakizomeAttackInfo.StrokeInfo>.Enumerator agxu;

		internal System.Collections.Generic.KeyValuePair<int, SeqBattle.LoveKakizomeAttackInfo.StrokeInfo> agxv;

		internal int agxw;

		/// <summary>
		/// Instruction last yielded, returned by both Current getters.
		/// </summary>
		internal object agxx;

		internal SeqBattle.LoveKakizomeAttackInfo agxy;

		internal SeqBattle agxz;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agxx;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.agxx;
			}
		}

		/// <summary>
		/// Only states 4 and 5 are inside the loop over agxu, so only they dispose it; the state
		/// becomes -1 first, so a second call does nothing.
		/// </summary>
		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			uint state = (uint)this.agxw;
			this.agxw = -1;
			switch (state) {
				case 0u: {
					return;
				}

				case 1u: {
					return;
				}

				case 2u: {
					return;
				}

				case 3u: {
					return;
				}

				case 4u:
				case 5u: {
					try {
					}
					finally {
						this.agxu.Dispose();
					}
					return;
				}

				case 6u: {
					return;
				}
			}
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	private sealed partial class bha : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.HumanBulletElbowDropInfo _sklInfo;

		/// <summary>
		/// List enumerator held while suspended in states 3 or 4.
		/// </summary>
		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahbg;

		internal ChrStatus ahbh;

		internal int ahbi;

		internal int ahbj;

		internal int ahbk;

		internal object ahbl;

		internal SeqBattle.HumanBulletElbowDropInfo ahbm;

		internal SeqBattle ahbn;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahbl;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahbl;
			}
		}

		/// <summary>
		/// Clears the state and disposes ahbg only from states 3 and 4; other states hold nothing
		/// to release.
		/// </summary>
		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			uint state = (uint)this.ahbk;
			this.ahbk = -1;
			switch (state) {
				case 0u: {
					return;
				}

				case 1u: {
					return;
				}

				case 2u: {
					return;
				}

				case 3u:
				case 4u: {
					try {
					}
					finally {
						this.ahbg.Dispose();
					}
					return;
				}
			}
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Screen transition for SubmarineModelInfo: flashes white, swaps background and filter under
	/// the flash according to _bgDispFlag, then fades the white out and deactivates it.
	/// </summary>
	private sealed class bhh : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.SubmarineModelInfo _spInfo;

		/// <summary>
		/// True shows BgEffect with the filter at alpha 0; false hides it, restores the filter to
		/// SprSpFilterBaseAlpha and resets each target's fill and offset.
		/// </summary>
		internal bool _bgDispFlag;

		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahdn;

		internal ChrStatus ahdo;

		internal int ahdp;

		internal object ahdq;

		internal SeqBattle.SubmarineModelInfo ahdr;

		internal bool ahds;

		internal SeqBattle ahdt;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahdq;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahdq;
			}
		}

		/// <summary>
		/// State 0 waits one fixed update, state 1 swaps the scene under full white, state 2 fades
		/// the white, state 3 deactivates it and ends.
		/// </summary>
		public bool MoveNext() {
			uint state = (uint)this.ahdp;
			this.ahdp = -1;
			switch (state) {
				case 0u: {
					this.ahdq = YieldInstructionCache.WaitForFixedUpdate;
					this.ahdp = 1;
					return true;
				}

				case 1u: {
					this._spInfo.WhiteFadeEffect.SetActive(true);
					this._spInfo.WhiteFadeEffect.script.alpha = 1f;
					SeqBattle.G_instance.G_SprSpFilterMD.alpha = (this._bgDispFlag ? 0f : this._spInfo.SprSpFilterBaseAlpha);
					this._spInfo.BgEffect.SetActive(this._bgDispFlag);
					// Target fill and offsets are reset only when leaving the background, while
					// the white cover hides the change.
					if (!this._bgDispFlag) {
						List<ChrStatus>.Enumerator charaEnumerator = this._spInfo.TargetCharaList.GetEnumerator();
						try {
							while (charaEnumerator.MoveNext()) {
								ChrStatus _cs = charaEnumerator.Current;
								this.ahdt.SubmarineFillSetting(_cs.chrBall, false);
								_cs.chrBall.ClrOffsetPos();
							}
						}
						finally {
							charaEnumerator.Dispose();
						}
					}
					// Keeps the white cover on screen for 0.2 s before fading it.
					this.ahdq = MonoBehaviourExtensions.WaitForFixedSeconds(this.ahdt, 0.2f);
					this.ahdp = 2;
					return true;
				}

				case 2u: {
					// White fades from 1 to 0 over 0.15 s with QuadIn; yielding the coroutine
					// delays deactivation in state 3 until it ends.
					this.ahdq = this.ahdt.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float t) {
						this._spInfo.WhiteFadeEffect.script.alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.QuadIn);
					}, 0.15f, false));
					this.ahdp = 3;
					return true;
				}

				case 3u: {
					this._spInfo.WhiteFadeEffect.SetActive(false);
					this.ahdp = -1;
					break;
				}
			}
			return false;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			this.ahdp = -1;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// After a 0.2 s delay, starts SubmarineModelSnek for every target character and yields
	/// WaitForCoroutineGroup over the collected coroutines.
	/// </summary>
	private sealed class bhi : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		/// <summary>
		/// Coroutines started in state 1, one per target, in TargetCharaList order.
		/// </summary>
		internal List<UnityEngine.Coroutine> ahdv;

		internal SeqBattle.SubmarineModelInfo _spInfo;

		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahdw;

		internal ChrStatus ahdx;

		internal int ahdy;

		internal object ahdz;

		internal SeqBattle.SubmarineModelInfo ahea;

		internal SeqBattle aheb;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahdz;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahdz;
			}
		}

		public bool MoveNext() {
			uint state = (uint)this.ahdy;
			this.ahdy = -1;
			switch (state) {
				case 0u: {
					this.ahdz = MonoBehaviourExtensions.WaitForFixedSeconds(this.aheb, 0.2f);
					this.ahdy = 1;
					return true;
				}

				case 1u: {
					this.ahdv = new List<UnityEngine.Coroutine>();
					List<ChrStatus>.Enumerator charaEnumerator = this._spInfo.TargetCharaList.GetEnumerator();
					try {
						while (charaEnumerator.MoveNext()) {
							ChrStatus _cs = charaEnumerator.Current;
							// Each coroutine starts in the same frame, so the targets animate side
							// by side rather than one after another.
							this.ahdv.Add(this.aheb.StartCoroutine(this.aheb.SubmarineModelSnek(this._spInfo, _cs)));
						}
					}
					finally {
						charaEnumerator.Dispose();
					}
					this.ahdz = MonoBehaviourExtensions.WaitForCoroutineGroup(this.aheb, this.ahdv);
					this.ahdy = 2;
					return true;
				}

				case 2u: {
					this.ahdy = -1;
					break;
				}
			}
			return false;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			this.ahdy = -1;
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	private sealed partial class bii : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.CharkhaStingInfo _sklInfo;

		/// <summary>
		/// List enumerator held while suspended in states 3 or 4.
		/// </summary>
		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahlt;

		internal ChrStatus ahlu;

		internal int ahlv;

		internal int ahlw;

		internal float ahlx;

		internal int ahly;

		internal object ahlz;

		internal SeqBattle.CharkhaStingInfo ahma;

		internal SeqBattle ahmb;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahlz;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahlz;
			}
		}

		/// <summary>
		/// Clears the state and disposes ahlt only from states 3 and 4; later calls find -1 and do
		/// nothing.
		/// </summary>
		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Dispose() {
			uint state = (uint)this.ahly;
			this.ahly = -1;
			switch (state) {
				case 0u: {
					return;
				}

				case 1u: {
					return;
				}

				case 2u: {
					return;
				}

				case 3u:
				case 4u: {
					try {
					}
					finally {
						this.ahlt.Dispose();
					}
					return;
				}
			}
		}

		[System.Diagnostics.DebuggerHiddenAttribute]
		public void Reset() {
			throw new System.NotSupportedException();
		}
	}

	private sealed partial class bim : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<object> {
		internal SeqBattle.CharkhaStingInfo _sklInfo;

		internal UnityEngine.Vector3 ahnk;

		internal UnityEngine.Vector3 ahnl;

		internal UnityEngine.Vector2 ahnm;

		internal UnityEngine.Vector2 ahnn;

		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahno;

		internal ChrStatus ahnp;

		internal int ahnq;

		internal float ahnr;

		internal System.Collections.Generic.List<ChrStatus>.Enumerator ahns;

		internal ChrStatus ahnt;

		internal int ahnu;

		internal bool ahnv;

		internal int ahnw;

		internal int ahnx;

		internal int ahny;

		internal int ahnz;

		internal int ahoa;

		/// <summary>
		/// Instruction last yielded, returned by both Current getters.
		/// </summary>
		internal object ahob;

		internal SeqBattle.CharkhaStingInfo ahoc;

		internal SeqBattle ahod;

		object System.Collections.Generic.IEnumerator<object>.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahob;
			}
		}

		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHiddenAttribute]
			get {
				return this.ahob;
			}
		}
	}
}
