/*
 * Builds the combo attacks of a ChrBall as Unity coroutines: a "SuguruBall" throw sequence with
 * its ball flight, area hit check and walk-back, the TrueShoulderTackle dash combo, and the setup
 * and forced-end path of CrossFireAttack. Each combo keeps its positions, statuses and spawned
 * effects in one info object, and the coroutines read and write that object in turn. For
 * TrueShoulderTackle and CrossFireAttack, a public SetCombo_ method builds the info, runs
 * Preparation at once and starts StartCombo. StartCombo waits one fixed update and then runs
 * ResourceSetup. On failure it waits 1.2 s before the end routine; on success it runs the phase
 * coroutines one after another. Movement is written back through ChrStatus.setNowPos, so the
 * battle logic follows the animated character.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Runs the throw from start to finish. The mini character tilts back and swings forward, the
	/// ball arcs up and the character hops, then the throw tilt fires and the ball is shot at the
	/// target. The character lands while the ball is still moving. After the arc and the shot both
	/// finish, the fart effect is placed on the target and the area hit is checked. A 2 s hold
	/// closes the routine.
	/// </summary>
	private IEnumerator _SuguruBall_Attack(SuguruBallInfo _execInfo)
	{
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		_execInfo.myBall.BackFireStop();
		_execInfo.ball.SetActive(true);
		_execInfo.miniChara.SetActive(true);
		_execInfo.miniChara.localPosition = _execInfo.myStatus.nowpos2;
		_execInfo.ball.script.InitBall(_execInfo.miniChara.transform.gameObject);
		_execInfo.ball.script.InitPos();
		_execInfo.myBall.SetBodyDispOFF();
		// True when the target is left of this character. Every side offset and tilt sign below is
		// mirrored by this flag.
		_execInfo.bIsEnemyLeft = _execInfo.myStatus.nowpos2.x > _execInfo.targetStatus.nowpos2.x;

		// The pivot sits sizeH below the character. At angle 0 the mini character lands exactly on
		// nowpos2, and any other angle swings it along an arc around this lower point.
		Vector2 pivot = _execInfo.myStatus.nowpos2 + Vector2.down*_execInfo.myStatus.sizeH;
		
		
		float targetAngle = 20;
		// Awaited, 0.2 s: tilts from 0 to 20 degrees with QuadIn. The ball's InitPos runs every
		// frame so it is reset while the character moves.
		yield return StartCoroutine(Fade.FloatFade(_t => {
			float now = NikuEase.Lerp(0f,targetAngle,_t,NikuEase.EASING.QuadIn);
			Vector2 nowPos = pivot + Vector2.up.GetRotated(now) * _execInfo.myStatus.sizeH;
			_execInfo.miniChara.localPosition = nowPos;
			_execInfo.miniChara.localEulerAngles = new Vector3(0.0f, 0.0f, now);
			_execInfo.ball.script.InitPos();
		},0.2f));
		//振りかぶり
		var throwBall = StartCoroutine(Fade.FloatFade(_t => {
			// Swings back from 20 to 0 degrees. This fade is not awaited, so it plays alongside
			// the ball arc started just below.
			float now = NikuEase.Lerp(targetAngle, 0f, _t, NikuEase.EASING.BackOut);
			Vector2 nowPos = pivot + Vector2.up.GetRotated(now) * _execInfo.myStatus.sizeH;
			Vector3 nowPos_3 = nowPos;
			_execInfo.miniChara.localPosition = nowPos_3;
			_execInfo.miniChara.localEulerAngles = new Vector3(0.0f, 0.0f, now);
		},0.2f));

		//玉飛ばし
		float high = 200f * _execInfo.myStatus.chrScale;
		
		Vector2 ballStartPos = _execInfo.ball.script.GetHandPos();
		// Side offset for the ball. With the target on the left it goes 50 units left; otherwise
		// it goes sizeH + 50 units right.
		Vector2 offsetSide = _execInfo.bIsEnemyLeft ? (Vector2.left * 50.0f) : (Vector2.right * (_execInfo.myStatus.sizeH + 50.0f));
		Vector2 offsetSideMinichara = _execInfo.bIsEnemyLeft ? (Vector2.left * 50.0f) : (Vector2.right * DH_MOVE_BULLET2NDDOWN);
		float ballTime = DH_SCA_1STDOWN;
		// Peak of the arc. With chrScale 1, high is 200, so the ball ends 200 units above the hand
		// plus the side offset.
		Vector2 ballTargetPos = ballStartPos + Vector2.up * high + offsetSide;
		var ballmovement = StartCoroutine(Fade.FloatFade(_t => {
			// Two full turns (720 degrees) over ballTime. X moves linearly while Y and the extra
			// scale follow the same wave curve.
			float now = NikuEase.Lerp(0f, 720, _t, NikuEase.EASING.Linear);
			float nowX = NikuEase.Lerp(ballStartPos.x, ballTargetPos.x , _t, NikuEase.EASING.Linear);
			float nowY = NikuEase.LerpWave(ballStartPos.y, ballTargetPos.y, _t, NikuEase.EASINGWAVE.QuadOutInWave,0.85f, 0);
			
			Vector2 now2 = NikuEase.LerpWave(Vector2.zero, new Vector2(0.5f,0.5f), _t, NikuEase.EASINGWAVE.QuadOutInWave, 0.85f, 0); //0/85でQuadOutになります。
			Vector2 nowPos = new Vector2(nowX, nowY);
			
			_execInfo.ball.localPosition = nowPos;
			_execInfo.ball.localScale = _execInfo.ballStartScale + now2;
			_execInfo.ball.localEulerAngles = new Vector3(0.0f, 0.0f, now);
		},ballTime));

		
		// Waits 0.3 s, which lets the 0.2 s swing finish before the hop begins.
		yield return this.WaitForFixedSeconds(0.3f);
		//ゆっくり跳ねる
		Vector2 StartJumpPos = _execInfo.miniChara.localPosition;
		// The hop rises half of high, e.g. 100 units at chrScale 1, plus the mini-character side
		// offset.
		Vector2 EndJumpPos = StartJumpPos + Vector2.up * high  * 0.5f + offsetSideMinichara;
		Vector2 jumpSScale = _execInfo.miniChara.localScale;
		// The character grows by 0.15 during the hop and the landing fade shrinks it back to
		// jumpSScale.
		Vector2 jumpEScale = jumpSScale + new Vector2(0.15f,0.15f);
		
		var jump = StartCoroutine(Fade.FloatFade(_t => {
			Vector2 now = NikuEase.Lerp(StartJumpPos, EndJumpPos, _t, NikuEase.EASING.QuadOut);
			Vector2 nowscale = NikuEase.Lerp(jumpSScale, jumpEScale, _t, NikuEase.EASING.QuadOut);
			_execInfo.miniChara.localPosition = now;
			_execInfo.miniChara.localScale = nowscale;

			// Only x is copied into the status and y stays at its current value, so the logical
			// position never leaves its ground line.
			_execInfo.myStatus.setNowPos(new Vector2(now.x, _execInfo.myStatus.nowpos2.y));

		},0.4f));

		// Waits 0.1 s, so the throw tilt starts while the 0.4 s hop is still running.
		yield return this.WaitForFixedSeconds(0.1f);
		//投げる
		targetAngle = 25 * (_execInfo.bIsEnemyLeft ? -1 : 1);
		StartCoroutine(Fade.FloatFade(_t => {
			float now = NikuEase.Lerp(0f,targetAngle,_t,NikuEase.EASING.QuadIn);
			_execInfo.miniChara.localEulerAngles = new Vector3(0.0f, 0.0f, now);
		},0.2f));

		yield return this.WaitForFixedSeconds(0.2f);
		// Called 0.2 s after the throw tilt began, using the ball's position at that moment.
		SeqBattle.Instance.SetComboHitSelectEffect(_execInfo.myChrId, _execInfo.targetStatus.chrid, _execInfo.ball.localPosition, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01);
		//帰り方（投げたとき
		var bitachi = StartCoroutine(Fade.FloatFade(_t => {
			// Snaps from the throw angle to the opposite side. With the target on the right this
			// goes from 25 to -20.
			float now = NikuEase.Lerp(targetAngle,(_execInfo.bIsEnemyLeft? 20 : -20),_t,NikuEase.EASING.QuartOut);
			_execInfo.miniChara.localEulerAngles = new Vector3(0.0f, 0.0f, now);
		},0.2f));
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27);
		// Not awaited here. The shot runs alongside the landing, and both are joined only through
		// the ballShoot handle further down.
		var ballShoot = StartCoroutine(_SuguruBall_BallMove(_execInfo));
		//着地
		Vector2 StartFallPos = _execInfo.miniChara.localPosition;
		// Lands back at the height the hop started from, but keeps the sideways x.
		// _SuguruBall_Return later walks the character back to initialPos.
		Vector2 EndFallPos = new Vector2(StartFallPos.x, StartJumpPos.y);
		var fall = StartCoroutine(Fade.FloatFade(_t => {
			Vector2 now = NikuEase.Lerp(StartFallPos, EndFallPos, _t, NikuEase.EASING.QuadIn);
			_execInfo.miniChara.localPosition = now;
			float deg = NikuEase.Lerp((_execInfo.bIsEnemyLeft? 10 : -10), 0f, _t, NikuEase.EASING.Linear);
			_execInfo.miniChara.localEulerAngles = new Vector3(0.0f, 0.0f, deg);
			Vector2 nowscale = NikuEase.Lerp(jumpEScale, jumpSScale, _t, NikuEase.EASING.QuadOut);
			_execInfo.miniChara.localScale = nowscale;

		},0.2f));
		// Only the arc and the shot are awaited. The hop, tilt and landing fades may still be
		// running at this point.
		yield return ballmovement;
		yield return ballShoot;
		_execInfo.fart.localPosition = _execInfo.targetStatus.nowpos2;
		_execInfo.fart.SetActive(true);
		// The hit check runs only after the ball has reached the target.
		_SuguruBall_checkHit(_execInfo);
		yield return this.WaitForFixedSeconds(2f);
		
	
	}	
	/// <summary>
	/// Moves the ball in a straight line from where the arc left it to the target's position. It
	/// then plays SE_28, spawns the combo hit effect at the target and hides the ball.
	/// </summary>
	private IEnumerator _SuguruBall_BallMove(SuguruBallInfo _execInfo)
	{
		Vector2 startPos = _execInfo.ball.localPosition;
		Vector2 endPos = _execInfo.targetStatus.nowpos2;
		// Duration is proportional to distance, with 0.2 s per 200 units, clamped to 0.1 to 0.5 s.
		// At 300 units this gives 0.3 s; at 50 units the raw 0.05 s is raised to 0.1 s; at 1000
		// units it is capped at 0.5 s.
		float tSpeed = Mathf.Clamp(Vector2.Distance(startPos, endPos) / 200f * 0.2f, 0.1f, 0.5f);
		yield return StartCoroutine(Fade.FloatFade(_t => {
			Vector2 now = NikuEase.Lerp(startPos,endPos,_t,NikuEase.EASING.Linear);
			_execInfo.ball.localPosition = now;
		},tSpeed));
		
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		SeqBattle.Instance.SetComboHitEffect(_execInfo.myStatus.chrid, _execInfo.targetStatus.chrid, _execInfo.targetStatus.nowpos2, false, _execInfo.targetStatus);
		
		
		_execInfo.ball.SetActive(false);
	}

	/// <summary>
	/// Collects the enemy infos within 150 units of the target's position. This character's own id
	/// and every status whose isTargetChr is false are skipped, and each remaining status gets
	/// _SuguruBallHit.
	/// </summary>
	private void _SuguruBall_checkHit(SuguruBallInfo _execInfo)
	{
		List<SeqBattle.SimpleHitInformation> list = SeqBattle.GetAllEnemyInfoInRange(_execInfo.myChrId, _execInfo.targetStatus.nowpos2, 150f, true, true);
		list.ForEach(getinfo => {
			ChrStatus status = getinfo.RcvStatus;
			int objId = status.chrid;
			if (objId == _execInfo.myChrId)
			{
				return;
			}
			if(status.isTargetChr() == false)
			{
				return;
			}
			SeqBattle.Instance._SuguruBallHit(_execInfo.myChrId, status);
		});	
	}
	/// <summary>
	/// After one fixed update, slides the mini character linearly back to initialPos over 0.2 s.
	/// The status x follows it the whole way.
	/// </summary>
	private IEnumerator _SuguruBall_Return(SuguruBallInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 StartPos = _execInfo.miniChara.localPosition;
		Vector2 EndPos = _execInfo.initialPos;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			Vector2 now = NikuEase.Lerp(StartPos, EndPos, _t, NikuEase.EASING.Linear);
			_execInfo.miniChara.localPosition = now;
			_execInfo.myStatus.setNowPos(new Vector2(now.x, _execInfo.myStatus.nowpos2.y));
		},0.2f));
		
	}


	public void SetCombo_TrueShoulderTackle()
	{
		// The target is the nearest attack target to this character's position. It can be null,
		// and ResourceSetup then fails the combo.
		TrueShoulderTackleInfo execInfo = new TrueShoulderTackleInfo(G_ObjIndex, SeqBattle.GetNearestAttackTarget(SeqBattle.GetChrStatus(G_ObjIndex).nowpos2));
		// Preparation runs synchronously, so counters and the high-priority flag are set before
		// the coroutine's first fixed-update wait.
		_TrueShoulderTackle_Preparation(execInfo);
		this.StartCoroutine(_TrueShoulderTackle_StartCombo(execInfo));
	}

	private IEnumerator _TrueShoulderTackle_StartCombo(TrueShoulderTackleInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// When setup fails, every effect already created stays on the info object, and
		// _TrueShoulderTackleEndCombo destroys whatever is non-null.
		if(!_TrueShoulderTackle_ResourceSetup(_execInfo))
		{
			yield return _TrueShoulderTackle_ForceEndCombo(_execInfo);
			yield break;
		}

		yield return StartCoroutine(_TrueShoulderTackle_Ready(_execInfo));
		yield return StartCoroutine(_TrueShoulderTackle_Attack(_execInfo));
		yield return StartCoroutine(_TrueShoulderTackle_Return(_execInfo));
		
		_TrueShoulderTackleEndCombo(_execInfo);
		
	}

	/// <summary>
	/// Zeroes the move wait and attack-combo counters, and sets CHR_USESTS_HIGHPRI, which
	/// _TrueShoulderTackleEndCombo clears again.
	/// </summary>
	private void _TrueShoulderTackle_Preparation(TrueShoulderTackleInfo _execInfo)
	{
		this.G_MoveWait = 0;
		this.G_AtkComCnt = 0;
		this.G_AtkComFrame = 0;
		this.G_AtkComIndex = 0;
		_execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
		this.SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Returns false at the first missing piece, checking in order: no target, then the
	/// after-image, then the blow effect. Effects created before that failure are not released
	/// here.
	/// </summary>
	private bool _TrueShoulderTackle_ResourceSetup(TrueShoulderTackleInfo _execInfo)
	{

		//作るよ
		if(_execInfo.targetStatus == null)
		{
			return false;
		}
		_execInfo.zanzou = new ComboSkillEffect<CommonAfterImage>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Common, "AfterImage");
		//準備できたか？
		if(!_execInfo.zanzou.isPreparationOk || _execInfo.zanzou.script == null)
		{
			return false;
		}
		_execInfo.blow = new ComboSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "Blow");
		//準備できたか？
		if(!_execInfo.blow.isPreparationOk)
		{
			return false;
		}
		//色を変えたいのでScriptのMaterialOnのindex違くないと色の変更が行われないしておく
		_execInfo.zanzou.script.Initialize(_execInfo.myStatus, 0.040f, 0.20f, DH_SCA_1STDOWN);
		// Magenta is assigned here and again when the dash starts.
		_execInfo.zanzou.script.AfterImageColor = Color.magenta;
		_execInfo.zanzou.script.RenderQueue = 3800; //ここで指定しないとカタログに行けない…オブジェクト系のRenderQueue3800だからな…

		return true;
	}

	/// <summary>
	/// The failure path waits 1.2 s and then runs the same end routine as a finished combo.
	/// </summary>
	private IEnumerator _TrueShoulderTackle_ForceEndCombo(TrueShoulderTackleInfo _execInfo)
	{
		yield return this.WaitForFixedSeconds(1.2f);
		_TrueShoulderTackleEndCombo(_execInfo);
	}

	/// <summary>
	/// Frees whichever effects exist and puts the character back to a wait pose at direction -90
	/// with speed 0. It also clears the body rotation set during Ready and the combo-use mark,
	/// returns to idle, drops both status flags and sets CONF_READY.
	/// </summary>
	private void _TrueShoulderTackleEndCombo(TrueShoulderTackleInfo _execInfo)
	{
		//コンボは終了
		if(_execInfo.zanzou != null)
		{
			_execInfo.zanzou.SafeDestroy();
		}
		if(_execInfo.blow != null)
		{
			_execInfo.blow.SafeDestroy();
		}
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0);
		_execInfo.myBall.SetOffsetRotZ(0, false);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		this.ChgChrIdleON();

		_execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		_execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Scans every character in the ring's ChrList, skipping itself and non-targets. A hit lands
	/// when the center distance minus the target's sizeH is at most twice mySize. For example, with
	/// mySize 40 and sizeH 60, anything within 140 units of curPos is hit.
	/// </summary>
	private void _TrueShoulderTackle_CheckHit(TrueShoulderTackleInfo _execInfo, Vector2 curPos)
	{
		var HitArea = SeqBattle.Instance.RingStatus;
		HitArea.ChrList.ForEach(checkStatus => {
			int objId = checkStatus.chrid;
			if(objId == _execInfo.myChrId)
			{
				return;
			}
			if(checkStatus.isTargetChr() == false)
			{
				return;
			}
			//半径分くらいあったら打つ（結構余裕もたせて打ってる
			var length = Vector2.Distance(checkStatus.nowpos, curPos);
			if((length - checkStatus.sizeH) <= _execInfo.mySize * 2)
			{
				SeqBattle.Instance._TrueShoulderTackleHit(_execInfo.myChrId, checkStatus, SeId.SE_20, false, 2);
				return;
			}
		});
	}
	
	/// <summary>
	/// Attaches an aim marker to the target and switches to the attack pose. For 0.5 s, while the
	/// target is alive, it recomputes the angle toward the target each frame, turns the body to
	/// angle + 90 and keeps the marker on the target. The last angle is what Attack, Shindo and the
	/// blow effect use.
	/// </summary>
	private IEnumerator _TrueShoulderTackle_Ready(TrueShoulderTackleInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_execInfo.target = TargetAimManager.GetIdleObj(_execInfo.targetStatus.chrid);
		_execInfo.target.transform.localPosition = _execInfo.targetStatus.nowpos2;
		_execInfo.target.ManualActive();
		SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
		yield return StartCoroutine(Fade.FloatFade(_t =>
		{
			if(_execInfo.targetStatus.isEnemyAlive)
			{
				Vector2 targetPos = _execInfo.targetStatus.nowpos2;
				_execInfo.angle = (targetPos - _execInfo.myStatus.nowpos2).GetAngleZ();
				_execInfo.myBall.SetOffsetRotZ(_execInfo.angle + 90, false);
				_execInfo.target.transform.localPosition = _execInfo.targetStatus.nowpos2;
			}
		},0.5f));
	}

	private IEnumerator _TrueShoulderTackle_Attack(TrueShoulderTackleInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Both end points are taken once, so the dash does not track a target that moves during
		// it.
		Vector2 startPos = _execInfo.myStatus.nowpos2;
		Vector2 targetPos = _execInfo.targetStatus.nowpos2;
		// The dash stops offset units short of the target along the approach direction.
		Vector2 offSet = (targetPos - startPos).normalized * _execInfo.offset;

		_execInfo.zanzou.SetActive(true);
		_execInfo.zanzou.script.Play();
		_execInfo.zanzou.script.AfterImageColor = Color.magenta;
		_TrueShoulderTackle_StartFire();
		// Duration is 0.2 s × 600 / distance, clamped to 0.05 to 0.2 s, so longer dashes take less
		// time. At 1200 units it is 0.1 s; at 300 units the raw 0.4 s is capped at 0.2 s.
		float time = Mathf.Clamp(0.2f * (600f / Vector2.Distance(startPos, targetPos)), 0.05f, 0.2f);
		yield return StartCoroutine(Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos,targetPos - offSet,_t,NikuEase.EASING.QuadOut));
		},time));						
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_01,_execInfo.targetStatus.nowpos2.x,_execInfo.targetStatus.nowpos2.y,0.5f,DH_SCA_1STDOWN,DH_SCA_1STDOWN,1.00f,1.00f,HitEffect.HIT_REGIST_MODE.COMMON);
		_execInfo.zanzou.script.Stop(false);
		_execInfo.target.Stop();
		StopComboRariat();
		SeqBattle.Instance._TrueShoulderTackleHit(_execInfo.myChrId, _execInfo.targetStatus, SeId.SE_28, true, 5);

		// The shake is started without waiting. The blow particle appears 0.1 s into it and its
		// area hit lands at 0.3 s, and only then is the shake awaited.
		var shindo = StartCoroutine(_TrueShoulderTackle_Shindo(_execInfo, 1.5f, 5f));
		
		yield return this.WaitForFixedSeconds(0.1f);
		_TrueShoulderTackle_ShowParticle(_execInfo);
		yield return this.WaitForFixedSeconds(0.2f);
		_TrueShoulderTackle_CheckBlowHit(_execInfo);
		yield return shindo;
	}
	private void _TrueShoulderTackle_StartFire()
	{
		// The level index is the combo value minus one, clamped to 0 to 3, so a value of 0 and a
		// value of 1 both give level 0.
		int lvIndex = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) - 1;
		lvIndex = Mathf.Clamp(lvIndex, 0, 3);
		HeroAttribute attr = RingCashManager.GetCharaAttribute(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		// Four lariat effects per attribute. For attribute 2 at combo value 3, the effect is
		// FRIEND_LARIATLV1 + 4 + 2.
		StartComboRariat(PART_EFC.FRIEND_LARIATLV1 + ((int)attr -1) * 4 + lvIndex, 180);
	}

	/// <summary>
	/// Shows the blow effect on the target, rotated to the dash angle from Ready.
	/// </summary>
	private void _TrueShoulderTackle_ShowParticle(TrueShoulderTackleInfo _execInfo)
	{
		_execInfo.blow.SetActive(true);
		_execInfo.blow.localEulerAngles = new Vector3(0, 0, _execInfo.angle);
		_execInfo.blow.localPosition = _execInfo.targetStatus.nowpos2;
	}
	/// <summary>
	/// Merges three hit lists around the blow point: a fan facing the dash angle and two line areas
	/// pointing at angle + 90 and angle - 90. Each status in the merged list that is not this
	/// character and passes isTargetChr gets a _TrueShoulderTackleHit with SE_20.
	/// </summary>
	private void _TrueShoulderTackle_CheckBlowHit(TrueShoulderTackleInfo _execInfo)
	{
		float angle = 120f;
		Vector2 curPos = (Vector2)_execInfo.blow.localPosition;

		var FanShapedArea = SeqBattle.GetAllEnemyInfoInFanShapedArea(_execInfo.targetStatus.chrid, curPos, Vector2.right.GetRotated(_execInfo.angle), DH_SPD_BULLET2NDDOWN,350,false,true,true);
		var FeelerArea = SeqBattle.GetAllEnemyInfoInLineArea(_execInfo.myStatus, curPos, 150, angle, Vector2.right.GetRotated(_execInfo.angle + 90), true, true, true);
		var FeelerArea2 = SeqBattle.GetAllEnemyInfoInLineArea(_execInfo.myStatus, curPos, 150, angle, Vector2.right.GetRotated(_execInfo.angle - 90), true, true, true);
		FanShapedArea.AddRange(FeelerArea);
		FanShapedArea.AddRange(FeelerArea2);
		FanShapedArea.ForEach(hitInfo =>{
			ChrStatus status = hitInfo.RcvStatus;
			int objId = status.chrid;
			if(objId == _execInfo.myChrId)
			{
				return;
			}
			if(status.isTargetChr() == false)
			{
				return;
			}
			SeqBattle.Instance._TrueShoulderTackleHit(_execInfo.myChrId, status, SeId.SE_20, false, 2);
		});
	}

	/// <summary>
	/// For the given time, shakes this character's ball sideways between +5 and -5. While the
	/// target lives, it also pins this character offset units behind the target along the stored
	/// angle. During the shake it fires explode_count - 1 bursts, then waits for the shake to end
	/// and clears the offset.
	/// </summary>
	private IEnumerator _TrueShoulderTackle_Shindo(TrueShoulderTackleInfo _execInfo, float time, float explode_count)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		//ぶるぶる
		var coroutine = StartCoroutine(Fade.FloatFade(_t => {
			float nowX = NikuEase.LerpWave(5f, -5f, _t, NikuEase.EASINGWAVE.LinearWave, 10.25f, 0);
			_execInfo.myBall.SetOffsetPos(new Vector2(nowX,0));
			if(_execInfo.targetStatus.isEnemyAlive)
			{
				Vector2 targetPos = _execInfo.targetStatus.nowpos2;
				Vector2 offSet = (Vector2.right.GetRotated(_execInfo.angle) * _execInfo.offset);
				_execInfo.myStatus.setNowPos(targetPos - offSet);
			}
		},time));
		// With time 1.5 and explode_count 5, delayTime is 0.3 s, giving 4 bursts at 0.3, 0.6, 0.9
		// and 1.2 s.
		float delayTime = time / explode_count;
		for(int i = 0; i < explode_count -1; ++i)
		{
			yield return this.WaitForFixedSeconds(delayTime);
			// Int overloads of Random.Range exclude the maximum, so the angle is 1 to 359 degrees
			// and the distance from the target is 1 to 49 units.
			float randomAngle = UnityEngine.Random.Range(1, 360);
			float randomOffset = UnityEngine.Random.Range(1, 50);
			Vector2 pos = _execInfo.targetStatus.nowpos2 + (Vector2.right.GetRotated(randomAngle) * randomOffset);
			SeqBattle.Instance.SetComboHitEffect(_execInfo.myChrId, _execInfo.targetStatus.chrid, pos, false, _execInfo.targetStatus);
			// Each burst also knocks the target back and plays SE_20.
			_execInfo.targetStatus.chrBall.SetKnockBack();
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
		}
		yield return coroutine;		
		_execInfo.myBall.SetOffsetPos(Vector2.zero);
	}


	/// <summary>
	/// Slides the status from myPos to initialPos in a straight line over 0.15 s.
	/// </summary>
	private IEnumerator _TrueShoulderTackle_Return(TrueShoulderTackleInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startPos = _execInfo.myPos;
		Vector3 endPos = _execInfo.initialPos;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
		},0.15f));
	}
	
	public void SetCombo_CrossFireAttack()
	{
		// The info is built from this character's index only, so no target is chosen at this
		// point.
		CrossFireAttackInfo execInfo = new CrossFireAttackInfo(G_ObjIndex);
		_CrossFireAttack_Preparation(execInfo);
		this.StartCoroutine(_CrossFireAttack_StartCombo(execInfo));
	}

	/// <summary>
	/// Same start pattern as TrueShoulderTackle: one fixed-update wait, resource setup, then Ready
	/// and Attack, with no return phase before _CrossFireAttack_EndCombo.
	/// </summary>
	private IEnumerator _CrossFireAttack_StartCombo(CrossFireAttackInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(!_CrossFireAttack_ResourceSetup(_execInfo))
		{
			yield return _CrossFireAttack_ForceEndCombo(_execInfo);
			yield break;
		}

		yield return StartCoroutine(_CrossFireAttack_Ready(_execInfo));
		yield return StartCoroutine(_CrossFireAttack_Attack(_execInfo));
		_CrossFireAttack_EndCombo(_execInfo);
	}

	/// <summary>
	/// Same counter reset, high-priority flag and CONF_GENERALCOMBOWAIT setting as the
	/// TrueShoulderTackle preparation.
	/// </summary>
	private void _CrossFireAttack_Preparation(CrossFireAttackInfo _execInfo)
	{
		this.G_MoveWait = 0;
		this.G_AtkComCnt = 0;
		this.G_AtkComFrame = 0;
		this.G_AtkComIndex = 0;
		_execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
		this.SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Creates the BrokenJR figure and zanzouNumber after-images of the same prefab, then does the
	/// same for BuffaloMan. It returns false at the first effect that fails, and the after-images
	/// added before that stay in their lists.
	/// </summary>
	private bool _CrossFireAttack_ResourceSetup(CrossFireAttackInfo _execInfo)
	{

		//イテレータ内で取得するとキモいので外に出す

		//作るよ
		_execInfo.BrokenJr = new ComboSkillEffect<CrossFire_MiniChara>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "BrokenJR");
		//準備できたか？
		if(!_execInfo.BrokenJr.isPreparationOk || _execInfo.BrokenJr.script == null)
		{
			return false;
		}
		
		//一応大きさをここでいじっておく。
		//chrScale == 1.0fの比較的変身前の大きさと近しい画像サイズでいじる。
		//ベーススケールは 最終的に 0.75f(小玉）, 1.00f (大玉）別々で持たせたいので、 そのスケール 
		//各キャラクター差を作るためにいじっている。どちらかといえば、キャラクターのためのScaleという印象。

		_execInfo.BrokenJr.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale * 0.85f;
		
		//ここで残像だよ
		for(int index = 0; index < _execInfo.zanzouNumber; index++)
		{
			var newZanzou = new ComboSkillEffect<CrossFire_MiniChara>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "BrokenJR");
			if(!newZanzou.isPreparationOk || newZanzou.script == null)
			{
				return false;
			}
			//一応大きさをここでいじっておく。
			newZanzou.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale * 0.85f;
			// Each later after-image is 0.3 less opaque. If zanzouAlphaStart were 0.9, three
			// after-images would get 0.9, 0.6 and 0.3.
			newZanzou.script.changeAlpha(_execInfo.zanzouAlphaStart - 0.3f * index);
			//Listに格納。
			_execInfo.BrokenJrZanzou.Add(newZanzou);
		}	
		
		
		_execInfo.BuffaloMan = new ComboSkillEffect<CrossFire_MiniChara>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "BuffaloMan");
		//準備できたか？
		if(!_execInfo.BuffaloMan.isPreparationOk || _execInfo.BuffaloMan.script == null)
		{
			return false;
		}
		//一応大きさをここでいじっておく。
		//chrScale == 1.0fの比較的変身前の大きさと近しい画像サイズでいじる。
		//ベーススケールは 最終的に 0.75f(小玉）, 1.00f (大玉）別々で持たせたいので、 そのスケール 
		//各キャラクター差を作るためにいじっている。どちらかといえば、キャラクターのためのScaleという印象。

		_execInfo.BuffaloMan.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale * 0.85f;
		
		//ここで残像だよ
		for(int index = 0; index < _execInfo.zanzouNumber; index++)
		{
			var newZanzou = new ComboSkillEffect<CrossFire_MiniChara>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Other, "BuffaloMan");
			if(!newZanzou.isPreparationOk || newZanzou.script == null)
			{
				return false;
			}
			//一応大きさをここでいじっておく。
			newZanzou.localScale = Vector3.one * 0.56f * 0.7f * _execInfo.myStatus.chrScale * 0.85f;
			newZanzou.script.changeAlpha(_execInfo.zanzouAlphaStart - 0.3f * index);
			//Listに格納。
			_execInfo.BuffaloManZanzou.Add(newZanzou);
		}

		return true;
	}

	/// <summary>
	/// The failure path waits 1.2 s before running _CrossFireAttack_EndCombo, matching the
	/// TrueShoulderTackle failure path.
	/// </summary>
	private IEnumerator _CrossFireAttack_ForceEndCombo(CrossFireAttackInfo _execInfo)
	{
		yield return this.WaitForFixedSeconds(1.2f);
		_CrossFireAttack_EndCombo(_execInfo);
	}
}
