/*
 * Caches per-slot character values for up to 20 slots, each with two variants chosen by the _ob_f
 * flag, and one rope value per direction, so repeated lookups during a round read arrays instead
 * of calling StageDataManager. Two ready flags pick between cache and live call: _chrReady for
 * character values and _ropeReady for rope values. Stage setup runs a round setup and then
 * snapshots the sizes as defaults; round setup fills every slot and then the ropes; Clear drops
 * both flags, which sends every getter back to live reads until the next setup.
 */
using Niku.Models.Data;

/// <summary>
/// RingCashManager のキャッシュ (PVE): the character sizes, base speeds, attributes and attack types
/// are taken from StageDataManager when the stage, round or a character is set up, and kept until
/// the next setup; the rope values are taken at each rope setup. Every other answer comes straight
/// from StageDataManager, which reads the break (over body) state from the characters itself.
/// </summary>
public class RingCashManagerPvE
{
	/// <summary>
	/// Slot ids run 0 to 19; once the cache is ready, an objid outside that range throws
	/// IndexOutOfRangeException from the array read.
	/// </summary>
	private const int CHR_MAX = 20;
	/// <summary>
	/// One entry per direction value below the enum's CNT member, indexed by the direction cast to
	/// int.
	/// </summary>
	private const int DIR_MAX = (int)NIKU_ENUMS.NIKUDIR.CNT;

	private readonly float[] _size = new float[CHR_MAX];
	/// <summary>
	/// Written only by SetupCashDataStage, so it keeps the sizes from stage start while _size
	/// follows each round.
	/// </summary>
	private readonly float[] _defaultSize = new float[CHR_MAX];
	/// <summary>
	/// The second index is 0 for the _ob_f == false variant and 1 for true, matching ob == 1 in
	/// SetupCashDataRoundChr.
	/// </summary>
	private readonly float[,] _baseSpd = new float[CHR_MAX, 2];
	private readonly HeroAttribute[,] _attribute = new HeroAttribute[CHR_MAX, 2];
	private readonly AttackType[,] _attackType = new AttackType[CHR_MAX, 2];
	private readonly float[] _ropeBounce = new float[DIR_MAX];
	private readonly RopeData.Type[] _gimicRope = new RopeData.Type[DIR_MAX];
	/// <summary>
	/// Raised only after SetupCashDataRound has filled all 20 slots; setting up one slot on its own
	/// never raises it.
	/// </summary>
	private bool _chrReady = false;
	private bool _ropeReady = false;

	/// <summary>
	/// Leaves the arrays holding their old values; with the flags down those values are ignored,
	/// and the next setup overwrites them.
	/// </summary>
	public void Clear()
	{
		_chrReady = false;
		_ropeReady = false;
	}

	public void SetupCashDataStage()
	{
		// Round setup must come first so the defaults copy freshly read sizes. Example: slot 3 has
		// size 1.2 at stage setup and 1.5 after a later round setup; GetCharaDefaultSize(3) still
		// gives 1.2 while GetCharaSize(3) gives 1.5.
		SetupCashDataRound();
		for (int ii = 0; ii < CHR_MAX; ii++)
		{
			_defaultSize[ii] = _size[ii];
		}
	}

	public void SetupCashDataRound()
	{
		for (int ii = 0; ii < CHR_MAX; ii++)
		{
			SetupCashDataRoundChr(ii);
		}
		_chrReady = true;
		SetupCashDataRope();
	}

	/// <summary>
	/// Refreshes one slot; while _chrReady is already up, that slot's next reads return the new
	/// values at once.
	/// </summary>
	public void SetupCashDataRoundChr(int _slotno)
	{
		StageDataManager sdm = StageDataManager.Instance;
		_size[_slotno] = sdm.GetCharaSize(_slotno);
		for (int ob = 0; ob < 2; ob++)
		{
			// The -1 here is the same argument the uncached path of GetCharaBaseSpd passes, so
			// cached and live answers agree.
			_baseSpd[_slotno, ob] = sdm.GetCharaBaseSpd(_slotno, -1, ob == 1);
			_attribute[_slotno, ob] = sdm.GetCharaAttribute(_slotno, ob == 1);
			_attackType[_slotno, ob] = sdm.GetAttackType(_slotno, ob == 1);
		}
	}

	public void SetupCashDataRopeChr(int _slotno)
	{
		SetupCashDataRope();
	}

	public void SetupCashDataRope()
	{
		for (int dir = 0; dir < DIR_MAX; dir++)
		{
			_ropeBounce[dir] = StageDataManager.Instance.GetRopeBounceValue((NIKU_ENUMS.NIKUDIR)dir);
			_gimicRope[dir] = StageDataManager.Instance.ChkGimicRope((NIKU_ENUMS.NIKUDIR)dir);
		}
		// Raised even on the first rope setup, so the rope getters switch to the cache
		// independently of _chrReady.
		_ropeReady = true;
	}

	public float GetCharaSize(int objid)
	{
		return _chrReady ? _size[objid] : StageDataManager.Instance.GetCharaSize(objid);
	}

	/// <summary>
	/// Before the cache is ready there is no snapshot, so this falls back to the live current size,
	/// the same answer GetCharaSize gives.
	/// </summary>
	public float GetCharaDefaultSize(int objid)
	{
		return _chrReady ? _defaultSize[objid] : StageDataManager.Instance.GetCharaSize(objid);
	}

	public float GetCharaBaseSpd(int objid, bool _ob_f = false)
	{
		return _chrReady ? _baseSpd[objid, _ob_f ? 1 : 0] : StageDataManager.Instance.GetCharaBaseSpd(objid, -1, _ob_f);
	}

	public HeroAttribute GetCharaAttribute(int objid, bool _ob_f = false)
	{
		return _chrReady ? _attribute[objid, _ob_f ? 1 : 0] : StageDataManager.Instance.GetCharaAttribute(objid, _ob_f);
	}

	public AttackType GetAttackType(int objid, bool _ob_f = false)
	{
		return _chrReady ? _attackType[objid, _ob_f ? 1 : 0] : StageDataManager.Instance.GetAttackType(objid, _ob_f);
	}

	public float GetRopeBounceValue(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		return _ropeReady ? _ropeBounce[(int)_chkdir] : StageDataManager.Instance.GetRopeBounceValue(_chkdir);
	}

	public RopeData.Type ChkGimicRope(NIKU_ENUMS.NIKUDIR _chkdir)
	{
		return _ropeReady ? _gimicRope[(int)_chkdir] : StageDataManager.Instance.ChkGimicRope(_chkdir);
	}

	public bool CheckCanvasGuard(int objid, bool _ob_f = false)
	{
		// Uses the ring type held by RingStatus at call time; the Web and Wax variants below pass
		// a fixed canvas type instead.
		return StageDataManager.Instance.CheckCanvasGuard(RingStatus.Instance.G_RingType, objid);
	}

	public bool CheckCanvasGuardWeb(int objid, bool _ob_f = false)
	{
		return StageDataManager.Instance.CheckCanvasGuard(CanvasData.Type.Web, objid);
	}

	public bool CheckCanvasGuardWax(int objid, bool _ob_f = false)
	{
		return StageDataManager.Instance.CheckCanvasGuard(CanvasData.Type.Wax, objid);
	}

	/// <summary>
	/// From here on every method forwards straight to StageDataManager with no caching, so each
	/// answer reflects the stage's state at the moment of the call.
	/// </summary>
	public double GetNormalRingFrict() { return StageDataManager.Instance.GetNormalRingFrict(); }
	public double GetRingFrict() { return StageDataManager.Instance.GetRingFrict(RingStatus.Instance.G_RingType); }
	public bool ChkDropItem(int _slotno) { return StageDataManager.Instance.ChkDropItem(_slotno); }
	public NIKU_ENUMS.DROPTYPE GetEnemyDropItemType(int _slotno) { return StageDataManager.Instance.GetEnemyDropItemType(_slotno); }
	public int GetEnemyDropItemNum(int _slotno) { return StageDataManager.Instance.GetEnemyDropItemNum(_slotno); }
	public bool IsActiveAnyKiller(int _atkid, int _revid, bool _atkObBreakFlag = false, bool _revObBreakFlag = false) { return StageDataManager.Instance.IsActiveAnyKiller(_atkid, _revid); }
	public bool CheckUkemi(int _atkid, int _revid, bool _tagflg) { return StageDataManager.Instance.CheckUkemi(_atkid, _revid, _tagflg); }
	public bool ChkBossUse(int _stgno = -1, bool _chkmedboss = false) { return StageDataManager.Instance.ChkBossUse(_stgno, _chkmedboss); }
	public int GetBossSlot() { return StageDataManager.Instance.GetBossSlot(); }
	public bool CheckRopeGuard(int _chrid, int _chksts, bool _obBreakFlag = false) { return StageDataManager.Instance.CheckRopeGuard(_chrid, _chksts); }
	public bool CheckRopeRecover(int _chrid, int _chksts, ref int _recoverVal, bool _obBreakFlag = false) { return StageDataManager.Instance.CheckRopeRecover(_chrid, _chksts, ref _recoverVal); }
	public bool CheckRopeBoost(int _chrid, int _chksts, ref int _boostVal, bool _obBreakFlag = false) { return StageDataManager.Instance.CheckRopeBoost(_chrid, _chksts, ref _boostVal); }
	public bool CheckOverBody(int _slotno) { return StageDataManager.Instance.CheckOverBody(_slotno); }
	public bool CheckAntiGimmick(int _chrid, EnemyTrapData.Type _TrapData, ref bool _removeFlag, bool _obBreakFlag = false, bool _isEnemyGimmick = true) { return StageDataManager.Instance.CheckAntiGimmick(_chrid, _TrapData, ref _removeFlag); }
	public int GetTurnStartHeal(int _slotno) { return StageDataManager.Instance.GetTurnStartHeal(_slotno); }
	public bool CheckRecoveryStatus(int _slotno) { return StageDataManager.Instance.CheckRecoveryStatus(_slotno); }
	public float GetCounterAttackRate(int _chrid, ref AbilityData.Type _ability_type, bool _obBreakFlag = false) { return StageDataManager.Instance.GetCounterAttackRate(_chrid, ref _ability_type); }
	public int GetRecoveryValue(int _slotno) { return StageDataManager.Instance.GetRecoveryValue(_slotno); }
	public bool CheckSpecialTurnFast(int _slotno) { return StageDataManager.Instance.CheckSpecialTurnFast(_slotno); }
	public bool IsAntiPoison(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.IsAntiPoison(_slotno); }
	/// <summary>
	/// The int hit status is cast to a direction, so it must hold a NIKUDIR value.
	/// </summary>
	public bool CanInvalidatedRopeSlow(int _chrid, int _hitst) { return StageDataManager.Instance.CanInvalidatedRopeSlow(_chrid, (NIKU_ENUMS.NIKUDIR)_hitst); }
	public float GetEvasionRate(int _slotno, ref AbilityData.Type _ability_type, bool _obBreakFlag = false) { return StageDataManager.Instance.GetEvasionRate(_slotno, ref _ability_type); }
	public int GetEvasionUsageLimit(int _slotno, ref AbilityData.Type _ability_type, bool _obBreakFlag = false) { return StageDataManager.Instance.GetEvasionUsageLimit(_slotno, ref _ability_type); }
	public bool IsStunEvasion(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.IsStunEvasion(_slotno); }
	public float GetStunEvasionRate(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.GetStunEvasionRate(_slotno); }
	public int GetStunEvasionUsageLimit(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.GetStunEvasionUsageLimit(_slotno); }
	public bool IsInitialAttackBuff(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.IsInitialAttackBuff(_slotno); }
	public float GetInitialAttackBuffMaxBuff(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.GetInitialAttackBuffMaxBuff(_slotno); }
	public int GetInitialAttackBuffUsageLimit(int _slotno, bool _obBreakFlag = false) { return StageDataManager.Instance.GetInitialAttackBuffUsageLimit(_slotno); }
}
