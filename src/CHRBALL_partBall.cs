using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class ChrBall : UIPartsBase {

	//--------------------------------------------------
	public abstract partial class AcAttackVar {
		public Vector3 myPos { get{ return myStatus.nowpos; }}
		public float   mySize{ get{ return myStatus.sizeH; }}


		public virtual void Initialize( int _myChrId ){
			this.myChrId = _myChrId;
			this.myStatus = RingStatus.Instance.ChrList[ _myChrId ];
			this.myBall   = myStatus.chrBall;
			this.initialPos = myStatus.nowpos;
			int _chrComboValue = RingCashManager.GetCharaComboValueB( myStatus.chrid, myStatus.isBreakOn );
			// The combo rank is kept between 1 and 4 whatever value the cash manager returns.
			this.comboRank = Mathf.Clamp( _chrComboValue, 1, 4 );
		}
	}

	//============================================================
	// 必殺技用コルーチン

	//逆風突き処理
	IEnumerator _PuncheRushAnime(){

		yield return YieldInstructionCache.WaitForFixedUpdate;

		//plrの位置取得
		var plrRelPos = SeqBattle.GetCharaPosi( G_ObjIndex );
		//攻撃数計算
		var attackCount = RingCashManager.GetCharaComboValueB(
			G_ObjIndex,
			SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn
		);
		// The array size depends on the combo value for this call, with no clamp, so a combo value
		// of 0 gives no hits and only the 5 onomatope passes.
		Vector4[] eftPosAndFlickAngles = new Vector4[attackCount * 5];
		StartCoroutine( PlaySePunchRush(attackCount) );

		int k = 0;

		// Each entry of NIKU.ComboPunchePosRot must hold exactly 5 vectors, because the array is
		// sized attackCount * 5 and k fills it straight through. A longer entry overflows the
		// array, and a shorter one leaves zero vectors that later draw effects at the player
		// position.
		for( int _pazcnt = 0; _pazcnt < attackCount; _pazcnt++ ){
			foreach( Vector4 _posang in NIKU.ComboPunchePosRot[ _pazcnt ] ){
				eftPosAndFlickAngles[k] = _posang;
				k++;
			}
		}

		//シャッフル
		eftPosAndFlickAngles = NikuMath.ShuffleLogic(eftPosAndFlickAngles);

		int _coinAssistI = 0;
		float _coinAssistDir = DH_SPD_BULLET2NDDOWN;
		// There are 5 passes of attackCount hits each, which reads all attackCount * 5 shuffled
		// entries once. For example, attackCount 3 uses indices 0 to 14.
		for( int _pazz = 0; _pazz < 5 ; _pazz++ ){

			for( int _cntt = 0 ; _cntt < attackCount ; _cntt++ ){

				//エフェクト表示
				float _flickdx = eftPosAndFlickAngles[_coinAssistI].x;
				float _flickdy = eftPosAndFlickAngles[_coinAssistI].y;
				float _scal_f  = eftPosAndFlickAngles[_coinAssistI].w;
				float _angl_z  = eftPosAndFlickAngles[_coinAssistI].z;

				HitEffectManager.Instance.SetHitEffectPos (
					HitEffectManager.HIT_TYPE_STS.NEW_PUNCH,
					plrRelPos.x + _flickdx,
					plrRelPos.y + _flickdy,
					0.5f, 
					_scal_f,
					_angl_z, 
					1.0f, 1.0f,
					HitEffect.HIT_REGIST_MODE.COMMON
				);

				//本命攻撃
				SeqBattle.Instance._PuncheRushHitJudge( G_ObjIndex, new Vector2(plrRelPos.x + _flickdx,plrRelPos.y + _flickdy) );

				_coinAssistI++;

			}

			float _rdmPos_x = plrRelPos.x + _coinAssistDir;
			float _rdmPos_y = plrRelPos.y + (float)NikuMath.GetRandFloat(20.0f, -20.0f);
			HitEffectManager.Instance.SetHitEffectPos (
				HitEffectManager.HIT_TYPE_STS.ONOMATOPE_06,
				_rdmPos_x, _rdmPos_y, 0.55f, 
				0.0f, 0.0f,
				1.0f, 1.0f,
				HitEffect.HIT_REGIST_MODE.COMMON
			);

			yield return this.WaitForFixedSeconds( 0.25f );

			// The onomatope effect switches between the two sides of the player on each pass, at
			// +dir, -dir, +dir and so on.
			_coinAssistDir *= -1.0f;
		}
		
		//終端処理
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90.0d );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0.0d );
		SetOffsetRotZ(0, false);
		SeqBattle.ClrComboUse( G_ObjIndex );
		// Only this status bit is cleared. ClrComboUse above releases the combo before the fighter
		// goes back to the ready state.
		SeqBattle.ClrCharaStatus( G_ObjIndex, 0x00800000UL );
		SetConf(CONF_STS.CONF_READY, false);
	}

	IEnumerator _PoweredByMagnet(MagnetPowerInfo execInfo) {

		var _magnetBulletIdSet = new HashSet<int>();
		var magnetBulletList = new List<UnityEngine.Vector2>();
		Vector2 offsetBullet = UnityEngine.Vector2.zero;
		Vector2 calcOffset = UnityEngine.Vector2.zero;
		Vector2 targetPos = UnityEngine.Vector2.zero;

		var tmp = execInfo.offsetBullet;
		offsetBullet = new Vector2(
			tmp.x * (execInfo.isSu ? -1 : 1),
			tmp.y
		) * execInfo.myStatus.sizeH;

		// The loop runs createBulletNum + 1 times, so at least one bullet is always made.
		for( int _mgnBlNum = 0 ; _mgnBlNum < execInfo.createBulletNum + 1; _mgnBlNum++ ){			
			// offsetBullet / sizeH gives back the sign-adjusted offset. Without isSu, tmp = offset
			// * -n, so bullets sit at myPos, myPos - offset*sizeH, myPos - 2*offset*sizeH and so
			// on. For example, createBulletNum 2 gives three bullets at factors 0, -1 and -2.
			tmp = execInfo.offsetBullet - (offsetBullet / execInfo.myStatus.sizeH * (_mgnBlNum + 1));
			calcOffset = new Vector2(
				tmp.x * (execInfo.isSu ? -1 : 1),
				tmp.y
			) * execInfo.myStatus.sizeH;
			targetPos = execInfo.myPos + (Vector3)calcOffset;
			magnetBulletList.Add(targetPos);
		}

		execInfo.PowerEffect.SetActive(true);

		// Bullet ids here always start at 0 and count up, so these bullets take over ids 0 to
		// createBulletNum in BulletManager.
		int temporaryId = 0;
		foreach (var _v2 in magnetBulletList) {
			BulletManager.SetBulletPos(temporaryId, _v2);
			BulletManager.Instance.SetBulletActive(temporaryId);
			_magnetBulletIdSet.Add(temporaryId);
			temporaryId++;
		}

		// Enemies are gathered only after the bullets finish moving, so the range check uses
		// targets as they stand at that moment.
		yield return StartCoroutine(_BulletMove(execInfo));

		var inRangeIdList = SeqBattle.GetAllEnemyInRange(myStatus.nowpos2, 200.0f);

		var coroutineGroup = new List<Coroutine>();
		foreach (var _id in inRangeIdList) {
			var _tchr = SeqBattle.GetChrStatus(_id);

			// Only COM-controlled targets are filtered. A dead or LBoss COM target is skipped, and
			// any other target is always attacked.
			if(SeqBattle.ChkCharaCom(_id)) {
				//通常敵
				if( _tchr.getHitpoint() <= 0 ){continue;}
				//アンデッド
				if( _tchr.isLBoss ){continue;}
			}

			coroutineGroup.Add(StartCoroutine(MagnetAttackTarget(_id, _magnetBulletIdSet, execInfo)));
		}
		// The power effect stays on until every per-target attack has finished, plus 0.2 seconds.
		yield return this.WaitForCoroutineGroup(coroutineGroup);
		yield return new WaitForSeconds(0.2f);

		execInfo.PowerEffect.SetActive(false);
	}

	////////////////////////
	//ヴァンパイア
	IEnumerator _Vampirism_Attack(VampirismExecutionData execData) {
		execData.inRangeTargetIdList = SeqBattle.GetAllEnemyInRange(execData.myStatus.nowpos2, execData.Radius);

		var coroutineGroup = new List<Coroutine>();
		foreach (var _id in execData.inRangeTargetIdList) {
			var _tchr = SeqBattle.GetChrStatus(_id);

			if(SeqBattle.ChkCharaCom(_id) && _tchr.getHitpoint() <= 0 && _tchr.isLBoss) {
				continue;
			}

			coroutineGroup.Add(StartCoroutine(_Vampirism_AttackTarget(_tchr, execData)));
		}
		yield return this.WaitForCoroutineGroup(coroutineGroup);
	}

	////////////////////////
	//シルバースラッシュ
	IEnumerator SilverSlashAttack(SilverSlashInfo _execInfo) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		float AttackAngle = NikuMath.GetPoint2AngF( _execInfo.myPos, _execInfo.TargetPos );
		_execInfo.SwordEffect.localPosition = _execInfo.myPos;
		_execInfo.SwordEffect.localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
		_execInfo.SwordEffect.localScale    = new Vector3( _execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1.0f );
		_execInfo.SwordEffect.SetActive(true);
		int cnt = 0;
		int SilverSlashAnimNo = 1;
		var coroutineGroup = new List<Coroutine>();

		while(cnt < _execInfo.SlashMaxNum) {
			coroutineGroup.Add(StartCoroutine(_execInfo.SwordEffect.script.SwordAnimationStart(0.2f, !_execInfo.IsTargetOnRight)));

			// Slashes beyond the number of pooled effects still deal damage and move the ball, but
			// show no slash effect.
			if(cnt < _execInfo.SlashEffectList.Count) {
				_execInfo.SlashEffectList[cnt].localPosition = _execInfo.TargetPos;
				_execInfo.SlashEffectList[cnt].localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				_execInfo.SlashEffectList[cnt].localScale    = new Vector3( _execInfo.myStatus.chrScale, _execInfo.myStatus.chrScale, 1.0f );
				_execInfo.SlashEffectList[cnt].SetActive(true);
				_execInfo.SlashEffectList[cnt].script.SlashAnimationStart(SilverSlashAnimNo);
			}
			SilverSlashUpdateDamage(_execInfo);

			var startPos = _execInfo.myPos;

			coroutineGroup.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
				// The end point is worked out again on every frame, so the dash follows TargetPos
				// and TargetAngle if they change during the 0.2 second move.
				var endPos = (Vector3)(NikuMath.GetAng2Vect(_execInfo.attackDistance, _execInfo.TargetAngle)) + _execInfo.TargetPos;
				_execInfo.myStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear));
				SetPos(_execInfo.myPos);
				AttackAngle = NikuMath.GetPoint2AngF( _execInfo.myPos, _execInfo.TargetPos );
				_execInfo.SwordEffect.localPosition = _execInfo.myPos;
				_execInfo.SwordEffect.localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				// The lambda captures cnt. It still points at this slash because cnt is only
				// incremented after the group has been awaited.
				if(cnt < _execInfo.SlashEffectList.Count) {
					_execInfo.SlashEffectList[cnt].localPosition = _execInfo.TargetPos;
					_execInfo.SlashEffectList[cnt].localRotation = Quaternion.Euler( Vector3.forward * AttackAngle );
				}
			}, 0.2f)));

			yield return this.WaitForCoroutineGroup(coroutineGroup);

			cnt++;
			SilverSlashAnimNo++;
			// Slash animation numbers cycle from 1 to 5.
			if(SilverSlashAnimNo > 5) {
				SilverSlashAnimNo = 1;
			}
			// The group is cleared so that each slash only waits on its own two coroutines.
			coroutineGroup.Clear();
		}

		// 剣を鞘に戻す
		_execInfo.SwordEffect.SetActive(false);

		// スラッシュエフェクトを非表示
		foreach(var it in _execInfo.SlashEffectList) {
			it.SetActive(false);
		}
	}

	////////////////////////
	//怒涛の攻撃
	IEnumerator _FuryFight_Attack(FuryFightInfo execInfo) {
		var startPos = execInfo.myPos;
		float startAngle = 0;
		float tmpAngle = 0;

		//引く
		yield return StartCoroutine(RotateFurFight(0.4f, _t =>
		{
			tmpAngle = NikuEase.Lerp(startAngle, execInfo.PullBackAngle, _t, NikuEase.EASING.CubicOut);
			// The ball moves along a circle of radius sizeH around startPos, and its offset
			// matches the rotation angle.
			var newPos = Vector3Extensions.GetZRotated(Vector3.up, tmpAngle) * execInfo.myStatus.sizeH;
			execInfo.myBall.SetOffsetRotZ(tmpAngle, false);
			execInfo.myStatus.nowpos = startPos + newPos;
		}));

		//回転処理
		yield return StartCoroutine(RotateFurFight(1.2f, _t =>
		{
			// Both phases lerp from startAngle, which is 0, so the spin starts again from the
			// upright angle rather than from PullBackAngle.
			tmpAngle = NikuEase.Lerp(startAngle, execInfo.FuryFightAngle, _t, NikuEase.EASING.CubicIn);
			var newPos = Vector3Extensions.GetZRotated(Vector3.up, tmpAngle) * execInfo.myStatus.sizeH;
			execInfo.myBall.SetOffsetRotZ(tmpAngle, false);
			execInfo.myStatus.nowpos = startPos + newPos;
		}));
	}

	// 怒涛の攻撃の回転: _duration 秒かけて _update に 0..1 を渡す
	IEnumerator RotateFurFight(float _duration, System.Action<float> _update) {
		return NORVIRIX.Fade.FloatFade(_update, _duration);
	}

	////////////////////////
	//Cheer
	IEnumerator _Cheer(CheerInfo _execInfo) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 CheerPos = NikuMath.GetFarthestPostPos(_execInfo.myPos);

		_execInfo.TargetCursor = TargetAimManager.GetIdleObj(_execInfo.myChrId);
		if(_execInfo.TargetCursor != null) {
			_execInfo.TargetCursor.ManualActive();

			var cursorTransform = _execInfo.TargetCursor.transform;
			var cursorStartPos = _execInfo.myPos;
			var cursorEndPos = CheerPos;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => cursorTransform.localPosition = NikuEase.Lerp(cursorStartPos, cursorEndPos, _t, NikuEase.EASING.QuadOut), 0.4f));

			yield return this.WaitForFixedSeconds(0.2f);
		}

		// A cursor that is no longer active has already stopped, so Stop is only called while it
		// is still running.
		if(_execInfo.TargetCursor != null) {
			if(_execInfo.TargetCursor.IsActive) {
				_execInfo.TargetCursor.Stop();
			}
		}

		// The angle runs from CheerPos back toward the player, and it sets both the effect's
		// facing and the bullet row.
		float AttackAngle    = NikuMath.GetPoint2AngF( CheerPos, _execInfo.myPos );
		_execInfo.CheerEffect.localPosition = CheerPos;
		_execInfo.CheerEffect.localEulerAngles = Vector3.forward * AttackAngle;

		// When the x values are equal, the player counts as being on the right.
		bool _isPlrLocR = _execInfo.myPos.x >= CheerPos.x ? true : false;

		_execInfo.CheerEffect.script.SelectTextDisp(_isPlrLocR);

		_execInfo.CheerEffect.SetActive(true);

		int temporaryId = 0;
		foreach(var _id in _execInfo.BulletIdSet) {
			// Bullet n is placed 90*n units behind CheerPos along the attack angle, at 0, 90, 180
			// and so on, so the first bullet starts on CheerPos.
			Vector3 _offsetBullet = NikuMath.GetAng2Vect(90 * temporaryId, AttackAngle);
			BulletManager.SetBulletPos(_id, CheerPos - _offsetBullet);
			BulletManager.Instance.SetBulletActive(_id);
			temporaryId++;
		}

		yield return StartCoroutine(CheerTextMove(_execInfo, AttackAngle));
	}

	//自殺玉特殊技
	IEnumerator _SuicideDrop(SuicideDropInfo _execInfo) {

		yield return YieldInstructionCache.WaitForFixedUpdate;

		{
			_execInfo.CrackEffect.localPosition = _execInfo.myPos;
			// Between 90 and 270 degrees the crack points left, so Y is flipped to keep the art
			// from showing upside down.
			bool isRevX = 90f < _execInfo.CrackAngle && _execInfo.CrackAngle < 270f;
			// The X scale starts at 0, so the crack grows out from the ball as the fade below
			// lerps X to 1.
			_execInfo.CrackEffect.localScale    = new Vector3( 0.0f, isRevX ? -1.0f : 1.0f, 1.0f );

			_execInfo.CrackEffect.localEulerAngles = Vector3.forward * _execInfo.CrackAngle;

			_execInfo.CrackEffect.SetActive(true);

			foreach( var id in _execInfo.BulletIdSet ){
				BulletManager.SetBulletPos(id, _execInfo.myPos);
				BulletManager.Instance.SetBulletActive(id);
			}

			var srcRfpPos = new List<Vector2>();
			var startPos = (Vector2)_execInfo.myPos;
			// There are only two end points, one 320 units each way along the crack line. Bullet
			// index i reads srcRfpPos[i], so BulletIdSet must hold no more than two ids.
			srcRfpPos.Add( startPos + NikuMath.GetAng2Vect(320.0f, _execInfo.CrackAngle) );
			srcRfpPos.Add( startPos + NikuMath.GetAng2Vect(-320.0f, _execInfo.CrackAngle) );

			var startPosCrack = _execInfo.CrackEffect.localScale;
			var endPosCrack = new Vector3( 1.0f, isRevX ? -1.0f : 1.0f, 1.0f );
            // hitIds is shared across every frame of the fade, so the hit check can see which
            // targets have already been recorded during this drop.
            var hitIds = new List<int>();
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => 
            {
                _execInfo.CrackEffect.localScale = NikuEase.Lerp(startPosCrack, endPosCrack, _t, NikuEase.EASING.Linear);
                var idList = _execInfo.BulletIdSet.ToList();

                for(int i = 0; i < idList.Count(); i++) {
                    var id = idList[i];
                    BulletManager.SetBulletPos(id, (Vector2)NikuEase.Lerp(startPos, srcRfpPos[i], _t, NikuEase.EASING.Linear));
                    SeqBattle.Instance.ComboSuicideDropBulletHitCheck(_execInfo.myChrId,
                                                                      _execInfo.TargetId,
                                                                      id,
                                                                      DH_SPD_BULLET2NDDOWN,
                                                                      hitIds);
                }

            }, 0.17f));

		}


		// The bullets are stopped only after the 0.17 second sweep, so they stay at their end
		// points until then.
		foreach( var id in _execInfo.BulletIdSet ){
			BulletManager.StopBullet(id);
		}

		yield return this.WaitForFixedSeconds(0.2f);
	}

	//松風
	IEnumerator _Matsukaze(MatsukazeExecutionData execData) {
		execData.TargetIdList = SeqBattle.GetAllEnemyInRange(execData.myStatus.nowpos2, execData.Range);

		foreach(var id in execData.TargetIdList) {
			var targetStatus = SeqBattle.GetChrStatus(id);
			var attackStatus = NikuMath.CalcAttackPower(execData.myStatus, targetStatus, (int)execData.DefaultAttackPower);
			var damage = attackStatus.damage;

			var execInfo = new ExecInfo(targetStatus, damage);
			// The hit effect runs on its own, while the lightning is awaited, so targets are
			// struck one after another.
			StartCoroutine(_MatsukazeHitObject(execInfo));
			yield return StartCoroutine(_MatsukazeLightningStartObject(execInfo));
		}

		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90.0d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0d);
		SetOffsetRotZ(0, false);
		SetConf(CONF_STS.CONF_READY, false);

		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ChrStatus.CHR_USESTS_SPABLON | ChrStatus.CHR_USESTS_HIGHPRI));
	}
}
