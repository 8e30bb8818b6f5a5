/*
 * Static facade over per-mode battle caches: every query goes to the PvP or the PvE cache object
 * according to SeqBattle.isPvpMode, which is read afresh on each call. OnStartScene builds exactly
 * one of the two caches once SeqBattle exists, Awake and Clear drop them, and the Setup methods
 * forward fill requests to the active one. PvE calls also forward the OB break flags that PvP
 * calls drop. Several PvE-only features answer with fixed defaults in PvP, and combo type, rank
 * and rate come from StageDataManager in either mode.
 */
using UnityEngine;
using Niku.Models.Data;

public class RingCashManager : MonoBehaviour
{
	// プロパティ
	private static RingCashManager _instance = null;
	public static RingCashManager Instance { 
		get{
			return _instance;
		} 
	}
	
	/// <summary>
	/// At most one of these two is non-null: InitCashData sets the one matching the mode and nulls
	/// the other, so a call made in the other mode would dereference null.
	/// </summary>
	private RingCashManagerPvE _CashDataPvE = null;
	private RingCashManagerPvP _CashDataPvP = null;	
	/// <summary>
	/// Once true, OnStartScene stops building caches; Clear leaves this flag as it is.
	/// </summary>
	private bool _CashManagerInitialized = false;
	
	public bool G_CashManagerInitialized { get { return _CashManagerInitialized; } }

	/// <summary>
	/// キャッシュ用クラスの生成
	/// </summary>
	private bool InitCashData() {

		// Returning false leaves _CashManagerInitialized false, so the next OnStartScene tries
		// again.
		if( SeqBattle.Instance==null ){ return false; }
		
		if( SeqBattle.isPvpMode ){
			_CashDataPvP = new RingCashManagerPvP();
			_CashDataPvE = null;
		}else{
			_CashDataPvE = new RingCashManagerPvE();
			_CashDataPvP = null;
		}
	
		return true;
	}
	
	void Awake(){ 	
		// The static accessors below use _instance without a null check, so they depend on this
		// having run; only Clear tolerates a missing instance.
		_instance = this;
		_CashManagerInitialized = false;
		_CashDataPvE = null;
		_CashDataPvP = null;
	}
	
	void OnStartScene( bool isFirstTime ){
		// isFirstTime is not used; only the first successful InitCashData takes effect.
		if( !_CashManagerInitialized ){
			_CashManagerInitialized = InitCashData();
		}
	}
	
	public static void Clear() {
		if( _instance != null ){
			// Each cache is cleared before its reference is dropped; afterwards both stay null
			// until another InitCashData runs.
			if( _instance._CashDataPvE != null ){
				_instance._CashDataPvE.Clear();
				_instance._CashDataPvE = null;
			}
			if( _instance._CashDataPvP != null ){
				_instance._CashDataPvP.Clear();
				_instance._CashDataPvP = null;
			}
		}
	}
	
	//================================================
	//キャッシュ系
	//================================================
	
	// キャッシュデータをセットする ローブバトル前(Rope)
	public static void SetupCashDataRope(){
		// Like every accessor here, this needs the cache for the current mode to exist, which
		// InitCashData provides through OnStartScene.
		if( SeqBattle.isPvpMode ){
			_instance._CashDataPvP.SetupCashDataRope();
		}else{
			_instance._CashDataPvE.SetupCashDataRope();
		}
	}

	//キャッシュデータをセットする ラウンド前(Round)
	public static void SetupCashDataRound()
	{
		if( SeqBattle.isPvpMode ){
			_instance._CashDataPvP.SetupCashDataRound();
		}else{
			_instance._CashDataPvE.SetupCashDataRound();
		}
	}
		
	//キャッシュデータをセットする
	public static void SetupCashDataChr(int slotId)
	{
		// Round data for the slot is set up before its rope data, in both modes.
		if( SeqBattle.isPvpMode ){
			_instance._CashDataPvP.SetupCashDataRoundChr(slotId);
			_instance._CashDataPvP.SetupCashDataRopeChr(slotId);
		}else{
			_instance._CashDataPvE.SetupCashDataRoundChr(slotId);
			_instance._CashDataPvE.SetupCashDataRopeChr(slotId);
		}
	}
	
	//ステージデータ取得
	public static void SetupCashDataStage()
	{
		if( SeqBattle.isPvpMode ){
			_instance._CashDataPvP.SetupCashDataStage();
		}else{
			_instance._CashDataPvE.SetupCashDataStage();
		}
	}
	
	//================================================
	//キャラデータ取得系
	//================================================
	
	/// <summary>
	/// キャラクターキャンバスサイズ取得
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static float GetCharaSize(int objid)
	{
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetCharaSize(objid);
		}else{
			return _instance._CashDataPvE.GetCharaSize(objid);
		}
	}
	
	public static float GetCharaDefaultSize(int objid){
		
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetCharaDefaultSize(objid);
		}else{
			// Both caches take objid alone here, so the branch only picks which cache answers.
			return _instance._CashDataPvE.GetCharaDefaultSize(objid);
		}
	}
	
	//キャラクターの基礎スピード取得	符号付き
	//--------------------------------------------------------------------------------------
	public static float GetCharaBaseSpd(int objid, bool _ob_f = false)
	{
		// Starts at zero so retVal is assigned before the mode branch overwrites it.
		shielded_float retVal = (shielded_float)0f;
		
		if( SeqBattle.isPvpMode ){
			// The PvP cache is not given _ob_f; only the PvE path uses it.
			retVal = (shielded_float)_instance._CashDataPvP.GetCharaBaseSpd(objid);
		}else{
			retVal = (shielded_float)_instance._CashDataPvE.GetCharaBaseSpd(objid,_ob_f);
		}
		
		// [SEQ5MERGE]妨害（イアリング装備時）
		retVal = (shielded_float)((float)retVal * (float)SeqBattle.GetChrStatus(objid).debuff_speed_coef);
		// Logs on every call, each time the speed is requested.
		Debug.Log("#GetCharaBaseSpd objid=" + objid + " result=" + retVal);
		
		return (float)retVal;
	}
	
	/// <summary>
	/// キャラクターが影を持っているか
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static bool CheckCanvasGuard(int objid, bool _ob_f)
	{
		// In PvP the _ob_f flag is dropped; the same pattern holds for the Web and Wax variants
		// below.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.CheckCanvasGuard(objid);
		}else{
			return _instance._CashDataPvE.CheckCanvasGuard(objid,_ob_f);
		}
	}
	
	/// <summary>
	/// キャラクターが空気を持っているか
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static bool CheckCanvasGuardWeb(int objid, bool _ob_f)
	{
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.CheckCanvasGuardWeb(objid);
		}else{
			return _instance._CashDataPvE.CheckCanvasGuardWeb(objid,_ob_f);
		}
	}
	
	/// <summary>
	/// キャラクターが斬っているか
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static bool CheckCanvasGuardWax(int objid, bool _ob_f)
	{
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.CheckCanvasGuardWax(objid);
		}else{
			return _instance._CashDataPvE.CheckCanvasGuardWax(objid,_ob_f);
		}
	}
	
	/// <summary>
	/// キャラクターの技Type 取得
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static ComboData.Type GetCharaComboType(int objid, bool _ob_f){
		// Reads StageDataManager in both modes; neither _ob_f nor either cache is involved.
		return StageDataManager.Instance.GetCharaComboType(objid);
	}
	
	/// <summary>
	/// リングの基礎摩擦を取得
	/// </summary>
	public static double GetNormalRingFrict() {
		// Mode-dependent like GetRingFrict; both return double rather than the shielded types used
		// elsewhere.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetNormalRingFrict();
		}else{
			return _instance._CashDataPvE.GetNormalRingFrict();
		}
	}
	
	/// <summary>
	/// リングの摩擦を取得
	/// </summary>
	public static double GetRingFrict()
	{
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetRingFrict();
		}else{
			return _instance._CashDataPvE.GetRingFrict();
		}
	}
	
	
	/// <summary>
	/// キャラクターＢの適性値 取得
	/// </summary>
	/// <param name="objid"></param>
	/// <returns></returns>
	public static int GetCharaComboValueB(int objid, bool _ob_f){
		// Unlike GetCharaComboType and GetCharaComboAtackRate, this forwards _ob_f to
		// StageDataManager.
		return StageDataManager.Instance.GetCharaComboRank(objid, _ob_f);
	}
	
	public static float GetCharaComboAtackRate(int objid, bool _ob_f){
		// _ob_f is accepted but not forwarded.
		return StageDataManager.Instance.GetCharaComboAtackRate(objid);
	}
	
	/// <summary>
	/// リング反射値取得
	/// </summary>
	/// <returns></returns>
	public static shielded_float GetRopeBounceValue(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		
		// The cache result is cast to shielded_float in both branches.
		if( SeqBattle.isPvpMode ){
			return (shielded_float)_instance._CashDataPvP.GetRopeBounceValue(_chkdir);
		}else{
			return (shielded_float)_instance._CashDataPvE.GetRopeBounceValue(_chkdir);
		}
	}
	
	
	/// <summary>
	///ギミックロープチェック (Type:None/Slow/JumpBoost/Burst/Charge)
	/// </summary>
	/// <param name="_chkdir">Chkdir.</param>
	/// <returns>NOT NULL == Chked</returns>
	public static RopeData.Type ChkGimicRope(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		// The same direction goes to whichever cache is active.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.ChkGimicRope(_chkdir);
		}else{
			return _instance._CashDataPvE.ChkGimicRope(_chkdir);
		}
	}
	
	
	/// <summary>
	/// ドロップアイテムの有無を確認
	/// </summary>
	/// <param name="_slotno"></param>
	/// <returns></returns>
	public static bool ChkDropItem(int _slotno){
		// PvP has no drop items: this and the next two lookups answer false, NONE and 0 without
		// touching any cache.
		if( SeqBattle.isPvpMode ){
			return false;
		}else{
			return _instance._CashDataPvE.ChkDropItem( _slotno );
		}
	}
	
	/// <summary>
	/// 敵のドロップアイテムの種類を取得
	/// </summary>
	/// <param name="_slotno"></param>
	/// <returns></returns>
	public static NIKU_ENUMS.DROPTYPE GetEnemyDropItemType(int _slotno){
		if( SeqBattle.isPvpMode ){
			return NIKU_ENUMS.DROPTYPE.NONE;
		}else{
			return _instance._CashDataPvE.GetEnemyDropItemType( _slotno );
		}
	}
	
	/// <summary>
	/// 敵のドロップアイテムの【個数】を取得
	/// </summary>
	/// <param name="_slotno"></param>
	/// <returns></returns>
	public static int GetEnemyDropItemNum(int _slotno){
		if( SeqBattle.isPvpMode ){
			return 0;
		}else{
			return _instance._CashDataPvE.GetEnemyDropItemNum( _slotno );
		}
	}
	
	
	/// <summary>
	/// 必殺技属性取得
	/// </summary>
	/// <returns></returns>
	public static AttackType GetAttackType(int objid, bool _ob_f)
	{
		// PvE also receives _ob_f; PvP resolves by objid alone.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetAttackType(objid);
		}else{
			return _instance._CashDataPvE.GetAttackType(objid,_ob_f);
		}
	}
	
	/// <summary>
	/// 引力属性取得
	/// </summary>
	/// <returns></returns>
	public static HeroAttribute GetCharaAttribute(int objid, bool _ob_f)
	{
		// Same routing as GetAttackType: only the PvE cache gets _ob_f.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetCharaAttribute(objid);
		}else{
			return _instance._CashDataPvE.GetCharaAttribute(objid,_ob_f);
		}
	}
	
	
	//--------------------------------------------------------------------------------------
	// [SEQ5MERGE] 状態異常耐性（ＯＢフラグ追加）
	// 
	//--------------------------------------------------------------------------------------
	
	/// <summary>
	/// 攻撃者がキラー系（神盾・武装貫通）を持っていた場合に、相手が特定の属性を持っていたら、攻撃を無効
	/// </summary>
	public static bool IsActiveAnyKiller(int _atkid, int _revid,bool _atkObBreakFlag,bool _revObBreakFlag) {
		
		// Only the PvE cache receives the attacker's and receiver's OB break flags; PvP decides
		// from the two ids.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.IsActiveAnyKiller(_atkid, _revid);
		}else{
			return _instance._CashDataPvE.IsActiveAnyKiller(_atkid, _revid, _atkObBreakFlag, _revObBreakFlag);
		}
	}
	
	/// <summary>
	/// 攻撃をかけるキャラが上記以外の技属性を持っていいたら、防御アップが発動
	/// 攻撃食らったキャラが上記以外の属をもっていても発動
	/// </summary>
	public static bool CheckUkemi(int _atkid, int _revid, bool _tagflg)
	{
		// _tagflg is forwarded in both modes, unlike the OB flags elsewhere.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.CheckUkemi(_atkid, _revid, _tagflg);
		}else{
			return _instance._CashDataPvE.CheckUkemi(_atkid, _revid, _tagflg);
		}
	}
	
	//--------------------------------------------------------------------------------------
	// 
	// 何らかのボスステージの時に、ボスが出場しているか確認
	//--------------------------------------------------------------------------------------
	public static bool ChkBossUse(int _stgno = -1, bool _chkmedboss = false)
	{
		// The defaults -1 and false go to the PvE cache unchanged; PvP always reports no boss.
		if( SeqBattle.isPvpMode ){
			return false;
		}else{
			return _instance._CashDataPvE.ChkBossUse(_stgno, _chkmedboss);
		}
	}
	
	/// <summary>
	/// ボスのスロット位置(0～5)を取得する
	/// なければ -1
	/// </summary>
	public static int GetBossSlot(){
		if( SeqBattle.isPvpMode ){
			// -1 in PvP matches the no-boss value of the PvE lookup.
			return -1;
		}else{
			return _instance._CashDataPvE.GetBossSlot();
		}
	}
	
	
	
	//--------------------------------------------------------------------------------------
	// [SEQ5MERGE] 状態異常耐性（ＯＢフラグ追加）bosssealQuestの引数
	//  - 連続ビート容易
	// 
	//--------------------------------------------------------------------------------------
	
	/// <summary>
	/// 連続ビート容易
	/// カウンター発動時、まれにカウンター攻撃をガードする状態が１回目のカウンター発動後にＮターン（０も含む）続く。
	/// どんなカウンター攻撃に対してもガード可能で、ダメージゼロ版繋ぎ無し表示
	/// </summary>
	public static bool CheckRopeGuard(int _chrid, int _chksts, bool _obBreakFlag)
	{
		if( SeqBattle.isPvpMode ){
			// _chksts goes to both caches; _obBreakFlag goes only to PvE.
			return _instance._CashDataPvP.CheckRopeGuard( _chrid, _chksts );
		}else{
			return _instance._CashDataPvE.CheckRopeGuard( _chrid, _chksts, _obBreakFlag );
		}
	}
	
	/// <summary>
	/// 体力回復2-1
	/// 最大体力の１％を各ターン開始前に回復
	/// 常時発動する
	/// </summary>
	public static bool CheckRopeRecover(int _chrid, int _chksts, ref int _recoverVal, bool _obBreakFlag)
	{
		if( SeqBattle.isPvpMode ){
			// _recoverVal is passed by reference to the cache in either mode, so its value after
			// the call is whatever the cache leaves in it.
			return _instance._CashDataPvP.CheckRopeRecover( _chrid, _chksts, ref _recoverVal );
		}else{
			return _instance._CashDataPvE.CheckRopeRecover( _chrid, _chksts, ref _recoverVal, _obBreakFlag );
		}
	}
	
	/// <summary>
	/// 攻撃力強化2-2
	/// 通常攻撃時のダメージが最大1.45倍になったり、かすりヒットが全ヒットになったりする。
	/// 常時発動する
	/// </summary>
	public static bool CheckRopeBoost(int _chrid, int _chksts, ref int _boostVal, bool _obBreakFlag)
	{
		if( SeqBattle.isPvpMode ){
			// _boostVal follows the same by-reference path as _recoverVal above.
			return _instance._CashDataPvP.CheckRopeBoost( _chrid, _chksts, ref _boostVal );
		}else{
			return _instance._CashDataPvE.CheckRopeBoost( _chrid, _chksts, ref _boostVal, _obBreakFlag );
		}
	}
	
	/// <summary>
	/// 全身力
	/// スペシャルホールド中に通常ホールドを使うことができる特殊返し
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static bool CheckOverBody (int _slotno){
		// PvP never reports this hold ability, so no cache is consulted there.
		if( SeqBattle.isPvpMode ){
			return false;
		}else{
			return _instance._CashDataPvE.CheckOverBody( _slotno );
		}
	}

	
	/// <summary>
	/// アンチギミックチェック（テクスチャ残し系＋弾き弾かれ系 統合版）
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static bool CheckAntiGimmick(int _chrid, EnemyTrapData.Type _TrapData, ref bool _removeFlag,bool _obBreakFlag, bool _isEnemyGimmick = true){
		if( SeqBattle.isPvpMode ){
			// PvP drops both _obBreakFlag and _isEnemyGimmick, so the default of true only matters
			// for PvE.
			return _instance._CashDataPvP.CheckAntiGimmick( _chrid, _TrapData, ref _removeFlag );
		}else{
			return _instance._CashDataPvE.CheckAntiGimmick( _chrid, _TrapData, ref _removeFlag, _obBreakFlag, _isEnemyGimmick );
		}
	}
	
	/// <summary>
	/// 健康度
	///ターン開始時にHPが回復し、状態異常無効化と混乱、暗闇無効化
	///状態異常無効化は色々持ってないとかで混乱しないと思う
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static int GetTurnStartHeal(int _slotno){
		if( SeqBattle.isPvpMode ){
			// Both modes use the same call; the heal amount is an int taken straight from the
			// cache.
			return _instance._CashDataPvP.GetTurnStartHeal( _slotno );
		}else{
			return _instance._CashDataPvE.GetTurnStartHeal( _slotno );
		}
	}
	
	/// <summary>
	/// 健康度
	/// 攻撃者が状態異常攻撃を仕掛けたときに、被攻撃者がこれを持っていた場合に攻撃ストップ
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static bool CheckRecoveryStatus(int _slotno){
		if( SeqBattle.isPvpMode ){
			// Routed by slot number alone in both modes.
			return _instance._CashDataPvP.CheckRecoveryStatus( _slotno );
		}else{
			return _instance._CashDataPvE.CheckRecoveryStatus( _slotno );
		}
	}
	
	/// <summary>
	/// カウンター
	///通常攻撃を受けたときにまれに
	///60％*√（ノーマルリング摩擦係数/現行ステージの摩擦係数 ）
	///の確率でカウンターする。
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static float GetCounterAttackRate(int _chrid, ref AbilityData.Type _ability_type , bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			// _ability_type travels by reference into either cache, so callers read it after the
			// call; only PvE also gets _obBreakFlag.
			return _instance._CashDataPvP.GetCounterAttackRate( _chrid, ref _ability_type );
		}else{
			return _instance._CashDataPvE.GetCounterAttackRate( _chrid, ref _ability_type, _obBreakFlag );
		}
	}
	
	//回復量上昇（回復アビリティ用に新規に作る）dxg_seq7
	public static int GetRecoveryValue(int _slotno){
		// Routed like GetTurnStartHeal, with no extra flags.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetRecoveryValue( _slotno );
		}else{
			return _instance._CashDataPvE.GetRecoveryValue( _slotno );
		}
	}
	
	//getoka	ホールド発動などのターンで１ターン加速する		１ターンで１回のみ
	//--------------------------------------------------------------------------------------
	public static bool CheckSpecialTurnFast(int _slotno){
		if( SeqBattle.isPvpMode ){
			// With no PvP cache call, PvP turns are never sped up by this check.
			return false;
		}else{
			return _instance._CashDataPvE.CheckSpecialTurnFast( _slotno );
		}
	}
	
	/// <summary>
	/// スノウ・ポイズンマスク
	/// 凍結・猛毒無効
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static bool IsAntiPoison(int _slotno,bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.IsAntiPoison( _slotno);
		}else{
			return _instance._CashDataPvE.IsAntiPoison( _slotno,_obBreakFlag);
		}
	}
	
	/// <summary>
	/// 無効化の有無を確認
	/// </summary>
	/// <param name="_chrid"></param>
	public static bool CanInvalidatedRopeSlow(int _chrid,int _hitst) {
		// _hitst is forwarded to both caches together with the character id.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.CanInvalidatedRopeSlow(_chrid,_hitst);
		}else{
			return _instance._CashDataPvE.CanInvalidatedRopeSlow(_chrid,_hitst);
		}
	}
		
	// 回避率を取得
	//--------------------------------------------------------------------------------------
	public static float GetEvasionRate(int _slotno ,ref AbilityData.Type _ability_type , bool _obBreakFlag){
		// The matching limit comes from GetEvasionUsageLimit with the same arguments; both take
		// _ability_type by reference.
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetEvasionRate( _slotno ,ref _ability_type );
		}else{
			return _instance._CashDataPvE.GetEvasionRate( _slotno ,ref _ability_type,_obBreakFlag);
		}
	}
	
	/// <summary>
	/// 回避発動回数の上限を取得
	/// </summary>
	public static int GetEvasionUsageLimit(int _slotno ,ref AbilityData.Type _ability_type, bool _obBreakFlag)
	{
		if( SeqBattle.isPvpMode ){
			// Only the PvE lookup may vary with _obBreakFlag.
			return _instance._CashDataPvP.GetEvasionUsageLimit( _slotno ,ref _ability_type );
		}else{
			return _instance._CashDataPvE.GetEvasionUsageLimit( _slotno ,ref _ability_type,_obBreakFlag);
		}
	}
	
	// 猫目
	/// <summary>
	///猫目
	///常時発動
	///　ビートにかかった状態異常の残りターンを1ターン延長するｘ1.2倍で小数点[四捨五入]
	/// ただしあ
	///るスロットのビート時に発動ということは、相手の方が敵のビートに対して先手を打って発動させることになるので、相手キャラが減らした残りターン数に延長効果が入る。
	/// </summary>
	//--------------------------------------------------------------------------------------
	public static bool IsStunEvasion(int _slotno, bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			// Stun evasion is exposed as three lookups: this on/off check, GetStunEvasionRate and
			// GetStunUsageLimit.
			return _instance._CashDataPvP.IsStunEvasion( _slotno );
		}else{
			return _instance._CashDataPvE.IsStunEvasion( _slotno ,_obBreakFlag);
		}
	}
	
	//  （条件つ・、雨・暑熱限定の低確に発動する常時スタン延長。効果は猫目と同じ。限界上限あり 100%で発動）
	//--------------------------------------------------------------------------------------
	public static float GetStunEvasionRate(int _slotno, bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			return _instance._CashDataPvP.GetStunEvasionRate( _slotno );
		}else{
			// The PvE rate lookup also receives _obBreakFlag; PvP looks up the slot alone.
			return _instance._CashDataPvE.GetStunEvasionRate( _slotno, _obBreakFlag );
		}
	}
	
	//  （条件つ・、雨・暑熱限定の低確に発動する常時スタン延長。効果は猫目と同じ。限界上限あり 100%で発動）
	//--------------------------------------------------------------------------------------
	public static int GetStunUsageLimit(int _slotno, bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			// The public name GetStunUsageLimit maps to GetStunEvasionUsageLimit on both caches.
			return _instance._CashDataPvP.GetStunEvasionUsageLimit( _slotno );
		}else{
			return _instance._CashDataPvE.GetStunEvasionUsageLimit( _slotno, _obBreakFlag );
		}
	}

	//--------------------------------------------------------------------------------------	
	// 初撃１強化
	// ターン開始から３秒間攻撃力が最大１．３倍になり、そのね下０．３７５ずつ減少する
	//--------------------------------------------------------------------------------------
	public static bool IsInitialAttackBuff( int _slotno, bool _obBreakFlag ){
		if( SeqBattle.isPvpMode ){
			// The initial attack buff is likewise split into a flag, a maximum multiplier and a
			// usage limit, each routed the same way with _obBreakFlag for PvE only.
			return _instance._CashDataPvP.IsInitialAttackBuff(_slotno);
		}else{
			return _instance._CashDataPvE.IsInitialAttackBuff(_slotno,_obBreakFlag);
		}
	}

	//--------------------------------------------------------------------------------------	
	// 初撃１強化
	// ターン開始から３秒間攻撃力が最大１．３倍になり、そのね下０．３７５ずつ減少する
	//--------------------------------------------------------------------------------------
	public static float GetInitialAttackBuffMaxBuff( int _slotno,bool _obBreakFlag ){
		if( SeqBattle.isPvpMode ){
			// The maximum is returned as a plain float from the active cache.
			return _instance._CashDataPvP.GetInitialAttackBuffMaxBuff(_slotno);
		}else{
			return _instance._CashDataPvE.GetInitialAttackBuffMaxBuff(_slotno,_obBreakFlag);
		}
	}

	//--------------------------------------------------------------------------------------	
	// 初撃１強化
	// ターン開始から３秒間攻撃力が最大１．３倍になり、そのね下０．３７５ずつ減少する
	//--------------------------------------------------------------------------------------
	public static int GetInitialAttackBuffUsageLimit( int _slotno ,bool _obBreakFlag){
		if( SeqBattle.isPvpMode ){
			// Last of the three; the int limit comes straight from the active cache.
			return _instance._CashDataPvP.GetInitialAttackBuffUsageLimit(_slotno);
		}else{
			return _instance._CashDataPvE.GetInitialAttackBuffUsageLimit(_slotno, _obBreakFlag);
		}
	}
}
