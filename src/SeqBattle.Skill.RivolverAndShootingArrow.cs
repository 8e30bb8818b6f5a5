/*
 * Stages special skills inside the battle sequence, using the shared slots G_SklUseID and
 * G_SklHitID, the 20-entry G_Ring.ChrList and the matching G_ChrBall views. The one-on-one
 * coroutine lifts the target, waits for the cut-in, bounces and spins it, launches it up and drops
 * it back, applies damage, then restores display and ends the turn. RivolverFin and DoubleDragon
 * share that path and differ only in the whirlwind effect and in when the transformed user object
 * is released. The arrow start sets the shot direction and hands off to spMobAnaCast.
 * _SABulletHitChk is the per-bullet hit test that fills _sa_hit_ids and adds into a caller-owned
 * damage total.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Expects G_SklUseID and G_SklHitID to be set already. Status flags set on both characters,
	/// SortFlag and the hidden displays are only restored at the end, so the coroutine must run to
	/// completion.
	/// </summary>
	private IEnumerator _PhaseSP_RIVOLVER()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ChrBall EnBall = G_ChrBall[G_SklHitID];
		ChrBall MyBall = G_ChrBall[G_SklUseID];
		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
		ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
		// Fetched once here and spawned on the target at the first impact.
		GameObject _common_effect = this._GetSpCommonEffectPrefab(_blood_effect_name);

		GameObject whirlwindAsset = null;
		// Only DoubleDragon loads a whirlwind prefab; for other types it stays null and the spawn
		// after the spin is skipped.
		switch(this.G_SkillType1)
		{
		case SpecialData.Type.RivolverFin:
			break;
		case SpecialData.Type.DoubleDragon:
			whirlwindAsset = this._GetSpOtherEffectPrefab("EFF","1");
			break;
		}
		// Hidden for the whole sequence and shown again near the end.
		MyBall.SetBatStatusEffectBaseDisp(false, true);

		// 弱点HIT判定
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
		// ダメージ算出
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

		// フラグ:特攻モード
		MySts.setStatusFlag(134217728ul);
		// The same flag value is cleared on both characters just before the turn ends.
		EnSts.setStatusFlag(134217728ul);

		MyBall.BackFireOFF();
		// Stays false until the cleanup step sets it back to true.
		SortFlag = false;

		Vector3 EnPos = EnSts.nowpos;
		Vector3 MyPos = MySts.nowpos;
		RingCamera.ZoomInFree(EnPos.x, EnPos.y, 0.25f);

		// 敵を少し持ち上げる
		Vector3 _sklhit_frontpos = new Vector3(MyPos.x, MyPos.y+(MySts.sizeH*1.2f),EnPos.z);

		// Moves the target over 0.2s from its position to a point 1.2 body heights above the user,
		// keeping the target's own z.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			EnSts.setNowPos(NORVIRIX.Fade.Lerp(EnPos,_sklhit_frontpos,_t,NORVIRIX.Easing.Linear),false);
		},0.2f));

		// 敵の表示優先度を上げる
		MyBall.SetPriority(852);
		// The two balls trade the values 852 and 812 at each stage, so this order flips again
		// after the cut-in and after the launch.
		EnBall.SetPriority(812);

		// カットインが表示可能かチェックする
		while(!_StartCutin(0, true)){
			// Polls every fixed update with no timeout until a cut-in can start; the next loop
			// likewise waits until it has finished.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// カットインが終了したかチェックする
		while(!this._WaitCutinEnd()){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		EnBall.ChgChrIdleOFF();
		MyBall.ChgChrIdleOFF();

		// Returns null when no skill prefab exists, and that null is what later reaches
		// _DeformationRelease.
		GameObject _obj = this._transformRivolver();
		// 敵にいる謎エフェクトを消す
		AnotherEffectsDispOnOff(false, new List<int>(new []{G_SklHitID}), true);

		// 敵の表示優先度を上げる
		MyBall.SetPriority(812);
		EnBall.SetPriority(852);

		// Tilts the target 90 degrees; the spin below starts from this angle.
		EnBall.SetOffsetRotZ(90f);
		EnBall.ChgChrIdleOFF();
		// ゲージ非表示:敵
		if(ChkMyClientEnemy(G_SklHitID)){ 
			G_ChrLife[G_SklHitID].SetGuageDispOFF();
		}

		Vector2 _stpos = new Vector2(0f,0f);
		Vector2 _edpos = new Vector2(0f,MySts.sizeH*2f);
		// Hop then drop: with sizeH 50 the offset rises 0 to 100 over 0.15s with QuadOut, then
		// falls to 35 over 0.1s with QuadIn, where the hit sound and blood effect fire.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			EnBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_stpos,_edpos,_t,NORVIRIX.Easing.QuadOut));
		},0.15f));

		_stpos = new Vector2(0f,MySts.sizeH*2f);
		_edpos = new Vector2(0f,MySts.sizeH*0.7f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			EnBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_stpos,_edpos,_t,NORVIRIX.Easing.QuadIn));
		},0.1f));
		SoundManagerUI.Instance.PlaySE(SeId.SE_33);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		_SetBloodEffect(_common_effect);

		yield return this.WaitForFixedSeconds(0.1f);

		// 敵を回転
		Coroutine cr1 = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			// Turns 90 to 1440 degrees (1350 degrees, three and three-quarter turns) over 1s; it
			// is not awaited here so the sounds below play during it.
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90f,1440f,_t,NORVIRIX.Easing.QuadIn));
		},1.0f));

		// オノマトペ表示
		_StartSkillOnomatopoeiaPosAssign((MyPos.x+40f),(MyPos.y-20f),0,0,1,1);

		// リボルバーファン:エンドレスバウンド処理
		G_BoundEffect.SetBoundEndless(5d);

		//使用者：プレイヤー:リボルバーファン
		SoundManagerUI.Instance.PlaySE(SeId.SE_122);
		yield return this.WaitForFixedSeconds(0.3f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_122);
		yield return this.WaitForFixedSeconds(0.3f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_122);
		yield return this.WaitForFixedSeconds(0.3f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_122);

		yield return cr1;

		G_BoundEffect.SetBoundFinish();

		switch(this.G_SkillType1)
		{
		case SpecialData.Type.RivolverFin:
			break;
		case SpecialData.Type.DoubleDragon:
			if(whirlwindAsset){
				// Attached to the target ball and destroyed after 5s.
				GameObject _tmpgo = Instantiate(whirlwindAsset, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				_tmpgo.transform.parent = G_ChrBall[G_SklHitID].transform;
				_tmpgo.transform.localScale = Vector3.one;
				_tmpgo.transform.localPosition = new Vector3(0,0,0);
				_tmpgo.transform.localRotation = Quaternion.Euler(0,0,0);
				_tmpgo.transform.parent = _tmpgo.transform.parent;
				GameObject.Destroy(_tmpgo, 5f);
			}
			break;
		}

		// 上に吹っ飛ばす
		_stpos = new Vector2(0f,MySts.sizeH);
		_edpos = new Vector2(0f,1000f);
		// Launch from one body height to 1000; the wait below polls GetConf until it reports
		// CONF_READY before going on.
		EnBall.SetOffsetMove(_stpos, _edpos, 4f);

		Coroutine cr2 = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,720f,_t,NORVIRIX.Easing.Linear));
		},0.15f));
		// The shadow scale-out and the user's small dip run alongside the launch without being
		// awaited.
		StartCoroutine(EnBall.ShadowScaleOut(0.15f,0f,0f,0f,NORVIRIX.Easing.Linear));

		StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			// LerpWave with QuadWave moves the user's offset between 0 and -15 over 0.15s.
			Vector2 _stpos2 = new Vector2(0,NikuMath.LerpWave(0f,-15f,_t,NikuMath.EASINGWAVE.QuadWave));
			MyBall.SetOffsetPos(_stpos2);
		},0.15f));

		while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return cr2;

		switch(this.G_SkillType1)
		{
		case SpecialData.Type.RivolverFin:
			break;
		case SpecialData.Type.DoubleDragon:
			// DoubleDragon releases the transformed object before the drop; RivolverFin releases
			// it only after damage is dealt.
			_DeformationRelease(_obj);
			break;
		}

		yield return this.WaitForFixedSeconds(0.2f);

		// 敵の表示優先度を上げる
		MyBall.SetPriority(852);
		EnBall.SetPriority(812);

		_stpos = new Vector2(0f,1000f);
		_edpos = new Vector2(0f,0f);
		// Mirrors the launch: the target comes back down from 1000 to 0 while turning 450 degrees.
		EnBall.SetOffsetMove(_stpos, _edpos, 4f);
		Coroutine cr3 = StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>{
			EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f,450f,_t,NORVIRIX.Easing.Linear));
		},0.15f));
		StartCoroutine(EnBall.ShadowScaleIn(0.1f,0f,0f,0f,NORVIRIX.Easing.Linear));

		while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return cr3;

		// ゲージ表示:敵
		if(ChkMyClientEnemy(G_SklHitID)){ 
			G_ChrLife[G_SklHitID].SetGuageDispON();
		}


		G_BoundEffect.SetBoundEx(25d,0.25f,false,15);

		// 命中エフェクトフラグON(1vs1なので1体にしか当たらない)
		this._SetSkillHitEffect( G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, MySts);

		yield return this.WaitForFixedSeconds(0.1f);

		// 実行側の必殺技ダメージかける
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		// The shown number is the returned total minus the stored skill damage, for example 500
		// returned and 120 stored shows 380.
		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, ((int)alldmg-_bkupDamage), false, false, true);

		yield return StartCoroutine(spMobAnaStart((int)alldmg));

		switch(this.G_SkillType1)
		{
		case SpecialData.Type.RivolverFin:
			_DeformationRelease(_obj);
			break;
		case SpecialData.Type.DoubleDragon:
			break;
		}

		MyBall.ChgChrIdleON();

		// 全キャラの移動を止める
		for(int i=0;i<20;i++){
			// Zeroes move speed on all 20 slots, not only the two fighters.
			G_Ring.ChrList[i].setMoveSpd(0d);
		}

		// カメラをズームで戻す
		RingCamera.ZoomOUT(0.25f);

		// 元に戻しとく（生きていたら）
		if(EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara()){
			EnBall.SetOffsetRotZ(0f, false);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			EnBall.ChgChrIdleON();
		}
		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true, true);
		AnotherEffectsDispOnOff(true, new List<int>(new []{G_SklHitID}), true);
		SortFlag = true;

		MySts.clrStatusFlag(134217728ul);
		EnSts.clrStatusFlag(134217728ul);

		// Hands control back to the phase machine; no state above is touched afterwards.
		SetPhaseSts(PHASE_STS.TURNEND);

		yield break;
	}
	/// <summary>
	/// Spawns the skill prefab at the phase character's position under the parent of its head
	/// transform, hides the character and shows its shadow. Uses G_Ring.G_PhaseID rather than
	/// G_SklUseID, and returns null without hiding anything when GetSkillEffect gives no prefab.
	/// </summary>
	private GameObject _transformRivolver()
	{
		GameObject _tmpgo = null;
		Vector3 _tmppos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0);
		_tmpgo = GetSkillEffect();	// 特殊技用プレハブ取得

		if(_tmpgo != null){
			_tmpgo = Instantiate(_tmpgo, _tmppos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(_tmpgo, gameObject.layer);
			_tmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
			_tmpgo.transform.localScale = Vector3.one;
			_tmpgo.transform.localPosition = new Vector3(0,0,0);
			_tmpgo.transform.localRotation = Quaternion.Euler(0,0,0);
			G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
			G_ChrBall[G_Ring.G_PhaseID].SetShadowON();
			_tmpgo.SetActive(true);
		}
		return _tmpgo;
	}

	/// <summary>
	/// Spawns the given prefab inactive, moves it onto the target ball's layer and under that ball
	/// at local zero, then shows it and destroys it after 1s.
	/// </summary>
	private GameObject _SetBloodEffect(GameObject _common_effect)
	{
		GameObject _tmpgo = null;
		_tmpgo = Instantiate(_common_effect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		_tmpgo.SetActive(false);
		NGUITools.SetLayer(_tmpgo, G_ChrBall[G_SklHitID].gameObject.layer);
		_tmpgo.transform.parent = G_ChrBall[G_SklHitID].transform;
		_tmpgo.transform.localScale = new Vector3(1,1,1);
		_tmpgo.transform.localPosition = Vector3.zero;
		_tmpgo.transform.localRotation = Quaternion.Euler(0,0,0);
		if(_tmpgo != null){
			_tmpgo.SetActive(true);
			GameObject.Destroy(_tmpgo, 1f);
		}
		return _tmpgo;
	}

	public void PhaseShootingArrowStart()
	{
		_PhaseShootingArrowStart();
	}
	private void _PhaseShootingArrowStart()
	{
		// The skill user is taken from the current phase character.
		G_SklUseID = G_Ring.G_PhaseID;

		// A fresh list each start, so hits from an earlier shot are dropped.
		_sa_hit_ids = new List<int>();	// 当たったモブの情報を格納

		G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		// 射線の角度を算出
		Vector2 _ednomi = new Vector2(G_VectED.x,G_VectED.y);
		Vector2 _stnomi = new Vector2(G_VectST.x,G_VectST.y);
		// 方向修正
		if((_stnomi.x-_ednomi.x) == 0 && (_stnomi.y-_ednomi.y) == 0){
			_stnomi = new Vector2(_stnomi.x, _stnomi.y-1);
		}
		G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(_ednomi, _stnomi));
		G_Ring.ChrList[G_SklUseID].setSklPow(1d);
		// The move direction is the skill direction turned by 90 degrees.
		G_Ring.ChrList[G_SklUseID].setMoveDir(G_Ring.ChrList[G_SklUseID].getSklDir()+90d);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// 矢の発射と当たり判定は spMobAnaCast (SeqBattleSkill3Rd.cs) が行う
		StartCoroutine(spMobAnaCast());
	}

	/// <summary>
	/// Copies the given prefab at the phase character, rotates it by _zang about z and leaves it
	/// inactive for the caller to show; a null prefab returns null.
	/// </summary>
	private GameObject _transformAttakPose(GameObject _tmpgo, double _zang)
	{
		Vector3 _tmppos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0);
		if(_tmpgo != null){
			_tmpgo = Instantiate(_tmpgo, _tmppos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(_tmpgo, G_ChrBall[G_Ring.G_PhaseID].G_TransChrBase.gameObject.layer);
			_tmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_TransChrBase.parent;
			_tmpgo.transform.localScale = Vector3.one;
			_tmpgo.transform.localPosition = new Vector3(0,0,0);
			_tmpgo.transform.localRotation = Quaternion.Euler(0,0,(float)_zang);
			_tmpgo.SetActive(false);
		}

		return _tmpgo;
	}
	/// <summary>
	/// Like the attack pose, but the prefab comes from GetSkillEffect, the character is hidden, and
	/// _shootingArrow is filled from the copy's children and initialised. When no prefab exists it
	/// returns null and _shootingArrow keeps its value.
	/// </summary>
	private GameObject _transformSAPose(ref ShootingArrow _shootingArrow, double _zang)
	{
		GameObject _tmpgo = null;
		Vector3 _tmppos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0);
		_tmpgo = GetSkillEffect();	// 特殊技用プレハブ取得

		if(_tmpgo != null){
			_tmpgo = Instantiate(_tmpgo, _tmppos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(_tmpgo, G_ChrBall[G_Ring.G_PhaseID].G_TransChara.gameObject.layer);
			_tmpgo.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_TransChara.parent;
			_tmpgo.transform.localScale = Vector3.one;
			if(G_SklUseID == RingCashManager.GetBossSlot()){
				// For the boss slot the arrow sits 18 units out along _zang minus 90 instead of at
				// the character's centre.
				Vector2 _bosspos = NikuMath.GetAng2Vect(18d, (_zang - 90d));
				_tmpgo.transform.localPosition = new Vector3(_bosspos.x, _bosspos.y, 0);
			} else {
				_tmpgo.transform.localPosition = new Vector3(0,0,0);
			}
			_tmpgo.transform.localRotation = Quaternion.Euler(0,0,(float)_zang);
			_shootingArrow = _tmpgo.transform.GetComponentInChildren<ShootingArrow>();
			_shootingArrow.Initials();
			G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
			_tmpgo.SetActive(false);
		}
		return _tmpgo;
	}

	/// <summary>
	/// Tests one bullet against every target slot. _first_hit and sa_dmage_sum belong to the caller
	/// so they carry over between calls for the same shot.
	/// </summary>
	private void _SABulletHitChk(int _ShtBulletID, double _zang, int _rank, GameObject _common_effect, ref bool _first_hit, ref int sa_dmage_sum)
	{
		int sklID = 0;
		float _sklFix = FA_SHOT_OFSY;
		float mySize = 0;
		bool _weak_hit = false;
		int skldmg = 0;
		float _sklSizeW = FA_SHOT_OFSY;
		bool _firstFlag = true;

		Vector2 _st = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x,G_Ring.ChrList[G_SklUseID].nowpos.y);
		// Reach grows with rank: rank 3 gives a 600-unit centre line. The two side lines offset by
		// _ArrowParallelPos run 1000 units and are used only for the weak-point test.
		double _ds = 200d * _rank;
		Vector2 _ed = new Vector2( 
			(float)(_ds * Math.Cos(_zang *Math.PI/180.0))+_st.x, 
			(float)(_ds * Math.Sin(_zang *Math.PI/180.0))+_st.y
			);

		Vector2 _ParallelVec = this._ArrowParallelPos(_st, _ed, _sklSizeW, _sklFix);
		Vector2 _stR = _st + _ParallelVec;
		Vector2 _stL = _st - _ParallelVec;
		Vector2 _edR = new Vector2( 
			(float)(1000.0 * Math.Cos(_zang *Math.PI/180.0))+_stR.x,
			(float)(1000.0 * Math.Sin(_zang *Math.PI/180.0))+_stR.y
			);
		Vector2 _edL = new Vector2( 
			(float)(1000.0 * Math.Cos(_zang *Math.PI/180.0))+_stL.x,
			(float)(1000.0 * Math.Sin(_zang *Math.PI/180.0))+_stL.y
			);

		for(int id=0;id<20;id++){	// 全キャラ分判定を取る
			ChrStatus mychkSts = G_Ring.ChrList[id];
			if(!mychkSts.isTargetChr()){
				continue;
			}
			if(!BulletManager.ChkActiveBullet(_ShtBulletID)){
				continue;
			}

			mySize = mychkSts.sizeH; // 体の大きさを取得

			Vector2 _bulletpos = BulletManager.GetBulletPos(_ShtBulletID);

			// Hit records are keyed by 20 plus the bullet id, so bullet 2 uses key 22.
			sklID = 20 + _ShtBulletID;
			float x1 = mychkSts.nowpos.x - _bulletpos.x;
			float y1 = mychkSts.nowpos.y - _bulletpos.y;

			// 距離使う方式
			double len = (double)Math.Sqrt(x1 * x1 + y1 * y1);
			// The hit radius is the target's sizeH plus FA_SHOT_OFSY. Leaving it clears the record
			// so the same bullet can hit that target again on a later entry.
			if(len > mySize+_sklSizeW)
			{
				HitManager.clrHit(sklID, id);
				continue;
			}
			else
			{
				// 同じ弾に対する当たり判定で当たり判定済みならスルー
				if(HitManager.chkHit(sklID, id))
				{
					continue;
				}
				HitManager.setHit(sklID, id, _bulletpos);

				// The sound and ring shake fire once per shot, on whichever call first lands a
				// hit.
				if(!_first_hit)
				{
					//使用者：プレイヤー:ボウガン
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
					StartCoroutine(_ringShake());
					_first_hit = true;
				}

				Vector2 _posLeft = G_Ring.ChrList[id].nowpos2;
				Vector2 _posRight = _posLeft;
				GameObject _common_effect2Right = ParticleEffect.Instance.SetNoseFefensingSpEffect(_common_effect, _posRight, G_Ring.ChrList[G_SklUseID].getSklDir()-90);
				if(_common_effect2Right != null){
					_common_effect2Right.SetActive(true);
					GameObject.Destroy(_common_effect2Right, 1f);
				}

				// 擬音語を出す
				float _txtoffx = (float)NikuMath.GetRandF(60f,40f);
				// The text offset is drawn from 40 to 60 and flips sign on each hit within this
				// call, starting positive.
				if(!_firstFlag){ _txtoffx *= -1.0f;}
				_StartSkillOnomatopoeia(id, _txtoffx);
				_firstFlag = (_firstFlag ? false : true);

				_weak_hit = false;
				// A weak hit needs both ChkHitWeak and at least one weak position passing
				// _checkTrumpBossHitWeak against the lines built above.
				_weak_hit = G_Ring.ChrList[id].AllWeakHitPos.Exists(
					delegate (Vector2 _wPos) {	// 弱点のいずれかに当たっているか判定
						if(ChkHitWeak(id, G_SklUseID) && _checkTrumpBossHitWeak(_st, _ed, _stR, _edR, _stL, _edL, _wPos)){
							return true;
						}
						return false;
					}
				);
				skldmg = GetSkillDamageWeakCheck(id, _weak_hit);

				G_ChrBall[id].ChgChrIdleOFF();
				SetCharaPat(id, NIKU_ENUMS.DISPPAT.DMAGE);
				// 命中エフェクトフラグ
				this._SetSkillHitEffect( G_SklUseID, id, G_Ring.ChrList[id].nowpos, 0.25f, false, _weak_hit, G_Ring.ChrList[G_SklUseID]);

				int _bkupD1 = (int)ACTUAL_SP_UpdateDmage(id, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);	// 必殺技ダメージ

				SetHitDmagePos(id, G_Ring.G_PhaseID, _bkupD1, false, false, true);

				// Each hit appends the slot id; a target hit again after leaving and re-entering
				// range is added twice.
				_sa_hit_ids.Add(id);

				// 攻撃の必殺技の合計値
				sa_dmage_sum = sa_dmage_sum + _bkupD1;
			}
		}
	}

	public void Phase1200P_SD_Start()
	{
		_Phase1200P_SD_Start();
	}

	public void PowerScrewDriver1200SkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	private void _Phase1200P_SD_Start()
	{
		G_SklUseID = G_Ring.G_PhaseID;

		// 震えを止める用のフラグ
		this._1200_P_SD_Shake_break = false;

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// Set to SKLEXECWAIT before the coroutine starts, as the arrow start does before
		// spMobAnaCast.
		StartCoroutine(_PhaseSP_1200P_SD());
	}
}
