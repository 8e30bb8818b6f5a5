/*
 * Runs the ChrBall coroutines for special moves. The magnet move lines up bullets, moves them,
 * then attacks enemies within 200 units in parallel. The cheer move slides a target cursor out,
 * aims an effect and places bullets near it. The suicide drop grows a crack effect while sweeping
 * bullets outward with hit checks. The last move hits each enemy in range in turn, then resets the
 * character to a waiting, motionless state. Each one yields to nested coroutines, so it should be
 * started with StartCoroutine and awaited.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class ChrBall : UIPartsBase {

	//============================================================
	// 必殺技用コルーチン

	IEnumerator _PoweredByMagnet(MagnetPowerInfo execInfo) {

		var _magnetBulletIdSet = new HashSet<int>();
		var magnetBulletList = new List<UnityEngine.Vector2>();
		Vector2 offsetBullet = UnityEngine.Vector2.zero;
		Vector2 calcOffset = UnityEngine.Vector2.zero;
		Vector2 targetPos = UnityEngine.Vector2.zero;

		// Mirrors the offset's x when isSu is set, then scales by sizeH; e.g. offset (2,1), sizeH
		// 10, isSu false gives (20,10).
		var tmp = execInfo.offsetBullet;
		offsetBullet = new Vector2(
			tmp.x * (execInfo.isSu ? -1 : 1),
			tmp.y
		) * execInfo.myStatus.sizeH;

		for( int _mgnBlNum = 0 ; _mgnBlNum < execInfo.createBulletNum + 1; _mgnBlNum++ ){			
			// Dividing by sizeH undoes that scaling, so with isSu false tmp is offset times -n:
			// bullet 0 sits at myPos, and bullet 1 sits at myPos minus (20,10) in the example
			// above.
			tmp = execInfo.offsetBullet - (offsetBullet / execInfo.myStatus.sizeH * (_mgnBlNum + 1));
			calcOffset = new Vector2(
				tmp.x * (execInfo.isSu ? -1 : 1),
				tmp.y
			) * execInfo.myStatus.sizeH;
			targetPos = execInfo.myPos + (Vector3)calcOffset;
			magnetBulletList.Add(targetPos);
		}

		execInfo.PowerEffect.SetActive(true);

		// Bullet ids are 0, 1, 2 and onward, one per position, and the same set is handed to every
		// target attack.
		int temporaryId = 0;
		foreach (var _v2 in magnetBulletList) {
			BulletManager.SetBulletPos(temporaryId, _v2);
			BulletManager.Instance.SetBulletActive(temporaryId);
			_magnetBulletIdSet.Add(temporaryId);
			temporaryId++;
		}

		yield return StartCoroutine(_BulletMove(execInfo));

		var inRangeIdList = SeqBattle.GetAllEnemyInRange(myStatus.nowpos2, 200.0f);

		var coroutineGroup = new List<Coroutine>();
		foreach (var _id in inRangeIdList) {
			var _tchr = SeqBattle.GetChrStatus(_id);

			// Only ids that ChkCharaCom accepts are filtered for zero hitpoints or isLBoss; every
			// other id in range is attacked.
			if(SeqBattle.ChkCharaCom(_id)) {
				//通常敵
				if( _tchr.getHitpoint() <= 0 ){continue;}
				//アンデッド
				if( _tchr.isLBoss ){continue;}
			}

			coroutineGroup.Add(StartCoroutine(MagnetAttackTarget(_id, _magnetBulletIdSet, execInfo)));
		}
		// All target attacks run at once, and the effect is hidden only after the last one
		// finishes and a further 0.2 seconds pass.
		yield return this.WaitForCoroutineGroup(coroutineGroup);
		yield return new WaitForSeconds(0.2f);

		execInfo.PowerEffect.SetActive(false);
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

		if(_execInfo.TargetCursor != null) {
			if(_execInfo.TargetCursor.IsActive) {
				_execInfo.TargetCursor.Stop();
			}
		}

		float AttackAngle    = NikuMath.GetPoint2AngF( CheerPos, _execInfo.myPos );
		_execInfo.CheerEffect.localPosition = CheerPos;
		_execInfo.CheerEffect.localEulerAngles = Vector3.forward * AttackAngle;

		// True when the character is at or right of the cheer point; it picks which text the
		// effect shows.
		bool _isPlrLocR = _execInfo.myPos.x >= CheerPos.x ? true : false;

		_execInfo.CheerEffect.script.SelectTextDisp(_isPlrLocR);

		_execInfo.CheerEffect.SetActive(true);

		int temporaryId = 0;
		foreach(var _id in _execInfo.BulletIdSet) {
			// The index times 90 is passed with the attack angle, so each bullet in the set gets
			// its own offset from the cheer point.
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
			// Angles strictly between 90 and 270 flip the Y scale, so 180 gives -1 and 90 gives 1.
			bool isRevX = 90f < _execInfo.CrackAngle && _execInfo.CrackAngle < 270f;
			// X scale starts at 0 and is faded to 1, which stretches the crack open over 0.17
			// seconds.
			_execInfo.CrackEffect.localScale    = new Vector3( 0.0f, isRevX ? -1.0f : 1.0f, 1.0f );

			_execInfo.CrackEffect.localEulerAngles = Vector3.forward * _execInfo.CrackAngle;

			_execInfo.CrackEffect.SetActive(true);

			foreach( var id in _execInfo.BulletIdSet ){
				BulletManager.SetBulletPos(id, _execInfo.myPos);
				BulletManager.Instance.SetBulletActive(id);
			}

			var srcRfpPos = new List<Vector2>();
			var startPos = (Vector2)_execInfo.myPos;
			// Two endpoints 320 units each way along the crack angle; the bullet at index i in the
			// set moves toward endpoint i.
			srcRfpPos.Add( startPos + NikuMath.GetAng2Vect(320.0f, _execInfo.CrackAngle) );
			srcRfpPos.Add( startPos + NikuMath.GetAng2Vect(-320.0f, _execInfo.CrackAngle) );

			var startPosCrack = _execInfo.CrackEffect.localScale;
			var endPosCrack = new Vector3( 1.0f, isRevX ? -1.0f : 1.0f, 1.0f );
            // One list is kept across every frame of the fade and passed to each hit check, so
            // hits are recorded over the whole sweep.
            var hitIds = new List<int>();
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => 
            {
                _execInfo.CrackEffect.localScale = NikuEase.Lerp(startPosCrack, endPosCrack, _t, NikuEase.EASING.Linear);
                // Taking a list gives indexed order matching the endpoint list.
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
			// The hit effect runs without waiting, while the lightning start is awaited, so
			// targets are handled one after another.
			StartCoroutine(_MatsukazeHitObject(execInfo));
			yield return StartCoroutine(_MatsukazeLightningStartObject(execInfo));
		}

		// Once every target is handled, the character returns to the wait pattern facing -90 with
		// zero speed, and its combo and status flags are cleared.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90.0d);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0d);
		SetOffsetRotZ(0, false);
		SetConf(CONF_STS.CONF_READY, false);

		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ChrStatus.CHR_USESTS_SPABLON | ChrStatus.CHR_USESTS_HIGHPRI));
	}
}
