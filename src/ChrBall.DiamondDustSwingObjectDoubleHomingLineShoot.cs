/*
 * Runs four combo attacks of a battle character: Diamond Dust, the swing-object slash, double
 * homing and line shoot. Each setup call reserves COMBOSHARE bullets with CreateBullet, loads
 * G_MoveWait, starts a coroutine and clears CONF_GENERALCOMBOWAIT. Each coroutine polls
 * SerchFreeBullet once per fixed frame until it has enough bullet IDs, attaches the prefab with
 * SetComboGameObject, then positions, activates and animates the bullets. Every path, success or
 * failure, ends in that attack's _EndCombo_ routine, which resets the character through SeqBattle.
 * The coroutines share the fields G_MoveWait, G_AtcComLevel, the bullet ID fields and the DH
 * lists, so one combo must finish before the next starts.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using NORVIRIX;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;

public partial class ChrBall : UIPartsBase {

//=============================================================================
/*
 * ダイヤモンドダスト開始.
 */
//=============================================================================
	IEnumerator _StartCombo_DiamondDust() {
		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//! 自分のステータス.
		ChrStatus myStatus = SeqBattle.GetChrStatus(G_ObjIndex);

		//! MAXアタック（COMBO）の判定に使います.
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, myStatus.isBreakOn);
	
		// The combo value is clamped to 1..4 before it indexes the scale table, so a raw value of
		// 0 uses entry 1 and a raw value of 7 uses entry 4.
		G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		//! リングキャッシュの数値によって弾を大きくします.
		Vector3 _tmpVec3 = _DD_BulletScale[G_AtcComLevel];
		// -1 means no bullet is held yet. It stays -1 if the search below gives up.
		DDBulletID = -1;

		//------------------------------
		while(true) {
			//! BulletIDを探します.
			int _id = -1;
			// SerchFreeBullet returns -1 when no bullet is free. Each failed poll costs one unit
			// of G_MoveWait, so here G_MoveWait works as a budget of fixed frames, not seconds.
			if((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1) {
				//! 弾を取得できた.
				DDBulletID = _id;
				// The scale is applied as soon as the ID is taken, before the bullet is shown.
				BulletManager.SetBulletScale(DDBulletID, _tmpVec3);
				break;
			}

			//! ムーブ待ち.
			G_MoveWait--;

			//! キャンセル判定.
			if(G_MoveWait <= 0) {
				//! ダイヤモンドダスト演出失敗っす.
				Debug.LogError("prefabみつからないんじゃぁ～～");
				// Failure still goes through the end routine, so the character's display, pose and
				// combo flags are restored.
				_EndCombo_DiamondDust();
				//------------------------------
				yield break;
			}

			//------------------------------
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//! 弾は…いる…よな…?
		GameObject _BulletObj = null;
		// The ContainsKey check keeps the indexer from throwing when this character has no combo
		// object.
		if(StageDataManager.Instance.ComboAtackObjList.ContainsKey(G_ObjIndex)) {
			_BulletObj = StageDataManager.Instance.ComboAtackObjList[G_ObjIndex];
		}

		//! 弾登録.
		if(_BulletObj == null) {
			// Without a prefab the bullet is never activated, and the combo ends right away.
			_EndCombo_DiamondDust();
			//------------------------------
			yield break;
		}
		// The prefab is bound to the acquired ID so later calls on DDBulletID act on it.
		BulletManager.SetComboGameObject(DDBulletID, _BulletObj);

		//! 敵視線エフェクトの場所.
		Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		// The onomatopoeia effect is jittered by a random amount in ±DH_SPD_BULLET2NDDOWN on each
		// axis around the character, so repeated uses don't stack exactly.
		float _randF_1 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! X
		float _onoX = _myPos.x + _randF_1;
		float _randF_2 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! Y
		float _onoY = _myPos.y + _randF_2;

		//! ドキュン丼.
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f);

		//! 1f待つ.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		//! 決められた場所にセットして起動.
		BulletManager.SetBulletPos(DDBulletID, myStatus.nowpos2);
		// Activation comes after the one-frame wait and the position set, so the bullet first
		// appears at nowpos2.
		BulletManager.Instance.SetBulletActive(DDBulletID);

		//--------------------
		//! Move & Attack OK!
		//--------------------
		DiamondDustBulletBase diamondDustBullet = BulletManager.GetBulletObj(DDBulletID).GetComponentInChildren<DiamondDustBulletBase>();
		// If the bullet has no DiamondDustBulletBase component, the attack step is skipped and the
		// combo ends at once.
		if(diamondDustBullet != null) {
			// Yielding on the nested coroutine holds off the end routine until the bullet's
			// move-and-attack finishes.
			yield return StartCoroutine(diamondDustBullet._MoveAttack(DDBulletID, _BulletObj, G_ObjIndex, G_AtcComLevel));
		}

		//------------------------------
		_EndCombo_DiamondDust();
	}

//=============================================================================
/*
 * ダイヤモンドダスト終了.
 */
//=============================================================================
	void _EndCombo_DiamondDust() {
		//! COMBOクリア.
		SeqBattle.ClrComboAtack(G_ObjIndex);

		//! Dispリコール.
		SetBodyDispON();
		// The character returns to the WAIT pattern, facing -90 degrees with speed 0, before the
		// combo-use flag is cleared.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		//! 向き.
		SeqBattle.SetCharaDir(G_ObjIndex, -90f);

		//! スピード.
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		//! COMBOクリア.
		SeqBattle.ClrComboUse(G_ObjIndex);

		//! 影オン!
		SetShadowON();
		// Idle is turned back on last, after shadow and display, just before CONF_READY is
		// cleared.
		ChgChrIdleON();

		//! レディー状態解除.
		SetConf(CONF_STS.CONF_READY, false);
	}

//=============================================================================
/*
 * オーラスラッシュ開始.
 */
//=============================================================================
	public void SetCombo_SwingObjectAttack(COMBO_DATA.SwingObjectType _DispType)
	{
		//------------------------------
		ChgChrIdleOFF();

		//------------------------------
		//! 開放できそうなBULLET場所を探します.
		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);	//! とりあえず追加.
		// AURA_BASE_TIME is counted down by Time.deltaTime in the coroutine, so in this first
		// phase G_MoveWait is a time value.
		G_MoveWait = AURA_BASE_TIME;

		//-----------------------
		//! コルーチンスタートっす.
		StartCoroutine(_StartCombo_SwingObjectAttack(_DispType));

		//! レディー状態に.
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

//=============================================================================
/*
 * オーラスラッシュ開始.
 */
//=============================================================================
	IEnumerator _StartCombo_SwingObjectAttack(COMBO_DATA.SwingObjectType _DispType)
	{
		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;
	
		// Phase one is a timed delay. Nothing else happens until the loaded time has been used up.
		while(G_MoveWait > 0)
		{
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// G_MoveWait is reloaded and from here counts failed bullet polls, one per fixed frame.
		G_MoveWait = PolaNailAttackRadius;

		SwingObjBulletID = -1;

		bool _ob_flag = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		// Same 1..4 clamp as the other combos. The level also picks the hit size below, at index
		// level-1.
		G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, _ob_flag), 1, 4);

		Vector3 _tmpVec3 = Vector3.one;
		// A level missing from _SOA_BulletScale leaves the bullet at unit scale.
		if (_SOA_BulletScale.ContainsKey(G_AtcComLevel))
		{
			_tmpVec3 = _SOA_BulletScale[G_AtcComLevel];
		}

		// Character size is taken relative to 0.56. For example, size 0.84 gives 1.5, and a table
		// entry (2, 2, 1) becomes (3, 3, 1). Both x and y take the entry's x component; z is left
		// unscaled.
		float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
		_tmpVec3 = new Vector3(_tmpVec3.x * tmpsca, _tmpVec3.x * tmpsca, _tmpVec3.z);

		// The character's display is changed before the bullet search begins.
		_SwingObjectAttackCharDisp(_DispType);

		while(true)
		{
			//! BulletIDを探します.
			int _id = -1;
			if((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
			{
				//! 弾を取得できた.
				SwingObjBulletID = _id;
				
				// The size-adjusted scale goes onto the bullet at the moment it is acquired.
				BulletManager.SetBulletScale(SwingObjBulletID, _tmpVec3);
				break;
			}

			//! ムーブ待ち.
			G_MoveWait--;

			//! キャンセル判定.
			if(G_MoveWait <= 0)
			{
				//! オーラスラッシュ演出失敗っす.
				Debug.LogError("prefabみつからないんじゃぁ～～");
				// On a search timeout, the end routine restores the full body display hidden
				// above.
				_EndCombo_SwingObjectAttack();
				//------------------------------
				yield break;
			}

			//------------------------------
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//! 弾は…いる…よな…?
		GameObject _BulletObj = _getComboPrefab();

		//! 弾登録.
		if(_BulletObj == null)
		{
			// With no prefab, the acquired bullet is left unbound and the combo ends.
			_EndCombo_SwingObjectAttack();
			//------------------------------
			yield break;
		}
		// The prefab is bound before the position is set and before the bullet is activated.
		BulletManager.SetComboGameObject(SwingObjBulletID, _BulletObj);
		
		//! 敵視線エフェクトの場所.
		Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
		float _randF_1 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! X
		float _onoX = _myPos.x + _randF_1;
		float _randF_2 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! Y
		float _onoY = _myPos.y + _randF_2;

		//! ドキュン丼.
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f);

		// The bullet is placed at the character's x/y. The z component is dropped.
		Vector2 _myPos2 = new Vector2(_myPos.x, _myPos.y);

		// The bullet is only positioned here; _SwingObjHitAnimation activates it after one more
		// fixed frame.
		BulletManager.SetBulletPos(SwingObjBulletID, _myPos2);

		//! 着弾演出.
		yield return StartCoroutine(_SwingObjHitAnimation(SwingObjBulletID));

		//------------------------------
		_EndCombo_SwingObjectAttack();
	}

	/// <summary>
	/// Chooses which part of the character stays visible. HEAD leaves only the body, BODY leaves
	/// only the head, and WHOLE_BODY hides the body display. Any other value changes nothing.
	/// </summary>
	void _SwingObjectAttackCharDisp(COMBO_DATA.SwingObjectType _DispType)
	{
		if (_DispType == COMBO_DATA.SwingObjectType.HEAD)
		{
			//! 頭なしキョンシー.
			SetCharaDispBodyOnly();
		}

		else if (_DispType == COMBO_DATA.SwingObjectType.BODY)
		{
			//! 頭のみキョンシー.
			SetCharaDispHeadOnly();
		
		}
		else if(_DispType== COMBO_DATA.SwingObjectType.WHOLE_BODY)
		{
			//! 全身キョンシー.
			SetBodyDispOFF();
		}
	}

	/// <summary>
	/// オーラスラッシュ着弾演出.
	/// </summary>
	IEnumerator _SwingObjHitAnimation(int _BulletId)
	{
		// One fixed frame passes between positioning and activation.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The ID passed in is activated. The animation lookup below reads SwingObjBulletID, which
		// holds the same ID when called from _StartCombo_SwingObjectAttack.
		BulletManager.Instance.SetBulletActive(_BulletId);

		//! 弾アニメ開始.
		Combo_1201 SwingObjAnim = BulletManager.GetBulletObj(SwingObjBulletID).GetComponentInChildren<Combo_1201>();

		// A bullet with no Combo_1201 component still runs its hit checks; only the sprite
		// animation is skipped.
		if (SwingObjAnim != null)
		{
			SwingObjAnim.AnimStart();
		}

		// Same size factor as the bullet scale. It also widens the hit range below.
		float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;

		// The animation lasts 1.2 seconds. A hit check fires each time the 0.3-second timer runs
		// out, at most three times. The timer is not reduced on the frame it fires, so with a 0.02
		// s fixed step the checks land near 0.32, 0.64 and 0.96 s.
		float _loop_time = 0.3f;
		float _anim_time = 1.2f;
		int _swingcnt = 3;

		while(_anim_time > 0)
		{
			if (_swingcnt > 0)
			{
				if (_loop_time <= 0)
				{
					// The hit size table is zero-based, so levels 1..4 read indices 0..3.
					int _hitlen = (int)SeqBattle.Instance.GetComboHitSize(Niku.Models.Data.ComboData.Type.SwingObjectAttack, G_AtcComLevel - 1);

					// The range grows only for characters larger than the baseline. For example, a
					// range of 100 at factor 1.5 becomes 150, then 135 after the 0.9 reduction.
					// Factors of 1 or less keep the table value.
					if (tmpsca > 1f)
					{
						int _hitInt = (int)NikuMath.MulIntFloat(_hitlen , tmpsca);

						_hitlen = (int)NikuMath.MulIntFloat(_hitInt , 0.9f);
					}

					// The hit sound plays only when the check reports that something was hit.
					if (SeqBattle.Instance._SwingObjectAttackHitCheck(G_ObjIndex, _hitlen))
					{
						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27);
					}

					// Each check uses up one swing and restarts the 0.3-second timer.
					_swingcnt--;
					_loop_time = 0.3f;
				}
				else
				{
					_loop_time -= Time.fixedDeltaTime;
				}
			}

			_anim_time -= Time.fixedDeltaTime;

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The bullet is stopped only once the full 1.2 seconds have passed, even if every swing
		// has already fired.
		BulletManager.StopBullet(_BulletId);
	}

	/// <summary>
	/// オーラスラッシュ終了.
	/// </summary>
	void _EndCombo_SwingObjectAttack()
	{
		// Unlike the Diamond Dust end, this one does not call SetShadowON, and it also clears
		// CHR_USESTS_SPABLON.
		SeqBattle.ClrComboAtack(G_ObjIndex);

		//! Dispリコール.
		SetBodyDispON();
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		//! 向き.
		SeqBattle.SetCharaDir(G_ObjIndex, -90f);

		//! スピード.
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		//! COMBOクリア.
		SeqBattle.ClrComboUse(G_ObjIndex);

		// Idle is restored before the combo-attack status is cleared.
		ChgChrIdleON();

		//! コンボ攻撃状態解除.
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		//! レディー状態解除.
		SetConf(CONF_STS.CONF_READY, false);
	}

//=============================================================================
/*
 * ダブルホーミング開始.
 */
//=============================================================================
	public void SetCombo_DoubleHomingAttack(int _max_num) {
		//------------------------------
		ChgChrIdleOFF();

		//-----------------------
		G_MoveWait = AURA_BASE_TIME;
		// The bullet count is stored for the coroutine. Later code indexes DHBulletIDList,
		// DHTargetIDList and DHbullet_moveendflg up to this count.
		DH_BulletMaxNum = _max_num;

		//-----------------------
		//! とりあえずここで最大予備数一発取って保留にしとくわよ.
		DHbullet_moveendflg.Clear();
		// Each reserved bullet gets a matching false end flag. The flag list is rebuilt on every
		// call, so its length always equals DH_BulletMaxNum.
		for(int i = 0; i < DH_BulletMaxNum; i++) {
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
			DHbullet_moveendflg.Add(false);
		}

		//-----------------------
		//! コルーチンスタートっす.
		StartCoroutine(_StartCombo_DoubleHomingAttack());

		//! レディー状態に.
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

//=============================================================================
/*
 * ダブルホーミング開始.
 */
//=============================================================================
	IEnumerator _StartCombo_DoubleHomingAttack() {
		//------------------------------
		//! 自分のステータス.
		ChrStatus MySts = SeqBattle.GetChrStatus(G_ObjIndex);

		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//! エフェクトをプレイして、MoveWait秒消化する.
		while(G_MoveWait > 0) {
			// Phase one: the AURA_BASE_TIME delay, counted in time units.
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//! 元の位置を記憶して名前を短くしておくですよ.
		Vector3 _nowpos = MySts.nowpos;

		//------------------------------
		//! 攻撃相手をリストアップしておくですよ..
		DHTargetIDList = SeqBattle.GetDoubleHomngTarget(DH_BulletMaxNum);
		
		//------------------------------
		//! Move待ち数を戻しておきますよ.
		int _bullet_count = 0;	//! 見つけたらチェック.
		// G_MoveWait becomes a budget of failed fixed frames for the bullet search.
		G_MoveWait = PolaNailAttackRadius;

		//------------------------------
		//! いらなくても後で消すわ.
		while(true) {
			//! BulletIDを探します.
			int _id = -1;
			// At most one bullet is taken per fixed frame, so collecting four takes at least four
			// frames. IDs are appended to DHBulletIDList, which the end routine clears.
			if((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1) {

				//! 弾を取得できた.
				DHBulletIDList.Add(_id);

				//! それチェック.
				_bullet_count++;
			}

			//! 取得終了
			if(_bullet_count >= DH_BulletMaxNum) {
				// The loop exits as soon as the count reaches DH_BulletMaxNum, without spending a
				// frame's budget on that pass.
				break;
			}

			//! ムーブ待ち.
			G_MoveWait--;

			//! キャンセル判定.
			if(G_MoveWait <= 0) {
				//! とったIDをクリーンアップする.
				Debug.LogError("prefabみつからないんじゃぁ～～");
				// A search timeout ends the combo, which also clears any IDs already collected.
				_EndCombo_DoubleHomingAttack();
				//------------------------------
				yield break;
			}

			//------------------------------
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		
		//------------------------------
		//! ゲットした弾のGameObjectを取りってくるですよ..
		GameObject[] _BulletObj = new GameObject[DH_BulletMaxNum];
		// One prefab reference is fetched for each bullet, in the same order as DHBulletIDList.
		for(int i = 0; i < _BulletObj.Length; i++) {
			_BulletObj[i] = _getComboPrefab();
		}
		
		//------------------------------
		//! BulletManagerに登録しちゃう.
		for(int i = 0; i < _BulletObj.Length; i++) {
			// A single missing prefab aborts the combo before any bullet is registered past that
			// index.
			if(_BulletObj[i] == null) {
				//! 取れてない.
				_EndCombo_DoubleHomingAttack();
				//------------------------------
				yield break;
			}
			// Bullet i gets the prefab fetched at index i.
			BulletManager.SetComboGameObject(DHBulletIDList[i], _BulletObj[i]);
		}

		//------------------------------
		//! bulletManagerからGameObject取れるかなー？？？.
		GameObject _checkBulletObj = null;
		// Each bound bullet is checked to confirm BulletManager can return its GameObject before
		// the attack goes on.
		for(int i = 0; i < DH_BulletMaxNum; i++) {
			_checkBulletObj = BulletManager.GetBulletObj(DHBulletIDList[i]);
			// Any missing object ends the combo right away.
			if(_checkBulletObj == null) {
				Debug.LogError("ちゃんとオブジェクト取得できなかったお");
				//------------------------------
				//! とれてないからクリーンアップ.
				_EndCombo_DoubleHomingAttack();
				yield break;
			}
		}

		//------------------------------
		for(int i = 0; i < DH_BulletMaxNum; i++) {
			// The bullets stay stopped until the firing loop activates them one by one.
			BulletManager.StopBullet(DHBulletIDList[i]);
		}

		//------------------------------
		//! ホーミングオブジェクトを作っておくですよ..
		GameObject[] _setHomingObj = new GameObject[2];
		// Exactly two homing display objects are made, whatever the bullet count. Each is a copy
		// of the combo prefab placed at the origin.
		for(int i = 0; i < _setHomingObj.Length; i++) {
			GameObject _homingObj = _getComboPrefab();
			if(_homingObj != null) {
				// Instantiate copies the prefab, and the `as` cast leaves null if the result is
				// not a GameObject.
				_setHomingObj[i] = Instantiate(_homingObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			}
		}

		//! 生成待ち時間を戻しておきますよ.
		G_MoveWait = PolaNailAttackRadius;

		//------------------------------
		//! 出来てなかったら終わりましょう.
		_bullet_count = 0;
		// Counts the copies that exist. Fewer than two uses up G_MoveWait one frame at a time and
		// then ends the combo.
		while(true) {
			_bullet_count = 0;
			for(int i = 0; i < _setHomingObj.Length; i++) {
				if(_setHomingObj[i] != null) {
					//! 存在してねーと使い物になんないっす.
					_bullet_count++;
				}
			}

			//! GETできたら終了.
			if(_bullet_count >= 2) {
				// Both copies exist, so the SetActive calls below can index them without null
				// checks.
				break;
			}

			//! ウェイト待ち.
			G_MoveWait--;

			//! キャンセル判定.
			if(G_MoveWait <= 0) {
				Debug.LogError("Instantiate出来てないんじゃー");

				//! とれてないからクリーンアップ.
				_EndCombo_DoubleHomingAttack();
				//------------------------------
				yield break;
			}

			//------------------------------
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//------------------------------
		//! 出現したらまず見えないから切る.
		for(int i = 0; i < _setHomingObj.Length; i++) {
			// The copies are hidden until _DoubleHomingBulletSetMove positions them and shows
			// them.
			_setHomingObj[i].SetActive(false);
		}

		//-----------------------
		//! ここでスマッシュアタックフラグ挿す.
		SeqBattle.SetCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);

		//------------------------------
		//! 動作コルーチンを呼ぶですよ..
		{
			//! ここでちょっと手前に来る演出を入れる.
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// Squash step: over 0.1 s the body's y scale eases from 1 to DH_SCA_1STDOWN while
				// the position sinks 10 units.
				SetBodyScale(new Vector2(1f, Fade.Lerp(1f, DH_SCA_1STDOWN, _t, Easing.QuadOut)));
				MySts.setNowPos(new Vector3(_nowpos.x, Fade.Lerp(_nowpos.y, _nowpos.y - 10f, _t, Easing.QuadOut), _nowpos.z), false);
			}
			, 0.1f, false));

			//! ここでちょっと手前に来る演出を入れる.
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// Rebound step: over 0.3 s the scale returns to 1 and the position rises to 10
				// above the start.
				SetBodyScale(new Vector2(1f, Fade.Lerp(DH_SCA_1STDOWN, 1f, _t, Easing.QuadOut)));
				MySts.setNowPos(new Vector3(_nowpos.x, Fade.Lerp(_nowpos.y, _nowpos.y + 10f, _t, Easing.QuadOut), _nowpos.z), false);
				// The offset is 700 + (-260 - y), so y plus the offset always equals 440. For
				// example, y = -300 gives an offset of 740.
				SetOffsetPos(new Vector2(0, Fade.Lerp(0, 700f + (-260f - _nowpos.y), _t, Easing.QuadOut)));
			}
			, 0.3f, false));

			//------------------------------
			//! 大きいコルーチンを使って移動.
			Coroutine[] cr = new Coroutine[2];
			// The false flag places its copy at -sizeH and true places it at +sizeH, so the two
			// drop in from opposite sides.
			cr[0] = StartCoroutine(_DoubleHomingBulletSetMove(_setHomingObj[0], false));
			cr[1] = StartCoroutine(_DoubleHomingBulletSetMove(_setHomingObj[1], true));

			//------------------------------
			//! 移動終わる待ち.
			yield return cr[0];
			// Both drop-ins must finish before the flash plays.
			yield return cr[1];

			//------------------------------
			//! フラッシュエフェクト.
			GameObject _flashefc_obj;
			// The flash object comes from ModelManager's DHFLASH entry.
			if ((_flashefc_obj = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.DHFLASH), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
			{
				yield break;
			}

			if (_flashefc_obj != null)
			{
				// The flash takes this object's layer and parent, so it draws with the character.
				NGUITools.SetLayer(_flashefc_obj, gameObject.layer);
				_flashefc_obj.transform.parent = transform;
				_flashefc_obj.transform.localScale = Vector3.one;

				// The flash sits at the same raised height as the body offset set above.
				_flashefc_obj.transform.localPosition =
					new Vector3(0, 700f + (-260f - _nowpos.y), 0);

				_flashefc_obj.SetActive(true);
			}

			// Timing: the flash holds for 0.1 s, fades its sprite alpha from 1 to 0 over 0.1 s, is
			// destroyed, then 0.2 s passes before firing.
			yield return this.WaitForFixedSeconds(0.1f);

			if (_flashefc_obj != null)
			{
				UISprite _flash_spr = _flashefc_obj.GetComponentInChildren<UISprite>();

				if (_flash_spr != null)
				{
					yield return StartCoroutine(Fade.FloatFade((_t) =>
					{
						// Without a UISprite the fade is skipped and the flash is destroyed after
						// the hold.
						_flash_spr.alpha = Fade.Lerp(1f, 0f, _t, Easing.Linear);
					}, 0.1f, false));
				}
				Destroy(_flashefc_obj);
				_flashefc_obj = null;
			}

			yield return this.WaitForFixedSeconds(0.2f);

			//! 弾の配置.
			_nowpos = MySts.nowpos;

			// _nowpos was just re-read, so bullets spawn at the current position. They sit sizeH
			// to the left and right, raised by the current display offset.
			BulletManager.SetBulletPos(DHBulletIDList[0], new Vector2(_nowpos.x - MySts.sizeH, _nowpos.y + GetOffsetPos().y));
			BulletManager.SetBulletPos(DHBulletIDList[1], new Vector2(_nowpos.x + MySts.sizeH, _nowpos.y + GetOffsetPos().y));
			// With four bullets, bullets 2 and 3 start on top of bullets 0 and 1. For any count
			// other than 4, only the first two are positioned here.
			if(DH_BulletMaxNum == 4) {
				BulletManager.SetBulletPos(DHBulletIDList[2], new Vector2(_nowpos.x - MySts.sizeH, _nowpos.y + GetOffsetPos().y));
				BulletManager.SetBulletPos(DHBulletIDList[3], new Vector2(_nowpos.x + MySts.sizeH, _nowpos.y + GetOffsetPos().y));
			}

			//------------------------------
			//! 終了確認フラグ初期化.
			bool[] _bullet_hitflg = new bool[DH_BulletMaxNum];

			//------------------------------
			//! 攻撃オブジェクトを出したら発射.
			for(int i = 0; i < DH_BulletMaxNum; i++) {
				// The end flags are reset here because _DoubleHomigBulletShoot sets them to true
				// asynchronously.
				DHbullet_moveendflg[i] = false;
				_bullet_hitflg[i] = false;

				//! 表示検査も設定.
				BulletManager.Instance.SetBulletActive(DHBulletIDList[i]);

				//! ホーミングのオブジェクト処理場.
				if(_setHomingObj.Length > i) {
					// The first two bullets replace the two homing display copies, which are
					// destroyed as those bullets are fired.
					if(_setHomingObj[i] != null) {
						Destroy(_setHomingObj[i]);
						_setHomingObj[i] = null;
					}
				}

				//! そいつの移動.
				StartCoroutine(_DoubleHomigBulletShoot(DHBulletIDList[i], DHTargetIDList[i], i));

				//! かわりばんこの少し間.
				yield return this.WaitForFixedSeconds(0.06f);
			}

			// The damage rate is read once, after firing, using the break state at that moment.
			float _rate = RingCashManager.GetCharaComboAtackRate(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);

			while(true) {
				//! Bullet終了フラグが帰ってくるまで待ちます.
				for(int i = 0; i < DH_BulletMaxNum; i++) {
					//! 終了フラグ.
					if(DHbullet_moveendflg[i]) {
						//! 照合しつつダメージ与える.
						if(!_bullet_hitflg[i]) {
							// Damage is checked once per bullet, only after its move has ended,
							// with a radius of 32 and the combo rate.
							if(SeqBattle.Instance.ComboThunderHitCheck(G_ObjIndex, DHBulletIDList[i], 32f, _rate)) {

								//! ドキュン丼代わりの分かりやすい奴を発生させる.
								Vector3 _tartgetPos = SeqBattle.GetCharaPosi(DHTargetIDList[i]);
								float _randF_1 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! X
								float _onoX = _tartgetPos.x + _randF_1;
								float _randF_2 = (float)NikuMath.GetRandFloat(-DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);	//! Y
								float _onoY = _tartgetPos.y + _randF_2;
								// The hit effect is jittered around the target's position.
								HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, _onoX, _onoY, 0.55f);
							}

							// The bullet counts as resolved whether it hit or missed, so it is
							// never checked again.
							_bullet_hitflg[i] = true;
						}
					}
				}

				//! 可能数チェック.
				int _hitendcount = 0;
				// The loop ends only when every bullet has resolved. A bullet whose move never
				// ends keeps this loop running.
				for(int i = 0; i < DH_BulletMaxNum; i++) {
					if(_bullet_hitflg[i]) {
						_hitendcount++;
					}
				}

				//! 終了確認.
				if(_hitendcount >= DH_BulletMaxNum) {
					break;
				}

				//------------------------------
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			//! パーニング消去です.
			for(int i = 0; i < DH_BulletMaxNum; i++) {
				// All bullets are stopped together once every hit check is done.
				BulletManager.StopBullet(DHBulletIDList[i]);	//! Hit時点ではもう停止していいから.
			}

			//------------------------------
			//! 帰りの演出.
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// Over 0.3 s the offset eases from its raised value back to 0. The value uses the
				// _nowpos re-read just before firing.
				SetOffsetPos(new Vector2(0, Fade.Lerp(700f + (-260f - _nowpos.y), 0, _t, Easing.QuadOut)));
			}
			, 0.3f, false));

			//! ここでちょっと手前に来る演出を入れる.
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				// The landing squash repeats the opening dip: scale down and sink 10 over 0.1 s.
				SetBodyScale(new Vector2(1f, Fade.Lerp(1f, DH_SCA_1STDOWN, _t, Easing.QuadOut)));
				MySts.setNowPos(new Vector3(_nowpos.x, Fade.Lerp(_nowpos.y, _nowpos.y - 10f, _t, Easing.QuadOut), _nowpos.z), false);
			}
			, 0.1f, false));

			//! ここでちょっと手前に来る演出を入れる.
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				SetBodyScale(new Vector2(1f, Fade.Lerp(DH_SCA_1STDOWN, 1f, _t, Easing.QuadOut)));
				// The body then eases from 10 below back to _nowpos.y with scale 1, ending where
				// it started.
				MySts.setNowPos(new Vector3(_nowpos.x, Fade.Lerp(_nowpos.y - 10f, _nowpos.y, _t, Easing.QuadOut), _nowpos.z), false);
			}
			, 0.1f, false));

			//! スマッシュアタックフラグオフ.
			SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);
		}

		//------------------------------
		_EndCombo_DoubleHomingAttack();
	}

//=============================================================================
/*
 * ダブルホーミング、ホーミングスタートコルーチン.
 */
//=============================================================================
	IEnumerator _DoubleHomingBulletSetMove(GameObject _homingObj, bool _dirflg) {
		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//! くるくるする
		Transform _homingTrans = null;

		//------------------------------
		//! 自分のステータス.
		ChrStatus _chrsts = SeqBattle.GetChrStatus(G_ObjIndex);

		//! とりあえず配置するお (設置.
		if(_homingObj != null) {
			// The copy is moved to the character's bottom layer before it is shown.
			SetChrBottomLayer(_homingObj);

			_homingTrans = _homingObj.transform;
		
			// The false flag gives the left side and true gives the right, at
			// DH_BULLETSTART_HEIGHT.
			if(_dirflg == false) {
				_homingTrans.localPosition = new Vector3(-_chrsts.sizeH, DH_BULLETSTART_HEIGHT, 0);
			} else {
				_homingTrans.localPosition = new Vector3(_chrsts.sizeH, DH_BULLETSTART_HEIGHT, 0);
			}

			// The copy is turned on only after its position is set, so it does not flash at the
			// origin.
			_homingObj.SetActive(true);
		}
		
		//------------------------------
		Vector2 _stpos = new Vector2(_homingTrans.localPosition.x, _homingTrans.localPosition.y);
		// The end point keeps x and drops to y = 150.
		Vector2 _edpos = new Vector2(_homingTrans.localPosition.x, 150);

		//------------------------------
		//! 線形で落ちてくる.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			// A linear fall over 0.2 s, at constant x.
			_homingTrans.localPosition = new Vector3(_stpos.x, Fade.Lerp(_stpos.y, _edpos.y, _t, Easing.Linear), 0);
		}
		, 0.2f, false));

		//! この位置で回して待つです.
		_homingTrans.localEulerAngles = new Vector3(0, 0, 210);
		// After the fall the copy is rotated 210 degrees and moved 45 to the right, to y = -150.
		// For example, a start x of -40 ends at (5, -150).
		_homingTrans.localPosition = new Vector3(_stpos.x + 45, -150, 0);
	}

//=============================================================================
/*
 * ダブルホーミング、ホーミングアニメーション.
 */
//=============================================================================
	IEnumerator _DoubleHomigBulletShoot(int _bulletID, int _targetID, int _bulletcount) {
		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//------------------------------
		//! 自分のステータス.
		Transform _bulletTrans = BulletManager.GetBulletObj(_bulletID).transform;
		// This is the caster's status. _chrpos keeps its position at the start of this shot for
		// the offset bounce.
		ChrStatus _chsts = SeqBattle.GetChrStatus(G_ObjIndex);

		//------------------------------
		//! 移動値格納.
		Vector3 _chrpos = _chsts.nowpos;
		// The bullet starts wherever the firing loop placed it.
		Vector2 _stpos = new Vector2(_bulletTrans.localPosition.x, _bulletTrans.localPosition.y);
		Vector2 _edpos = Vector2.zero;
		if(_targetID != -1) {
			_edpos = SeqBattle.GetChrStatus(_targetID).nowpos2;
			// The aim point is the target's nowpos2 shifted in y by DH_MOVE_BULLET2NDDOWN. The
			// move speed is DH_SPD_BULLET2NDDOWN and the bullet faces its direction of travel.
			_edpos.y += DH_MOVE_BULLET2NDDOWN;
			BulletManager.SetAnimeMovePos(_bulletID, _stpos, _edpos, DH_SPD_BULLET2NDDOWN, Bullet.DIRTYPE.HEAD);
		}
		else {
			//! みつからんばさ.
			_edpos = new Vector2(0, 85);
			// With no target (-1), the bullet flies to the fixed point (0, 85).
			BulletManager.SetAnimeMovePos(_bulletID, _stpos, _edpos, DH_SPD_BULLET2NDDOWN, Bullet.DIRTYPE.HEAD);
		}
		
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// Each shot pushes the raised body up 10 units and back over 0.2 s. Staggered shots
			// bounce it again each time.
			SetOffsetPos(new Vector3(0, Fade.Lerp(700f + (-260f - _chrpos.y), 700f + (-260f - _chrpos.y) + 10f, _t, Easing.QuadOut), _chrpos.z));
		}
		, 0.1f, false));

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			SetOffsetPos(new Vector3(0, Fade.Lerp(700f + (-260f - _chrpos.y) + 10f, 700f + (-260f - _chrpos.y), _t, Easing.QuadOut), _chrpos.z));
		}
		, 0.1f, false));

		//! 移動が終わるまで待つです.
		while(BulletManager.ChkAnmEnd(_bulletID) == false) {
			// Polls every fixed frame until BulletManager reports that the move animation has
			// ended.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//------------------------------
		//! サイクルを終了したことを通知.
		DHbullet_moveendflg[_bulletcount] = true;
	}

//=============================================================================
/*
 * ダブルホーミング、ホーミング終了.
 */
//=============================================================================
	void _EndCombo_DoubleHomingAttack() {
		//! COMBOクリア.
		SeqBattle.ClrComboAtack(G_ObjIndex);

		//! Dispリコール.
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);

		//! 向き.
		SeqBattle.SetCharaDir(G_ObjIndex, -90f);

		//! スピード.
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		//! COMBOクリア.
		SeqBattle.ClrComboUse(G_ObjIndex);

		//! クリアしてないフラグをクリア.
		DHBulletIDList.Clear();
		// Both lists are cleared so the next double homing run appends to empty lists.
		DHTargetIDList.Clear();

		// This end routine does not call SetBodyDispON or SetShadowON; it turns the SP icon back
		// on instead.
		ChgChrIdleON();

		//! SPボタンを点ける.
		SeqBattle.Instance.SetSpKkdIconON(G_ObjIndex);

		//! コンボ攻撃状態解除.
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);

		//! レディー状態解除.
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Returns true only when a target is found and the coroutine starts. With no target it returns
	/// false, and only G_TargetID (-1) changes.
	/// </summary>
	public bool SetCombo_LineShoot(double _movedir) {
		var _myPos2 = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);

		//! ターゲットID検索.
		G_TargetID = SeqBattle.GetShootAttackTarget(_myPos2);

		//! もしターゲットが検知出来てたら正面に弾をぶっぱなし続ける.
		if(G_TargetID != -1) {
			//! ターゲットの半分前を目標にするのもあり.
			Vector2 _target = new Vector2(SeqBattle.GetCharaPosi(G_TargetID).x, SeqBattle.GetCharaPosi(G_TargetID).y);

			// The angle from the caster to the target is stored and later used to spread the
			// beams.
			G_AtkComAngle = NikuMath.GetPoint2Ang(_myPos2, _target);

			//------------------------------
			//! なんかコルーチン呼ぶです.
			StartCoroutine(_StartCombo_LineShoot());

			//------------------------------
			//! レディー状態に.
			SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
			// CONF_GENERALCOMBOWAIT is cleared only on the success path.
			return true;
		} else {
			return false;
		}
	}

//=============================================================================
/*
 * 貫通攻撃開始.
 */
//=============================================================================
	IEnumerator _StartCombo_LineShoot() {
		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//! まずは数を決める.
		int _bulletnum = _GetLineShotBulletNum();

		List<int> _bulletList = new List<int>();
		// The callback replaces the list. A null result means the bullets could not be acquired.
		yield return StartCoroutine(_SetLineShotBullet(_bulletnum, result => _bulletList = result));

		// Null ends the combo without activating anything.
		if(_bulletList == null) {
			//! プレイし終わってんのにZリセット.
			_EndCombo_LineShot();
			//------------------------------
			yield break;
		}

		GameObject _bulletObj = _getComboPrefab();

		//! BulletManagerにGameObjectを登録.
		if(_bulletObj == null) {
			_EndCombo_LineShot();
			//------------------------------
			yield break;
		}
		
		// Every beam gets the same prefab reference.
		foreach(var _bullet in _bulletList) {
			BulletManager.SetComboGameObject(_bullet, _bulletObj);
		}
		
		//! 弾道の展開.
		var _myPos2 = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		float _setDegree = (float)G_AtkComAngle;

		// Every beam starts at the caster and moves along the same direction for 1.2 s.
		for(int i = 0; i < _bulletList.Count; i++) {
			int _bulletid = _bulletList[i];
			BulletManager.SetBulletPos(_bulletid, _myPos2);

			//! 必要な終点を指定する.
			var _radian = Mathf.Deg2Rad * (NikuMath.ModRotValF(_setDegree - 270 + 90));
			var _tPos = new Vector2(Mathf.Cos(_radian), Mathf.Sin(_radian));
			// Integer division pairs the beams by distance: i = 0,1 travel 150, i = 2,3 travel
			// 300, i = 4,5 travel 450. So each pair shares an end point.
			_tPos = (_tPos * ((i / 2 + 1) * 150));
			// The y offset is subtracted, while x is added.
			var _myEndPos = new Vector2((_myPos2.x + _tPos.x), (_myPos2.y - _tPos.y));

			BulletManager.SetAnimeMovePos(_bulletid, _myPos2, _myEndPos, 1.2f);
		}
		
		//! 貫通攻撃開始.
		StartCoroutine(_LineShotBullet(SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn, _bulletList));
	}

//=============================================================================
/*
 * 貫通攻撃: ビームを全部出して反動をつけ、全ビームの当たり判定が終わったら終了.
 * (ダメージ倍率はビームごとの判定がブレイク状態から引く)
 */
//=============================================================================
	IEnumerator _LineShotBullet(bool _isBreakOn, List<int> _bulletList) {
		// One fixed frame passes before the beams activate.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var _crList = new List<Coroutine>();
		foreach(var _bullet in _bulletList) {
			BulletManager.Instance.SetBulletActive(_bullet);
			// One wait coroutine is started per beam, so the end routine runs only after all of
			// them return.
			_crList.Add(StartCoroutine(_WaitLineShotEnd(_bullet)));
		}
		// The knockback runs alongside the beams and is not waited on.
		StartCoroutine(_LineShotKnockBackMove());

		foreach(var _cr in _crList) {
			yield return _cr;
		}
		// The end runs once, after every beam's wait has finished.
		_EndCombo_LineShot();
	}

//=============================================================================
/*
 * 貫通攻撃用ビーム取得.
 */
//=============================================================================
	int _GetLineShotBulletNum () {
		// Same 1..4 level clamp as the other combos.
		int _level = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn), 1, 4);
		if(LINE_SHOT_NUM_LIST.ContainsKey(_level)) {
			return LINE_SHOT_NUM_LIST[_level];
		} else {
			// A level missing from the table yields 0 beams. The acquisition then succeeds on its
			// first poll with an empty list.
			return 0;
		}
	}

//=============================================================================
/*
 * 貫通攻撃用家庭より事前に必要な分のビーム取得.
 */
//=============================================================================
	IEnumerator _SetLineShotBullet(int _bulletNum, System.Action<List<int>> _callback) {
		for(int i = 0; i < _bulletNum; i++) {
			// One bullet is reserved for each beam before searching.
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		//------------------------------
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//! BulletIDを探します.
		var _bulletList = new List<int>();

		int _bullet_count = 0;
		// A local budget of at most 100 polls, one per fixed frame, independent of G_MoveWait.
		int _G_MoveWait = 100;	//! ずっとbulletget判定できるだけだからゲタ履かせておくわよ.
		// The post-decrement means the 100th pass sees the counter at 0, and a failed exit leaves
		// it at -1.
		while(_G_MoveWait-- > 0) {
			int _id;
			if((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1) {
				//! 弾を取得できた.
				_bulletList.Add(_id);

				//! それチェック.
				_bullet_count++;
			}

			//! 取得終了
			if(_bullet_count == _bulletNum) {
				// Finishing on the 100th poll still leaves the counter at 0, which the test below
				// treats as failure.
				break;
			}

			//------------------------------
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//! 終了待ち失敗.
		if(_G_MoveWait <= 0 || _bullet_count != _bulletNum) {
			// Failure reports null through the callback, and the caller ends the combo.
			Debug.LogError("line shot bullet prefab not found");
			_callback(null);
			//------------------------------
			yield break;
		}

		//! いらないものは一時的に消しておきます.
		foreach(var _bullet in _bulletList) {
			// The found bullets stay stopped until _LineShotBullet activates them.
			BulletManager.StopBullet(_bullet);
		}

		//! 返します.
		_callback(_bulletList);
	}
}
