/*
 * Applies combo attack hits and chooses attack targets for the battle sequence, working over the
 * 20 character slots of G_Ring.ChrList. Each hit method follows the same path: filter out slots
 * that cannot be hit, test geometry (a circle, or a bullet and its line of fire), check HitManager
 * so a target is not struck twice under the same key, then compute damage, play the effect, record
 * the hit, adjust the damage, show the number and knock the target back. HitManager records are
 * the shared state: area hits are keyed by the attacker id, bullet hits by 20 plus the bullet id.
 * The targeting methods pick ids by lowest HP, nearest, farthest, random or range, and return -1
 * (or lists of -1) when no character qualifies; PvP mode and ChkCharaCom switch several of them to
 * random picks.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;




public partial class SeqBattle : UIBase
{
	/// <summary>
	/// 攻撃を当てる為に使用
	/// </summary>
	#region 攻撃命令
	/// <summary>
	/// 二段化ヒット確認
	/// </summary>
	/// <param name="_atkId"></param>
	/// <param name="_bulletId"></param>
	/// <param name="_width"></param>
	/// <param name="_bulletStartPos"></param>
	/// <param name="_firstHit">追加コンボの同じId持ち術式による多段ヒットの根本を探し、１回目のヒットだったかを返されるまで確認する</param>
	/// <returns>_firstHit制御で多段ヒット中かを返す</returns>
	public bool ComboPiercingHitWithAddStatus(int _atkId, int _bulletId, double _width, Vector2 _bulletStartPos, bool _firstHit, SeId _seID = SeId.SE_33)
	{
		bool hit = false;

		// Stops at the first qualifying slot in index order, so one call damages at most one
		// character.
		for (int i = 0; i < 20; i++) {
			if (!isTargetChr(i)) {
				continue;
			}

			ChrStatus _chkStatus = this.G_Ring.ChrList[i];
			if (_chkStatus.isInCounterExe) {
				continue;
			}
			if (this.G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK) {
				continue;
			}
			// The bullet checks do not depend on i but sit inside the loop, so an invalid or
			// inactive bullet makes every slot skip and the method return false.
			if (_bulletId == -1) {
				continue;
			}
			if (!BulletManager.ChkActiveBullet(_bulletId)) {
				continue;
			}

			Vector2 _bulletPos = BulletManager.GetBulletPos(_bulletId);
			// Bullet hits are recorded under key 20 + bullet id, which keeps them apart from the
			// character ids 0–19 that the area methods use as keys.
			int hitNum = 20 + _bulletId;

			Vector2 chkPos = _chkStatus.nowpos2;
			Vector2 hitPos = _bulletPos;
			float dist = Vector2.Distance(chkPos, _bulletPos);
			// Fallback when the bullet's current point is too far: the character's distance from
			// the shot start is laid along the line of fire to get hitPos. Example: start (0,0),
			// bullet at (10,0), width 1, character at (4,2) with sizeH 1.5: direct distance 6.32 >
			// 2.5; atoB 4.47 < 10, hitPos (4.47,0), distance 2.05 ≤ 2.5, so it hits.
			if (dist > _chkStatus.sizeH + _width) {
				//矢が可動範囲外で当たらない場合でも、矢と矢の当たり判定内にキャラが居たらあたっているように見せる
				double atoB = NikuMath.GetPoint2Dist(_bulletStartPos, _chkStatus.nowpos2);
				double ayB = NikuMath.GetPoint2Dist(_bulletStartPos, _bulletPos);
				// A character at least as far from the start as the bullet has not been reached
				// yet and is skipped.
				if (atoB >= ayB) {//多分後ろから入ってる
					continue;
				}

				double _ang = NikuMath.GetPoint2Ang(_bulletStartPos, _bulletPos);
				hitPos = NikuMath.GetAng2Vect(atoB, _ang) + _bulletStartPos;
				
				dist = Vector2.Distance(chkPos, hitPos);
				if (dist > _chkStatus.sizeH + _width) {
					continue;
				}
			}

			if (HitManager.chkHit(hitNum, i)) {
				continue;
			}

			// The sound and the true return value only happen when _firstHit is false; with
			// _firstHit true the damage is still applied but the method returns false.
			if (!_firstHit) {
				Singleton<SoundManagerUI>.Instance.PlaySE(_seID, 1f);
				hit = true;
			}

			bool weakhit = false;
			// Damage is computed from hitPos (the projected point when the fallback ran) while the
			// effect is placed at the character centre and the hit is recorded at the bullet's
			// actual position.
			int damage = (int)this.GetComboBulletDmage(_atkId, i, hitPos, ref weakhit);
			this.SetComboHitEffect(_atkId, i, chkPos, weakhit, _chkStatus);
			HitManager.setHit(hitNum, i, _bulletPos);
			damage = (int)this.COMBO_UpdateDamageWithAddStatus(i, _atkId, damage);
			this.SetHitDmagePos(i, _atkId, damage, true);
			G_ChrBall[i].SetKnockBack();
			break;
		}
		return hit;
	}

	[Obsolete("ComboDamageArea is deprecated, please use ComboDamageAreaWithAddStatus instead.")]
	public void ComboDamageArea(int _atkId, Vector2 _areaCenter, float _areaRadius)
	{
		// Unlike the bullet method, this hits every character inside the circle; the flag only
		// limits the sound to once per call.
		bool se_firstHit = true;

		ChrStatus atkStatus = G_instance.G_Ring.ChrList[_atkId];
		for (int _chkId = 0; _chkId < 20; _chkId++) {
			ChrStatus chkStatus = G_instance.G_Ring.ChrList [_chkId];
			if (!chkStatus.isTargetChr()) {
				continue;
			}
			if (chkStatus.isInCounterExe) {
				continue;
			}
			if (chkStatus.chrBall.IsConfKnockBack ()) {
				continue;
			}

			float dist = Vector2.Distance(_areaCenter, chkStatus.nowpos2);
			if (dist > _areaRadius + chkStatus.sizeH)
			{
				continue;
			}
			
			// Keyed by the attacker id, so a target already recorded for this attacker is skipped
			// until its record is cleared elsewhere.
			if (HitManager.chkHit(_atkId, _chkId))
			{
				continue;
			}

			if (se_firstHit) {
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
				se_firstHit = false;
			}
			bool weakhit = false;
			int damage = (int)this.GetComboBulletDmage(_atkId, _chkId, _areaCenter, ref weakhit);
			this.SetComboHitEffect(_atkId, _chkId, (Vector2)chkStatus.nowpos, weakhit, chkStatus);
			HitManager.setHit(_atkId, _chkId, (Vector2)chkStatus.nowpos);
			// This older path adjusts damage with COMBO_UpdateDmage rather than the WithAddStatus
			// variant used by the newer methods.
			damage = (int)this.COMBO_UpdateDmage(_chkId, _atkId, damage);
			this.SetHitDmagePos(_chkId, _atkId, damage, true);

			chkStatus.chrBall.SetKnockBack ();
		}
	}

	[Obsolete("ComboDamageArea is deprecated, please use ComboDamageAreaWithAddStatus instead.")]
	public IEnumerator ComboDamageArea(int _atkId, Vector2 _areaCenter, float _areaRadius, float duration)
	{
		// Held outside the frame loop, so the sound plays once for the whole duration.
		bool isFirstHit = true;

		ChrStatus atkStatus = G_instance.G_Ring.ChrList[_atkId];

		float startTime = Time.fixedTime;
		// Repeats the area check every fixed step until duration seconds of fixed time pass; the
		// hit records are never cleared here, so each target is still hit at most once, but
		// targets that walk in later are caught.
		while(Time.fixedTime - startTime < duration)
		{
			for (int _chkId = 0; _chkId < 20; _chkId++)
			{
				ChrStatus chkStatus = G_instance.G_Ring.ChrList[_chkId];
				if (!chkStatus.isTargetChr())
				{
					continue;
				}
				if (chkStatus.isInCounterExe)
				{
					continue;
				}
				if (chkStatus.chrBall.IsConfKnockBack())
				{
					continue;
				}

				float dist = Vector2.Distance(_areaCenter, chkStatus.nowpos2);
				if (dist > _areaRadius + chkStatus.sizeH)
				{
					continue;
				}

				if (HitManager.chkHit(_atkId, _chkId))
				{
					continue;
				}

				if (isFirstHit) {
					Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
					isFirstHit = false;
				}
				bool weakhit = false;
				int damage = (int)this.GetComboBulletDmage(_atkId, _chkId, _areaCenter, ref weakhit);
				this.SetComboHitEffect(_atkId, _chkId, (Vector2)chkStatus.nowpos, weakhit, chkStatus);
				HitManager.setHit(_atkId, _chkId, (Vector2)chkStatus.nowpos);
				damage = (int)this.COMBO_UpdateDmage(_chkId, _atkId, damage);
				this.SetHitDmagePos(_chkId, _atkId, damage, true);
				
				chkStatus.chrBall.SetKnockBack();
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// One more fixed step is waited after the window ends before the coroutine finishes.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	public void ComboDamageAreaWithAddStatus(int _atkId, Vector2 _areaCenter, float _areaRadius, bool _isContinuousAttack = false, SeId _se = SeId.SE_20, bool _checkWeakRadius = false)
	{
		bool se_firstHit = true;

		ChrStatus atkStatus = G_instance.G_Ring.ChrList[_atkId];
		for (int _chkId = 0; _chkId < 20; _chkId++) {
			ChrStatus chkStatus = G_instance.G_Ring.ChrList [_chkId];
			if (!chkStatus.isTargetChr()) {
				continue;
			}
			if (chkStatus.isInCounterExe) {
				continue;
			}
			if (chkStatus.chrBall.IsConfKnockBack ()) {
				continue;
			}

			float dist = Vector2.Distance(_areaCenter, chkStatus.nowpos2);
			if (dist > _areaRadius + chkStatus.sizeH)
			{
				continue;
			}
			
			// With _isContinuousAttack the record check is skipped, so each call hits every target
			// in the circle again; the hit is still recorded below.
			if (!_isContinuousAttack) {
				if (HitManager.chkHit(_atkId, _chkId)) {
					continue;
				}
			}

			if (se_firstHit) {
				Singleton<SoundManagerUI>.Instance.PlaySE(_se, 1f);
				se_firstHit = false;
			}
			bool weakhit = false;
			// With _checkWeakRadius the radius is passed to the size-based damage call rounded to
			// an int; Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			int damage = _checkWeakRadius ? (int)this.GetComboBulletSizeDmage(_atkId, _chkId, _areaCenter, Mathf.RoundToInt(_areaRadius), ref weakhit) : (int)this.GetComboBulletDmage(_atkId, _chkId, _areaCenter, ref weakhit);
			this.SetComboHitEffect(_atkId, _chkId, (Vector2)chkStatus.nowpos, weakhit, chkStatus);
			HitManager.setHit(_atkId, _chkId, (Vector2)chkStatus.nowpos);
			damage = (int)this.COMBO_UpdateDamageWithAddStatus(_chkId, _atkId, damage);
			this.SetHitDmagePos(_chkId, _atkId, damage, true);

			chkStatus.chrBall.SetKnockBack ();
		}
	}

	/// <summary>
	/// Calls the single-pass method once per fixed step with records respected, so each target is
	/// hit once during the window; the sound flag resets each call, so the sound can play once in
	/// each step that finds a new target.
	/// </summary>
	public IEnumerator ComboDamageAreaWithAddStatus(int _atkId, Vector2 _areaCenter, float _areaRadius, float duration, SeId _se = SeId.SE_20, bool _isResetHit = false)
	{
		float startTime = Time.fixedTime;
		while(Time.fixedTime - startTime < duration)
		{
			this.ComboDamageAreaWithAddStatus(_atkId, _areaCenter, _areaRadius, false, _se);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Optionally clears this attacker's record against every character afterwards, so a later
		// attack keyed by the same attacker id can hit them again.
		if(_isResetHit)
			G_instance.G_Ring.ChrList.ForEach(_cs => HitManager.clrHit(_atkId, _cs.chrid));
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
	
	/// <summary>
	/// 星屑散星塵の様な「すり抜ける」タイプ
	/// </summary>
	public void ComboTargetSurehitDamage(ChrStatus _atkStatus, ChrStatus _hitStatus, int _hitCnt = -1)
	{
		// There is no range, knockback or record check; the caller chooses the target, and only
		// non-targets and characters in a counter are rejected.
		if (!_hitStatus.isTargetChr()) {
			return;
		}

		if (_hitStatus.isInCounterExe)
		{
			return;
		}

		//「すり抜ける」タイプなので、局所ヒットフラグを変えておく
		int _chkId = _hitStatus.chrid;
		// No chkHit check is made here; the old record is cleared and rewritten at the character's
		// current position, leaving other methods keyed by this attacker to see a fresh hit.
		HitManager.clrHit(_atkStatus.chrid, _chkId);
		
		bool weakHit = false;
		int damage = (int)this.GetComboDmage(_atkStatus.chrid, _chkId, ref weakHit);
		this.SetComboHitEffect(_atkStatus.chrid, _chkId, _hitStatus.nowpos2, weakHit, _hitStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		HitManager.setHit(_atkStatus.chrid, _chkId, _hitStatus.nowpos2);
		// _hitCnt is forwarded to the damage adjustment; the default -1 is passed through
		// unchanged.
		damage = (int)this.COMBO_UpdateDamageWithAddStatus(_chkId, _atkStatus.chrid, damage, _hitCnt);
		//hitマークの表示
		this.SetHitDmagePos(_chkId, _atkStatus.chrid, damage, true);
		G_ChrBall [_chkId].SetKnockBack ();
	}

	/// <summary>
	/// 殺道・百人斬にも用いている弱点を当てても貫通する射撃判定攻撃
	/// </summary>
	/// <param name="_atkId"></param>
	/// <param name="_bulletId"></param>
	/// <param name="_width"></param>
	/// <param name="_bulletStartPos"></param>
	/// <param name="_bulletEndPos"></param>
	/// <param name="_comboHitVar"></param>
	public void ComboBulletPiercingBulletWeakHitWithAddStatus(int _atkId, int _bulletId, float _width, Vector2 _bulletStartPos, Vector2 _bulletEndPos, ComboHitVar _comboHitVar)
	{
		// Like ComboPiercingHitWithAddStatus, it damages only the first qualifying slot and then
		// breaks, but it plays the sound on every hit and can move hitPos onto a weak point.
		for (int i = 0; i < 20; i++) {
			if (!isComboTargetChr(i, true)) {
				continue;
			}

			int hitNum = 20 + _bulletId;
			// hitNum is built before this check so isValidHitBullet can test both the bullet and
			// the record under key 20 + bullet id.
			if (!isValidHitBullet(_bulletId, hitNum, i)) {
				continue;
			}

			Vector2 _bulletPos = BulletManager.GetBulletPos(_bulletId);
			ChrStatus _chkStatus = this.G_Ring.ChrList[i];

			//元のヒットしているチェックポイント
			Vector2 chkPos = _chkStatus.nowpos2;
			
			//本当にヒットしている場所
			Vector2 hitPos = _bulletPos;
			float dist = Vector2.Distance(chkPos, _bulletPos);
			// The angle of the line of fire is computed once here and reused by both the fallback
			// projection and the weak-point test.
			double _bulletAngle = NikuMath.GetPoint2Ang(_bulletStartPos, _bulletPos);
			if (dist > _chkStatus.sizeH + _width) {
				//矢が可動範囲外で当たらない場合でも、矢と矢の当たり判定内にキャラが居たらあたっているように見せる
				double atoB = NikuMath.GetPoint2Dist(_bulletStartPos, _chkStatus.nowpos2);
				double ayB = NikuMath.GetPoint2Dist(_bulletStartPos, _bulletPos);
				if (atoB >= ayB) {//多分後ろから入ってる
					continue;
				}

				hitPos = NikuMath.GetAng2Vect(atoB, _bulletAngle) + _bulletStartPos;

				dist = Vector2.Distance(chkPos, hitPos);
				if (dist > _chkStatus.sizeH + _width) {
					continue;
				}
			}

			/*chkPosを弱所判定の時は弱所にしてあげる・・・？*/
			hitPos = this.ComboBulletPiercingBulletCheckWeakPointHit(i, hitPos, _bulletStartPos, _bulletEndPos, _bulletAngle, _width);

			Singleton<SoundManagerUI>.Instance.PlaySE(_comboHitVar.seId, 1f);

			// weakHit is written through the ComboHitVar field, and the same value then selects
			// the effect variant.
			int damage = (int)this.GetComboBulletDmage(_atkId, i, hitPos, ref _comboHitVar.weakHit);
			if (_comboHitVar.isComboHitEffect) {
				//子コンボの時はこちら
				this.SetComboHitEffect(_atkId, i, chkPos, _comboHitVar.weakHit, _chkStatus);
			} else {
				this.SetComboHitSelectEffect(_atkId, i, chkPos, _comboHitVar.hitEffect, _comboHitVar.weakHit, _chkStatus, 0);
				//子コンボだったら出したくない時はこっち
			}
			HitManager.setHit(hitNum, i, _bulletPos);

			// isSubHit chooses the derived damage adjustment instead of the regular WithAddStatus
			// one.
			if (_comboHitVar.isSubHit) {
				damage = (int)this.COMBO_DerivedUpdateDamageWithAddStatus(i , _atkId , damage);
			} else {
				damage = (int)this.COMBO_UpdateDamageWithAddStatus(i , _atkId , damage);
			}
			this.SetHitDmagePos(i , _atkId , damage , true);
			G_ChrBall[i].SetKnockBack();
			break;
		}
	}

	/// <summary>
	/// Scans the character's weak points in AllWeakHitPos order and returns the first that falls
	/// inside the band swept by the shot; with no active weak point, or none inside, the given
	/// position is returned unchanged.
	/// </summary>
	private Vector2 ComboBulletPiercingBulletCheckWeakPointHit(int chkId, Vector2 chkPos, Vector2 _bulletStPos, Vector2 _bulletEdPos, double _bulletAngle, float _bulletSize)
	{
		ChrStatus _chkStatus = this.G_Ring.ChrList [chkId];
		if (!hasActiveWeakPoint(chkId)) {
			return chkPos;
		}

		foreach (Vector2 pos in _chkStatus.AllWeakHitPos) {
			// The offset is built only from the shot ends, the bullet size and half the
			// character's sizeH, so it is the same for every weak point; added and subtracted it
			// gives the start points of the band's two edges.
			Vector2 parPos = this._ArrowParallelPos(_bulletStPos, _bulletEdPos, _bulletSize, _chkStatus.sizeH / 2f);
			Vector2 stPosR = _bulletStPos + parPos;
			Vector2 stPosL = _bulletStPos - parPos;

			float aBdist, weakDist;
			Vector2 edPosR, edPosL;
			Vector2 _vector2 = _bulletEdPos - _bulletStPos;
			aBdist = _vector2.magnitude;
			Vector2 _vector = pos - _bulletStPos;
			weakDist = _vector.magnitude;
			// Weak points farther from the shot start than the shot's full length are out of
			// reach.
			if (weakDist > aBdist) {
				continue;
			}

			// Quaternion.Euler takes degrees, so _bulletAngle is treated as degrees here; each
			// edge end is its start moved the shot length along the line of fire.
			edPosR = (Vector2)(Quaternion.Euler (0, 0, (float)_bulletAngle) * Vector3.right * aBdist) + stPosR;
			edPosL = (Vector2)(Quaternion.Euler (0, 0, (float)_bulletAngle) * Vector3.right * aBdist) + stPosL;

			if (this.checkVerticalBossHitWeak (_bulletStPos, _bulletEdPos, stPosR, edPosR, stPosL, edPosL, pos)) {
				return pos;
			}
		}
		return chkPos;
	}

	/// <summary>
	/// Accepts the point only if it passes three side tests: in front of the perpendicular line
	/// through the shot start, and between the right and left edges. A ChkSide result of zero
	/// passes all three, so points on a boundary count as inside.
	/// </summary>
	private bool checkVerticalBossHitWeak(Vector2 _st, Vector2 _ed, Vector2 _stR, Vector2 _edR, Vector2 _stL, Vector2 _edL, Vector2 _checkPos)
	{
		Vector2 _vertE, _vertS;
		_vertS = _st;
		// The perpendicular is drawn 90 degrees from the line of fire, AS_SHOT_RANGE long,
		// starting at the shot start.
		double _setAngle = NikuMath.GetPoint2Ang(_st, _ed) - 90;
		_vertE = NikuMath.GetAng2Vect(AS_SHOT_RANGE, _setAngle) + _st;

		if (NikuMath.ChkSide (_checkPos, _vertS, _vertE) < 0) {
			return false;
		}

		if (NikuMath.ChkSide (_checkPos, _stR, _edR) < 0) {
			return false;
		}

		if (NikuMath.ChkSide (_checkPos, _stL, _edL) > 0) {
			return false;
		}

		return true;
	}
	#endregion

	/// <summary>
	/// コンボエフェクトを取得
	/// </summary>
	public GameObject _GetComboOtherEffectPrefab(int _chrId, string _otherName) {
		// Resolves the slot id to its ChrStatus and defers to the overload below.
		ChrStatus _chrStatus = G_Ring.ChrList [_chrId];
		return _GetComboOtherEffectPrefab (_chrStatus, _otherName);
	}

	public GameObject _GetComboOtherEffectPrefab(ChrStatus _chrStatus, string _otherName) {

		string prefabPath = "105_ComboAssetPrefabsOther/";
		// The name joins the character's combo asset id and the requested suffix; for asset id 12
		// and "Hit" it is "Combo_12_Hit".
		string prefabName = string.Format("Combo_{0}_{1}", _chrStatus.comboData.assetId, _otherName);

		// The battle memory cache is tried first, then Resources under the combo folder, and last
		// the common blank prefab with an error log, so the method returns the fallback instead of
		// null when the first two fail.
		GameObject load = UnityAssetBundleLoader.instance.GetBattlePrefabFromMemoryCache (prefabName);
		if (load == null) {
			load = Resources.Load (prefabPath + prefabName) as GameObject;
		}

		if (load == null) {
			load = Resources.Load ("CommonEffect/blank") as GameObject;
			Debug.LogError ("なかったYO");
		}
		return load;
	}



	#region キャラターゲティング
	/// <summary>
	/// ターゲットをHP低い順に１体とる（無ければ-1）
	/// </summary>
	/// <returns>The low hp target.</returns>
	public static int GetHomingAttackTarget()
	{
		// In PvP, and when ChkCharaCom is true for the current phase, a random target replaces the
		// lowest-HP rule.
		if (isPvpMode) {
			return GetOneRandomTarget();
		}
		if (ChkCharaCom(Instance.G_Ring.G_PhaseID)) {
			return GetOneRandomTarget();
		}
		return G_instance._GetLowHpTarget();
	}

	/// <summary>
	/// ランダムで１体取る用に使ってたランダム取得メソッドを繋げて使う。
	/// </summary>
	/// <returns>The one random target.</returns>
	private static int GetOneRandomTarget()
	{
		// A null list from GetRandomTarget becomes -1; otherwise the first id is used.
		List<int> _idList = GetRandomTarget(1);
		if (_idList == null) {
			return -1;
		}
		return _idList[0];
	}

	/// <summary>
	/// ターゲットをHP低い順に１体とる（無ければ-1）
	/// </summary>
	/// <returns>The low hp target.</returns>
	private int _GetLowHpTarget()
	{
		int minHpId = -1;
		int hp = int.MaxValue;
		for (int i = 0; i < 20; ++i)
		{
			if (!isTargetChr(i))
			{
				continue;
			}
			// Strict comparison keeps the earlier slot on ties: slots 3 and 7 both at 50 HP give
			// 3.
			if (hp > G_Ring.ChrList[i].getHitpoint())
			{
				hp = G_Ring.ChrList[i].getHitpoint();
				minHpId = i;
			}
		}
		return minHpId;
	}


	/// <summary>
	/// ターゲットをHP低い順に_num体とる
	/// </summary>
	/// <returns>The low hp target list.</returns>
	public static List<int> GetHomingAttackTargetList(int _num)
	{
		if (isPvpMode)
		{
			List<int> _id_list = GetRandomTarget(_num);
			return _id_list;
		}
		return G_instance.GetDynamicLowHpTargetList(_num);
	}

	/// <summary>
	/// _numを基準に可変なリストを返すメソッド殺道陰陽術無限Emperor用
	/// </summary>
	/// <param name="_num"></param>
	/// <returns></returns>
	private List<int> GetDynamicLowHpTargetList(int _num)
	{
		// Repeated selection: each pass takes the lowest HP among the remaining targets (ties go
		// to the earliest remaining) and removes it, until _num ids are taken or the targets run
		// out.
		List<int> _TargetList = new List<int>();
		List<int> _HpLowList = new List<int>();

		//ターゲットリストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i)
		{
			if (isTargetChr(i))
			{
				_TargetList.Add(i);
			}
		}

		int _targetNum = _TargetList.Count;

		int chkId = -1;

		for (int _count = 0; _count < _targetNum; _count++)
		{
			//指定した個数に達したら終了
			if(_HpLowList.Count == _num)
			{
				break;
			}

			int hp = int.MaxValue;
			int _nextIndex = 0;
			for (int i = 0; i < _TargetList.Count; i++)
			{
				int id = _TargetList[i];
				int nowHp = G_Ring.ChrList[id].getHitpoint();
				if (nowHp < hp)
				{
					hp = nowHp;
					chkId = id;
					_nextIndex = i;
				}
			}
			_HpLowList.Add(chkId);
			_TargetList.RemoveAt(_nextIndex);
		}


		int _cnt = _HpLowList.Count;
		if (_cnt == 0)
		{
			return _HpLowList;
		}

		if (_cnt == _num)
		{
			return _HpLowList;
		}

		// One target found for several shots: every shot goes to it, so _num 3 gives [a, a, a].
		if (_cnt == 1 && _num > _cnt)
		{
			//存在する分は1でホーミングさせる
			int _lackNum = _num - _cnt;//足りない分
			
			for(int i = 0; i < _lackNum; i++)
			{
				_HpLowList.Add(_HpLowList[0]);
			}
			return _HpLowList;
		}

		// Fewer targets than shots: the found ids are repeated in order, so _num 5 with [a, b]
		// gives [a, b, a, b, a].
		if (_num > _cnt)
		{
			//存在する分は均等にした数でホーミングさせる
			int _IdIndex = 0;
			int _lackNum = _num - _cnt;//足りない分
			for (int i = 0; i < _lackNum; i++)
			{
				if(_IdIndex >= _cnt)
				{
					_IdIndex = 0;
				}
				_HpLowList.Add(_HpLowList[_IdIndex]);
				_IdIndex = _IdIndex + 1;
			}
			return _HpLowList;
		}

		//ここにはこない
		return _HpLowList;
	}

	/// <summary>
	/// ターゲットリストだったので、HPで絞るメソッドを都合良く改変して絞込を行っている。
	/// ターゲットをHP低い順に３体とる
	/// </summary>
	/// <returns>The random target.</returns>
	public static List<int> GetHomingAttackTargetList()
	{
		if (isPvpMode) {
			List<int> _id_list = GetRandomTarget(3);
			return _id_list;
		}
		return G_instance._GetLowHpTargetList();
	}

	/// <summary>
	/// ターゲットをHP低い順に３体とる
	/// </summary>
	/// <returns>The low hp target.</returns>
	private List<int> _GetLowHpTargetList()
	{
		// Picks up to three ids by lowest HP with the same repeated selection as
		// GetDynamicLowHpTargetList, but with a fixed count and its own padding below.
		int hp = 999999;
		List<int> _TargetList = new List<int>();
		List<int> _HpLowList = new List<int>();

		//ターゲットリストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i) {
			if (isTargetChr (i)) {
				_TargetList.Add(i);
			}
		}

		int _targetNum = _TargetList.Count;

		int chkId = -1;
	
		for (int _count = 0; _count < _targetNum; _count++) {

			if(_HpLowList.Count == 3) {
				Debug.Log("もう十番リストを取った！  = " + _count + " | " + _TargetList.Count);
				break;
			}
			hp = 999999;
			int _nextIndex = 0;
			for (int i = 0; i < _TargetList.Count; i++){
				int id = _TargetList [i];
				int nowHp = G_Ring.ChrList [id].getHitpoint ();
				if (nowHp < hp) {
					hp = nowHp;
					chkId = id;
					_nextIndex = i;
				}
			}
			_HpLowList.Add (chkId);
			_TargetList.RemoveAt (_nextIndex);
		}

		// One found gives [a, a, a] and two give [a, b, a]; with three, every remaining target is
		// appended in slot order, so the list can be longer than three and only its first three
		// entries are sorted by HP.
		switch (_HpLowList.Count) {
			case 0:
				break;
			case 1: 
				_HpLowList.Add (_HpLowList [0]);
				_HpLowList.Add (_HpLowList [0]);
				break;
			case 2:
				_HpLowList.Add (_HpLowList[0]);
				break;
			case 3:
				foreach (int _id in _TargetList) {
					_HpLowList.Add (_id);
				}
				break;
		}
		return _HpLowList;
	}

    /// <summary>
    /// ターゲットを最も近い敵１体とる（無ければ-1）
    /// </summary>
    /// <returns>The low hp target.</returns>
    public static int GetNearestAttackTarget(Vector2 _mypos)
    {
        return GetShootAttackTarget(_mypos);
    }

	/// <summary>
	/// ターゲットを最も近い敵１体とる（無ければ-1）
	/// </summary>
	/// <returns>The low hp target.</returns>
	public static int GetShootAttackTarget(Vector2 _mypos)
	{

		// This filter uses ChkTeamAtack and the alive, dead, leave, summon and invisible checks
		// instead of isTargetChr; GetDoubleHomngTarget, GetBigTuskTarget and
		// GetHumanizationRayTarget repeat it.
		List<int> _TargetList = new List<int>();
		//ターゲットリストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i) {
			if (ChkTeamAtack(i))
			{
				continue;
			}
			if (G_instance.G_Ring.ChrList[i].chkAliveChara(false) && 
				!G_instance.G_Ring.ChrList[i].chkDeadChara(false) && 
				!G_instance.G_Ring.ChrList[i].chkLeaveChara() && 
				!G_instance.G_Ring.ChrList[i].chkSummonsChara() && 
				!G_instance.G_Ring.ChrList[i].IsInvisible) {
				
				_TargetList.Add(i);
			}
		}


		if(_TargetList.Count > 0)
		{
			//リスト内のキャラを射程で並び変える
			double[] dist = new double[ _TargetList.Count ];
			int[]    _id  = new int[ _TargetList.Count ];
			
			for(int i=0; i<_TargetList.Count; i++){
				_id[i] = _TargetList[ i ];
				dist[i] = NikuMath.GetPoint2Dist( _mypos , G_instance.G_Ring.ChrList[ _id[i] ].nowpos2 );
			}
			// Array.Sort with a key array reorders the ids by distance; the sort is not stable, so
			// which of two equally distant ids comes first is not fixed.
			Array.Sort( dist , _id );
			for( int i=0; i<_TargetList.Count; i++){
				_TargetList[i] = _id[i];
			}
		}
		else
		{
			return -1;
		}

		return _TargetList [0];
	}

    /// <summary>
    /// ターゲットを最も遠い敵１体とる（無ければ-1）
    /// </summary>
    /// <returns>The low hp target.</returns>
    public static int GetFarthestAttackTarget(Vector2 _mypos)
    {
		// Walks the whole ChrList rather than the first 20 slots, and also requires isEnemyAlive.
		List<ChrStatus> targetList = new List<ChrStatus>();

		//ターゲットリストに現在動作可能なキャラを登録
		G_instance.G_Ring.ChrList.ForEach(_cs => {
			if (!_cs.isTargetChr() || !_cs.isEnemyAlive)
			{
				return;
			}
			targetList.Add(_cs);
		});
        
		if (targetList.Count > 0)
		{
			//リスト内のキャラを射程で並び変える
			targetList = targetList.OrderByDescending(_cs => NikuMath.GetPoint2Dist(_mypos, _cs.nowpos2)).ToList();
			return targetList[0].chrid;
		}
		        
		return -1;
    }

    /// <summary>
    /// 対象が二体以上いる時　ランダムで選ばれた対象にもう一回追撃をかける。渦倉澪部屋
    /// </summary>
    /// <returns>The one random target.</returns>
    public static List<int> GetDoubleHomngTarget(int _max_num)
    {
		List<int> _CandidateList = new List<int>(); //候補
		List<int> _TargetList = new List<int>();    //結果

		//リストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i) {
			//チームが違うかつ、アクション可能であればcandidateListに追加

			if (ChkTeamAtack (i)) {
				continue;
			}
			if (G_instance.G_Ring.ChrList [i].chkAliveChara (false) && 
				!G_instance.G_Ring.ChrList [i].chkDeadChara (false) && 
				!G_instance.G_Ring.ChrList [i].chkLeaveChara () && 
				!G_instance.G_Ring.ChrList [i].chkSummonsChara () && 
				!G_instance.G_Ring.ChrList [i].IsInvisible) {

				_CandidateList.Add (i);
			}
		}

		if (_CandidateList.Count > 0) {
			// When there are no more candidates than shots, whole passes over the candidate list
			// are added while at least that many shots remain, then the rest are random. Example:
			// [a, b] with 5 shots gives a, b, a, b, then one random pick.
			if (_CandidateList.Count <= _max_num) {
				//N数取得で候補数がN数以下なら候補分 + N数に満たない分は候補からランダムで補充
				int cnt = 0;
				while (cnt < _max_num) {
					if(_max_num - cnt < _CandidateList.Count) {
						int _flip = (int)NikuMath.GetRandLogic(_CandidateList.Count, 0, true);
						_TargetList.Add(_CandidateList[_flip]);
						cnt++;
					}else{
						for (int i = 0; i < _CandidateList.Count; i++)
						{
							_TargetList.Add(_CandidateList[i]);
							cnt++;
						}
					}
				}
			} 
			else {
				//取得数が N 候補数なら取得回数に応じてランダムなキャラを登録
				int cnt = 0;
				// More candidates than shots: each shot is a random candidate, redrawn until it
				// differs from the previous shot, so consecutive entries never repeat but
				// non-adjacent ones may.
				while (cnt < _max_num) {
					if (cnt == 0) {
						int _flip = (int)NikuMath.GetRandLogic(_CandidateList.Count, 0, true);
						_TargetList.Add(_CandidateList[_flip]);
						cnt++;
					} 
					else {
						int _flip = (int)NikuMath.GetRandLogic(_CandidateList.Count, 0, true);
						int _id = _CandidateList [_flip];
						if (_id != _TargetList [cnt - 1])
						{
							_TargetList.Add(_id);
							cnt++;
						}
					}
				}
			}
		}
		else
		{
			// With no candidates the list holds _max_num copies of -1, one per shot.
			for (int i = 0; i < _max_num; i++)
			{
				_TargetList.Add(-1);
			}
		}
        return _TargetList;
    }

    /// <summary>
    /// 影法師用ターゲット取得メソッド
    /// </summary>
    /// <returns>The one random target.</returns>
    /// <param name="_mypos">This position.</param>
    public static List<int> GetKagehoushiTarget(int _max_num, Vector2 _mypos)
    {
		List<int> _CandidateList = new List<int>(); //候補
		List<int> _TargetList = new List<int>();    //結果

		//ターゲットリストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i) {
			// Candidates come from isTargetChr and are sorted nearest first, so the result is the
			// nearest _max_num.
			if (isTargetChr(i))
			{
				_CandidateList.Add (i);
			}
		}

		if (_CandidateList.Count > 0) {
			//リスト内のキャラを射程で並び変える
			double[] dist = new double [_CandidateList.Count];
			int[] _id = new int[_CandidateList.Count];
			for(int i = 0; i < _CandidateList.Count; i++){
				_id [i] = _CandidateList [i];
				dist [i] = NikuMath.GetPoint2Dist (_mypos, G_instance.G_Ring.ChrList [_id [i]].nowpos2);
			}
			Array.Sort(dist, _id);
			for(int i = 0; i < _CandidateList.Count; i++){
				_CandidateList [i] = _id [i];
			}

			//最大取得数を指定しているのであれば、上記で並び変えたリスト順で指定数分取得
			if (_CandidateList.Count <= _max_num) {
				// With no more candidates than the limit, the sorted candidate list itself is
				// returned.
				_TargetList = _CandidateList;
			}
			else {
				for (int i = 0; i < _max_num; i++) {
					_TargetList.Add (_CandidateList[i]);
				}
			}
		}
		else
		{
			// With no candidates the result is a single -1, not one per shot.
			_TargetList.Add(-1);
		}

        return _TargetList;
    }


    /// <summary>
    /// 大牙用ターゲット選択メソッド
    /// 入力で指定した距離内に敵がいるかを判定し、範囲内に２体以上敵がいるならば残HP少ない順に２体を指定。それ以下なら同じ対象を二体指定してくる。
    /// 敵がいなければ「-1」の指定が返る。
    /// </summary>
    /// <returns>The one random target.</returns>
    public static List<int> GetBigTuskTarget(double _hitarea, int _max_num, Vector2 _mypos)
    {
		List<int> _CandidateList = new List<int>(); //候補
		List<int> _TargetList = new List<int>();    //結果

		//ターゲットリストに現在動作可能なキャラを登録
		for (int i = 0; i < 20; ++i) {
			//チームが違うかつ、アクション可能であればcandidateListに追加

			if (ChkTeamAtack(i))
			{
				continue;
			}
			if (G_instance.G_Ring.ChrList[i].chkAliveChara(false) && 
				! G_instance.G_Ring.ChrList[i].chkDeadChara(false) && 
				! G_instance.G_Ring.ChrList[i].chkLeaveChara() && 
				! G_instance.G_Ring.ChrList[i].chkSummonsChara () &&
				!G_instance.G_Ring.ChrList[i].IsInvisible) {

				_CandidateList.Add (i);
			}
		}


		if(_CandidateList.Count > 0)
		{
			// A single candidate is returned twice whatever _max_num is.
			if(_CandidateList.Count == 1)
			{
				_TargetList.Add(_CandidateList[0]);
				_TargetList.Add(_CandidateList[0]);
				return _TargetList;
			}
			

			//リスト内のキャラを射程で並び変える
			double[] dist = new double[_CandidateList.Count];
			int[]    _id  = new int[_CandidateList.Count];
			for(int i = 0; i < _CandidateList.Count; i++){
				_id[ i ] = _CandidateList[ i ];
				dist[ i ] = NikuMath.GetPoint2Dist( _mypos , G_instance.G_Ring.ChrList[ _id[i] ].nowpos2 );
			}
			Array.Sort( dist , _id );
			
			for(int i = 0; i < _CandidateList.Count; i++){
				_CandidateList [ i ] = _id[i];
			}


			// Counts how many candidates, nearest first, lie within _hitarea (inclusive), stopping
			// at the first one outside.
			int _doubleCount = 0;//二回攻撃範囲の候補数のカウントと絞込用
			//_CandidateListを見てターゲットが射程内にいるか判定
			for (int i = 0; i < _CandidateList.Count; i++)
			{
				if (_hitarea >= NikuMath.GetPoint2Dist(_mypos, G_instance.G_Ring.ChrList[_id[i]].nowpos2))
				{
					_doubleCount++;
				} 
				else 
				{
					break;
				}
			}
			
			// Example with _hitarea 5: distances 2, 4, 7 count 2 and the nearest _max_num are
			// taken; distances 2, 3, 4 with HP 80, 30, 50 count 3 and the two lowest HP are taken,
			// the 30 and then the 50.
			switch(_doubleCount)
			{
				case 0:
					//_hitareaにとって射程外か、射程が-1だったら近い順に割り当てる。
				case 2:
					//_hitareaが二体目まで適用、二体目の対象を切り捨てていたら二回目の対象はまとめて指定。
					for (int i = 0; i < _max_num; i++)
					{
						_TargetList.Add(_CandidateList[i]);
					}
					break;
				case 1:
					//二体目の対象から全部射程外だったら一体目が投げた距離で、重複する結果。
					_TargetList.Add(_CandidateList[0]);
					_TargetList.Add(_CandidateList[0]);
					break;
				default:
					//三体目も射程内だったら、射程内でHPの少ない二人を弾き出す。
					int[] candidate = new int[_doubleCount];
					double[] hp_param = new double [_doubleCount];
					for (int i = 0; i < _doubleCount; i++)
					{
						candidate[i] = _CandidateList[i];
						hp_param[i] = G_instance.G_Ring.ChrList[_CandidateList[i]].getHitpoint();
					}
					// Sorts the in-range ids by hit points ascending, so the lowest-HP ones come
					// first.
					Array.Sort(hp_param , candidate);
					for (int i = 0; i < _max_num; i++)
					{
						_TargetList.Add(candidate[i]);
					}
					break;
			}
		}
		else
		{
			// With no candidates the list holds _max_num copies of -1.
			for (int i = 0; i < _max_num; i++)
			{
				_TargetList.Add(-1);
			}
		}
		return _TargetList;
    }

    /// <summary>
    /// 美琴用ターゲット選択メソッド
    /// </summary>
    /// <param name="_mypos"></param>
    /// <returns></returns>
    public static int GetHumanizationRayTarget(Vector2 _mypos)
    {
        List<int> _CandidateList = new List<int>(); //候補

        //ターゲットリストに現在動作可能なキャラを登録
        for (int i = 0; i < 20; ++i)
        {
            //チームが違うかつ、アクション可能であればcandidateListに追加

            if (ChkTeamAtack(i))
            {
                continue;
            }
            if (G_instance.G_Ring.ChrList[i].chkAliveChara(false) &&
                !G_instance.G_Ring.ChrList[i].chkDeadChara(false) &&
                !G_instance.G_Ring.ChrList[i].chkLeaveChara() &&
                !G_instance.G_Ring.ChrList[i].chkSummonsChara() &&
                !G_instance.G_Ring.ChrList[i].IsInvisible)
            {

                _CandidateList.Add(i);
            }
        }


        if (_CandidateList.Count > 0)
        {
            //リスト内のキャラを射程で並び変える
            double[] dist = new double[_CandidateList.Count];
            int[] _id = new int[_CandidateList.Count];
            for (int i = 0; i < _CandidateList.Count; i++)
            {
                _id[i] = _CandidateList[i];
                dist[i] = NikuMath.GetPoint2Dist(_mypos, G_instance.G_Ring.ChrList[_id[i]].nowpos2);
            }
            Array.Sort(dist, _id);

            for (int i = 0; i < _CandidateList.Count; i++)
            {
                _CandidateList[i] = _id[i];
            }


            //距離が被った対象がいたら判定
            if (_CandidateList.Count >= 2) {
                double _chkDistance1 = NikuMath.GetPoint2Dist(_mypos, G_instance.G_Ring.ChrList[_id[0]].nowpos2);
                double _chkDistance2 = NikuMath.GetPoint2Dist(_mypos, G_instance.G_Ring.ChrList[_id[1]].nowpos2);
                //距離が被っていたら対象の攻撃力比較して攻撃力が高い方にターゲットを変更
                if(_chkDistance1 == _chkDistance2)
                {
                    int _atk1 = StageDataManager.Instance.GetCharaAtkPow(_id[0] , -1 , G_instance.G_Ring.ChrList [_id [0]].isBreakOn);
                    int _atk2 = StageDataManager.Instance.GetCharaAtkPow(_id[1] , -1 , G_instance.G_Ring.ChrList [_id [1]].isBreakOn);
                    if (_atk1 >= _atk2)
                    {
                        return _CandidateList[0];
                    }
                    return _CandidateList[1];
                }
            }

		
		}
		else
		{
            return -1;
		}
        return _CandidateList[0];
    }
    #endregion

    /// <summary>
    /// 特定の範囲を指定して、射程内にいる敵の中でHPが最低のキャラを1体返却する。
    /// </summary>
    /// <param name="_initiatorPosition">攻撃を行う位置、位置相当を想定する</param>
    /// <returns>見つからなければ -1を返却する</returns>
    public static int GetEnemyInRangeLowestHP(Vector2 _initiatorPosition, float _areaRadius)
    {
		// In PvP or when ChkCharaCom is true for the phase, a random target is returned and the
		// range is ignored.
		if (isPvpMode) {
			return GetOneRandomTarget();
		}
        if (ChkCharaCom(Instance.G_Ring.G_PhaseID)) {
            return GetOneRandomTarget();
        }

        List<int> enemyInRange = SeqBattle.GetAllEnemyInRange(_initiatorPosition, _areaRadius);

        //射程内にいる敵の中でHPが最低のキャラ
        int minHP = int.MaxValue;
        int minHPEnemyID = -1;
        for (int i = 0; i < enemyInRange.Count; ++i)
        {
            ChrStatus chkStatus = G_instance.G_Ring.ChrList[enemyInRange[i]];
            // Strict comparison keeps the earliest in-range slot on ties; -1 remains when nothing
            // is in range.
            if(minHP > chkStatus.getHitpoint())
            {
                minHP = chkStatus.getHitpoint();
                minHPEnemyID = enemyInRange[i];
            }
        }
        return minHPEnemyID;
    }

    /// <summary>
    /// 特定の位置から指定した射程内にいる敵の全てを返却する。
    /// </summary>
    /// <param name="initiatorPosition"></param>
    /// <param name="areaRadius"></param>
    /// <returns></returns>
    public static List<int> GetAllEnemyInRange(Vector2 initiatorPosition, float areaRadius)
    {
        List<int> enemyInRange = new List<int>();
        for (int chkId = 0; chkId < 20; ++chkId)
        {
            ChrStatus chkStatus = G_instance.G_Ring.ChrList[chkId];
            if (!chkStatus.isTargetChr())
            {
                continue;
            }

            if (chkStatus.isInCounterExe)
            {
                continue;
            }

            float dist = Vector2.Distance(initiatorPosition, chkStatus.nowpos2);
            // Circle overlap: a target counts when its centre is within the radius plus its own
            // sizeH, so radius 3 and sizeH 1 include distance 4 and exclude 4.01. Unlike the
            // damage methods, characters in knockback are not filtered here.
            if (dist <= areaRadius + chkStatus.sizeH)
            {
                enemyInRange.Add(chkId);
            }
        }
        return enemyInRange;
    }


    /// <summary>
    /// 指定した体幹ヒットマーカー範囲内にいる敵の情報の取得
    /// </summary>
    /// <param name="_checkCounter">範囲内の敵がカウンター中かどうかを確認するか</param>
    /// <param name="_checkKnockBack">範囲内の敵がノックバック中かどうかを確認するか</param>
    /// <returns>内部KnockBackCountより新しい順で返される</returns>
    public static List<SimpleHitInformation> GetAllEnemyInfoInBodyHitRange(int atkId, bool _checkCounter = true, bool _checkKnockBack = true)
	{
		ChrStatus attackerStatus = G_instance.G_Ring.ChrList[atkId];
		// The attacker's own position is the centre and its sizeH the radius; the two flags are
		// passed on unchanged.
		return SeqBattle.GetAllEnemyInfoInRange(atkId, (Vector2)attackerStatus.nowpos, attackerStatus.sizeH, _checkCounter, _checkKnockBack);
	}
}
