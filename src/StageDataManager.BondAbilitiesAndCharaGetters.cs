/*
 * Extends StageDataManager with read-only battle lookups: ability checks that scan a character's
 * abilityDataList from RingStatus.Instance.ChrList, per-slot stat and skill getters, and
 * trap-object parameter getters. Most ability lookups walk the list in order and stop at the first
 * matching entry, so when a character has several qualifying abilities the earliest one decides
 * the result; the killer and reduction rates keep the maximum instead, and the turn-start heal
 * adds values up. Many stat getters branch on SeqBattle.isNotPvpMode, forwarding to a
 * Bond-suffixed method outside PvP and to a PvP-suffixed one otherwise. Several bond checks settle
 * non-player characters (SeqBattle.ChkCharaPlayer false) with a fixed answer before reading any
 * ability data.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public partial class StageDataManager : MonoBehaviour
{
	/// <summary>
	/// Maps the round's kizuna box at _index to a player icon by asking battleSectionData which
	/// player index dropped it. When _index is not below RoundKizunaBoxDataList.Count, the OneP
	/// default is returned unchanged.
	/// </summary>
	public KizunaBoxMaxOpenAnimation.PlayerIconEnum GetDropMaxKizunaPlayerIndex(int _index)
	{
		KizunaBoxMaxOpenAnimation.PlayerIconEnum playerIconEnum = KizunaBoxMaxOpenAnimation.PlayerIconEnum.OneP;
		if (this.RoundKizunaBoxDataList.Count > _index)
		{
			int dropKizunaPlayerIndex = SectionDataManager.instance.battleSectionData.GetDropKizunaPlayerIndex(this.RoundKizunaBoxDataList[_index]);
			// The player index is shifted down by one before the cast, so a returned index of 1
			// becomes enum value 0 and 2 becomes 1.
			playerIconEnum = (KizunaBoxMaxOpenAnimation.PlayerIconEnum)(dropKizunaPlayerIndex - 1);
			Debug.LogWarning("2個Drop _Num:" + dropKizunaPlayerIndex + " _type:" + playerIconEnum);
		}
		return playerIconEnum;
	}

	/// <summary>
	/// Returns the bgmId of the entry for NowRoundInt, falling back to 4 when RoundDataList has no
	/// entry for the current round.
	/// </summary>
	public int GetRoundBgm()
	{
		int result = 4;
		if (this.RoundDataList.ContainsKey(this.NowRoundInt))
		{
			result = this.RoundDataList[this.NowRoundInt].bgmId;
		}
		return result;
	}

	/// <summary>
	/// Returns valueA of the first non-null armor-type ability, and reports its type through
	/// _ability_type. With no match it returns 0 and leaves _ability_type as the caller passed it.
	/// The int result is converted implicitly to shielded_int.
	/// </summary>
	public shielded_int GetChrArmor(int _chrid, ref AbilityData.Type _ability_type)
	{
		int armor = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityArmor(abilityData))
			{
				armor = abilityData.valueA;
				_ability_type = abilityData.abilityType;
				break;
			}
		}
		return armor;
	}

	/// <summary>
	/// Null ability entries never count; otherwise the type must be one of the listed armor
	/// abilities. Adding a new armor ability means extending this chain, or GetChrArmor will skip
	/// it.
	/// </summary>
	private bool _checkAbilityArmor(AbilityData _Data)
	{
		bool isNullData = _Data.isNull;
		bool result;
		if (isNullData)
		{
			result = false;
		}
		else
		{
			result = _Data.abilityType == AbilityData.Type.NikuNoCurtain || _Data.abilityType == AbilityData.Type.NoDamagePharaoh || _Data.abilityType == AbilityData.Type.DiamondPower || _Data.abilityType == AbilityData.Type.PerfectDefender || _Data.abilityType == AbilityData.Type.IronDefense || _Data.abilityType == AbilityData.Type.MerlinAirbag || _Data.abilityType == AbilityData.Type.CrowFeatherShield || _Data.abilityType == AbilityData.Type.ClawWall || _Data.abilityType == AbilityData.Type.MikiriHand || _Data.abilityType == AbilityData.Type.PerfectDefenderSilver || _Data.abilityType == AbilityData.Type.NikuNoCurtainGreen || _Data.abilityType == AbilityData.Type.SpringOmega || _Data.abilityType == AbilityData.Type.InfiniteAirBag || _Data.abilityType == AbilityData.Type.NikuNoCurtainKevin || _Data.abilityType == AbilityData.Type.NikuNoCurtainRed || _Data.abilityType == AbilityData.Type.NikuNoCurtainPurple || _Data.abilityType == AbilityData.Type.NikuNoCurtainYellow;
		}
		return result;
	}

	/// <summary>
	/// Non-players always count as guarded. For a player, the rope at _retsts must carry a gimmick
	/// (ChkGimicRope not None), and the decision is then delegated to ChrStatus.IsNRopeGuard for
	/// that rope type; a plain rope gives false.
	/// </summary>
	private bool CheckRopeGuardBond(int _chrid, NIKU_ENUMS.NIKUDIR _retsts)
	{
		bool isNotPlayer = !SeqBattle.ChkCharaPlayer(_chrid);
		bool result;
		if (isNotPlayer)
		{
			result = true;
		}
		else
		{
			RopeData.Type type = RingCashManager.ChkGimicRope(_retsts);
			if (type == RopeData.Type.None)
			{
				result = false;
			}
			else
			{
				ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
				result = chrStatus.IsNRopeGuard(type);
			}
		}
		return result;
	}

	/// <summary>
	/// Non-players count as guarded. A player is guarded only when a non-null NRopeGuard ability
	/// has valueA equal to 4; NRopeGuard entries with any other valueA are ignored here.
	/// </summary>
	private bool CheckPniXGuardBond(int _chrid)
	{
		bool isGuarded = false;
		if (SeqBattle.ChkCharaPlayer(_chrid))
		{
			ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
			foreach (AbilityData abilityData in chrStatus.abilityDataList)
			{
				if (!(abilityData.isNull || abilityData.abilityType != AbilityData.Type.NRopeGuard || abilityData.valueA != 4))
				{
					isGuarded = true;
					break;
				}
			}
		}
		else
		{
			isGuarded = true;
		}
		return isGuarded;
	}

	/// <summary>
	/// Returns true and sets _recoverVal to the ability's valueB when a player has an NRopeRecover
	/// ability whose valueA, read as a RopeData.Type, has the same GetRopeGimickType as the rope
	/// hit at _retsts.
	/// </summary>
	private bool CheckRopeRecoverBond(int _chrid, NIKU_ENUMS.NIKUDIR _retsts, ref int _recoverVal)
	{
		bool isNotPlayer = !SeqBattle.ChkCharaPlayer(_chrid);
		bool result;
		// On these early exits _recoverVal is not written, so callers should not read it unless
		// the method returned true.
		if (isNotPlayer)
		{
			result = false;
		}
		else
		{
			RopeData.Type type = RingCashManager.ChkGimicRope(_retsts);
			if (type == RopeData.Type.None)
			{
				result = false;
			}
			else
			{
				bool hasRecover = false;
				// Reset here so a failed search over a gimmick rope reports 0 rather than a stale
				// value.
				_recoverVal = 0;
				ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
				foreach (AbilityData abilityData in chrStatus.abilityDataList)
				{
					// This scan does not skip isNull entries; only the abilityType comparison
					// filters them.
					if (!(abilityData.abilityType != AbilityData.Type.NRopeRecover))
					{
						RopeData.Type ropeGimickType = type.GetRopeGimickType();
						if (!(ropeGimickType != ((RopeData.Type)abilityData.valueA).GetRopeGimickType()))
						{
							hasRecover = true;
							_recoverVal = abilityData.valueB;
							break;
						}
					}
				}
				result = hasRecover;
			}
		}
		return result;
	}

	/// <summary>
	/// Mirrors CheckRopeRecoverBond, but the match test is AbilityData.IsRopeBoost on the rope's
	/// gimmick type, and _boostVal receives valueB of the first match. _boostVal stays untouched
	/// when the character is not a player or the rope has no gimmick.
	/// </summary>
	private bool CheckRopeBoostBond(int _chrid, NIKU_ENUMS.NIKUDIR _retsts, ref int _boostVal)
	{
		bool isNotPlayer = !SeqBattle.ChkCharaPlayer(_chrid);
		bool result;
		if (isNotPlayer)
		{
			result = false;
		}
		else
		{
			RopeData.Type type = RingCashManager.ChkGimicRope(_retsts);
			if (type == RopeData.Type.None)
			{
				result = false;
			}
			else
			{
				bool hasBoost = false;
				_boostVal = 0;
				ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
				foreach (AbilityData abilityData in chrStatus.abilityDataList)
				{
					if (abilityData.IsRopeBoost(type.GetRopeGimickType()))
					{
						hasBoost = true;
						_boostVal = abilityData.valueB;
						break;
					}
				}
				result = hasBoost;
			}
		}
		return result;
	}

	/// <summary>
	/// Non-players are treated as guarded; a player is guarded when any non-null VolcanoGuard
	/// ability is present, whatever its values.
	/// </summary>
	private bool CheckVolcanoGuardBond(int _chrid)
	{
		bool isGuarded = false;
		if (SeqBattle.ChkCharaPlayer(_chrid))
		{
			ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
			foreach (AbilityData abilityData in chrStatus.abilityDataList)
			{
				if (!(abilityData.isNull || abilityData.abilityType != AbilityData.Type.VolcanoGuard))
				{
					isGuarded = true;
					break;
				}
			}
		}
		else
		{
			isGuarded = true;
		}
		return isGuarded;
	}

	/// <summary>
	/// Returns valueB of the first non-null VolcanoRecover ability for a player, and 0 for
	/// non-players or players without one.
	/// </summary>
	private int CheckVolcanoRecoverBond(int _chrid)
	{
		int recoverValue = 0;
		if (SeqBattle.ChkCharaPlayer(_chrid))
		{
			ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
			foreach (AbilityData abilityData in chrStatus.abilityDataList)
			{
				if (!(abilityData.isNull || abilityData.abilityType != AbilityData.Type.VolcanoRecover))
				{
					recoverValue = abilityData.valueB;
					break;
				}
			}
		}
		else
		{
			return recoverValue;
		}
		return recoverValue;
	}

	/// <summary>
	/// canRemove is cleared before delegating, so it reads false unless ChrStatus.HasAntiGimmick
	/// sets it; the return value is whatever HasAntiGimmick reports for this trap type.
	/// </summary>
	private bool CheckAntiGimmickBond(int _chrid, EnemyTrapData.Type enemyTrapType, ref bool canRemove)
	{
		bool result = false;
		canRemove = false;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		result = chrStatus.HasAntiGimmick(enemyTrapType, ref canRemove);
		return result;
	}

	/// <summary>
	/// Multiplier for attacks on targets whose heroAttribute equals an NAttributeKiller ability's
	/// valueB. It starts at 1 and keeps the largest valueARate, so two matching abilities at 1.5
	/// and 1.3 give 1.5 rather than their product, and a rate below 1 never lowers the result.
	/// </summary>
	private float _GetNAttributeKillerDamageRate(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		float killerRate = 1f;
		foreach (AbilityData abilityData in atkStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.NAttributeKiller && abilityData.valueB == (int)rcvStatus.battleCharacterData.heroAttribute)
			{
				killerRate = Math.Max(killerRate, abilityData.valueARate);
			}
		}
		return killerRate;
	}

	/// <summary>
	/// Same max-of-rates rule as the attribute killer, but matched against the target's
	/// heroCategory through NCategoryKiller abilities.
	/// </summary>
	private float _GetNCategoryKillerDamageRate(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		float killerRate = 1f;
		foreach (AbilityData abilityData in atkStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.NCategoryKiller && abilityData.valueB == (int)rcvStatus.battleCharacterData.heroCategory)
			{
				killerRate = Math.Max(killerRate, abilityData.valueARate);
			}
		}
		return killerRate;
	}

	/// <summary>
	/// True only for player characters that have at least one SpecialTurnFast ability; non-players
	/// always get false.
	/// </summary>
	private bool CheckSpecialTurnFastBond(int _chrid)
	{
		bool hasSpecialTurnFast = false;
		if (SeqBattle.ChkCharaPlayer(_chrid))
		{
			ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
			foreach (AbilityData abilityData in chrStatus.abilityDataList)
			{
				if (!(abilityData.abilityType != AbilityData.Type.SpecialTurnFast))
				{
					hasSpecialTurnFast = true;
					break;
				}
			}
		}
		return hasSpecialTurnFast;
	}

	/// <summary>
	/// Unlike the first-match lookups, this adds valueA from every ability whose type satisfies
	/// IsTurnStartRecover, so abilities worth 100 and 50 heal 150. Non-players get 0.
	/// </summary>
	private shielded_int GetTurnStartHealBond(int _chrid)
	{
		int healAmount = 0;
		if (SeqBattle.ChkCharaPlayer(_chrid))
		{
			ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
			foreach (AbilityData abilityData in chrStatus.abilityDataList)
			{
				if (abilityData.abilityType.IsTurnStartRecover())
				{
					healAmount += abilityData.valueA;
				}
			}
		}
		return healAmount;
	}

	/// <summary>
	/// Takes the first non-null GoukaNoKusoDikara, EarthClash or MaelstromPower ability: valueB is
	/// returned, valueARate goes to _attack_rate, and the type to _ability_type. With no match it
	/// returns 0 and neither ref argument is written.
	/// </summary>
	public shielded_int GetDamageAttackUpData(int _chrid, ref AbilityData.Type _ability_type, ref shielded_float _attack_rate)
	{
		int attackUpValue = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityDamageAttackUp(abilityData))
			{
				_ability_type = abilityData.abilityType;
				_attack_rate = abilityData.valueARate;
				attackUpValue = abilityData.valueB;
				break;
			}
		}
		return attackUpValue;
	}

	private bool _checkAbilityDamageAttackUp(AbilityData _Data)
	{
		bool isNullData = _Data.isNull;
		bool result;
		if (isNullData)
		{
			result = false;
		}
		else
		{
			result = _Data.abilityType == AbilityData.Type.GoukaNoKusoDikara || _Data.abilityType == AbilityData.Type.EarthClash || _Data.abilityType == AbilityData.Type.MaelstromPower;
		}
		return result;
	}

	/// <summary>
	/// Scans the receiver's abilities for NAttributeReduction entries keyed to the attacker's
	/// heroAttribute and returns one minus the largest valueARate. For example, reductions of 0.2
	/// and 0.35 give 0.65; with no match it returns 1, leaving damage unchanged.
	/// </summary>
	private float _GetNAttributeReductionDamageRate(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		List<AbilityData> list = rcvStatus.abilityDataList;
		float reductionRate = 0f;
		foreach (AbilityData abilityData in list)
		{
			if (abilityData.abilityType == AbilityData.Type.NAttributeReduction && abilityData.valueB == (int)atkStatus.battleCharacterData.heroAttribute)
			{
				reductionRate = Math.Max(reductionRate, abilityData.valueARate);
			}
		}
		return 1f - reductionRate;
	}

	/// <summary>
	/// Unlike the other type checks, this does not test isNull first.
	/// </summary>
	private bool _checkAbilityCounter(AbilityData _Data)
	{
		return _Data.abilityType == AbilityData.Type.AbyssGuardian || _Data.abilityType == AbilityData.Type.JunkSpike || _Data.abilityType == AbilityData.Type.HumanFacePlanet;
	}

	/// <summary>
	/// True when any ability in the list passes the single-ability overload below.
	/// </summary>
	public bool CheckAbilityCounterWithFixedDisplay(ChrStatus _chrStatus)
	{
		return _chrStatus.abilityDataList.Exists((AbilityData _data) => this.CheckAbilityCounterWithFixedDisplay(_data));
	}

	/// <summary>
	/// Only HumanFacePlanet passes both conditions, since it is the one counter type also required
	/// by the first test.
	/// </summary>
	public bool CheckAbilityCounterWithFixedDisplay(AbilityData _data)
	{
		return _data.abilityType == AbilityData.Type.HumanFacePlanet && this._checkAbilityCounter(_data);
	}

	/// <summary>
	/// Same 1 minus largest-reduction rule as the attribute version, but matching NGroupReduction
	/// entries against the attacker's heroCategory.
	/// </summary>
	private float _GetNGroupReductionDamageRate(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		List<AbilityData> list = rcvStatus.abilityDataList;
		float reductionRate = 0f;
		foreach (AbilityData abilityData in list)
		{
			if (abilityData.abilityType == AbilityData.Type.NGroupReduction && abilityData.valueB == (int)atkStatus.battleCharacterData.heroCategory)
			{
				reductionRate = Math.Max(reductionRate, abilityData.valueARate);
			}
		}
		return 1f - reductionRate;
	}

	/// <summary>
	/// Delegates to _isHaveAbility with PoisonGuard, for players and non-players alike.
	/// </summary>
	private bool IsAntiPoisonBond(int _chrid)
	{
		bool result = false;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		result = _isHaveAbility(chrStatus.abilityDataList, AbilityData.Type.PoisonGuard);
		return result;
	}

	/// <summary>
	/// Non-players always return true. For a player, an id outside 0 up to HeroDataListCnt returns
	/// false before ChrList is indexed, and a rope with no gimmick also returns false.
	/// </summary>
	private bool CanInvalidatedRopeSlowPve(int _chrid, NIKU_ENUMS.NIKUDIR _hitdir)
	{
		bool isNotPlayer = !SeqBattle.ChkCharaPlayer(_chrid);
		bool result;
		if (isNotPlayer)
		{
			result = true;
		}
		else
		{
			if (_chrid < 0 || this.HeroDataListCnt <= _chrid)
			{
				result = false;
			}
			else
			{
				RopeData.Type type = RingCashManager.ChkGimicRope(_hitdir);
				if (type == RopeData.Type.None)
				{
					result = false;
				}
				else
				{
					bool canInvalidate = false;
					ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
					foreach (AbilityData abilityData in chrStatus.abilityDataList)
					{
						// Any ability whose type satisfies ContainsRopeGuard qualifies when its
						// valueA, read as a RopeData.Type, has the same GetRopeBoundType as the
						// rope that was hit.
						if (abilityData.abilityType.ContainsRopeGuard())
						{
							RopeData.Type ropeBoundType = type.GetRopeBoundType();
							if (!(ropeBoundType != ((RopeData.Type)abilityData.valueA).GetRopeBoundType()))
							{
								canInvalidate = true;
								break;
							}
						}
					}
					result = canInvalidate;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the same predicate and scan order as GetEvasionUsageLimitBond, so the rate returned
	/// here and the limit returned there come from the same ability entry. With no match the rate
	/// is 0 and _ability_type is left unchanged.
	/// </summary>
	private shielded_float GetEvasionRateBond(int _chrid, ref AbilityData.Type _ability_type)
	{
		float evasionRate = 0f;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityEvasion(abilityData))
			{
				evasionRate = abilityData.valueARate;
				_ability_type = abilityData.abilityType;
				break;
			}
		}
		return evasionRate;
	}

	/// <summary>
	/// Returns valueB of the first evasion ability, pairing with the valueARate read by
	/// GetEvasionRateBond.
	/// </summary>
	private shielded_int GetEvasionUsageLimitBond(int _chrid, ref AbilityData.Type _ability_type)
	{
		int usageLimit = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityEvasion(abilityData))
			{
				usageLimit = abilityData.valueB;
				_ability_type = abilityData.abilityType;
				break;
			}
		}
		return usageLimit;
	}

	/// <summary>
	/// Adding an evasion type here affects both the rate and the usage-limit lookups together.
	/// </summary>
	private bool _checkAbilityEvasion(AbilityData _Data)
	{
		return _Data.abilityType == AbilityData.Type.Acceleration || _Data.abilityType == AbilityData.Type.Shingan || _Data.abilityType == AbilityData.Type.AccelerationChaos || _Data.abilityType == AbilityData.Type.SandDodge || _Data.abilityType == AbilityData.Type.FourthDimensionEvasion || _Data.abilityType == AbilityData.Type.OpenTheRookGate || _Data.abilityType == AbilityData.Type.PerfectSkeletonBody;
	}

	/// <summary>
	/// True when the character has an AntiStun ability, whether or not it is a player.
	/// </summary>
	private bool IsStunEvasionBond(int _chrid)
	{
		bool result = false;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		result = _isHaveAbility(chrStatus.abilityDataList, AbilityData.Type.AntiStun);
		return result;
	}

	/// <summary>
	/// Rate and usage limit are both read from the first AntiStun entry, so they stay paired;
	/// without one both lookups return 0.
	/// </summary>
	private shielded_float GetStunEvasionRateBond(int _chrid)
	{
		float evasionRate = 0f;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.AntiStun)
			{
				evasionRate = abilityData.valueARate;
				break;
			}
		}
		return evasionRate;
	}

	private shielded_int GetStunEvasionUsageLimitBond(int _chrid)
	{
		int usageLimit = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.AntiStun)
			{
				usageLimit = abilityData.valueB;
				break;
			}
		}
		return usageLimit;
	}

	/// <summary>
	/// Returns the first JellyBody or SunaJigoku type found, or None. GetStopAbilityParamPvE uses
	/// the same test and order, so its valueA belongs to this same entry.
	/// </summary>
	public AbilityData.Type GetStopAbilityPvE(int _chrID)
	{
		AbilityData.Type result = AbilityData.Type.None;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrID];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.JellyBody || abilityData.abilityType == AbilityData.Type.SunaJigoku)
			{
				result = abilityData.abilityType;
				break;
			}
		}
		return result;
	}

	public int GetStopAbilityParamPvE(int _chrID)
	{
		int stopParam = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrID];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (abilityData.abilityType == AbilityData.Type.JellyBody || abilityData.abilityType == AbilityData.Type.SunaJigoku)
			{
				stopParam = abilityData.valueA;
				break;
			}
		}
		return stopParam;
	}

	/// <summary>
	/// Reports EvilGodPower when present, otherwise None; the max-buff and usage-limit getters
	/// below read valueA and valueB from the same first entry.
	/// </summary>
	public AbilityData.Type GetInitialAttackBuffAbilityPvE(int _chrID)
	{
		AbilityData.Type result = AbilityData.Type.None;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrID];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityinitialAttackBuff(abilityData))
			{
				result = abilityData.abilityType;
				break;
			}
		}
		return result;
	}

	private shielded_int GetInitialAttackBuffMaxBuffPvE(int _chrid)
	{
		int maxBuff = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityinitialAttackBuff(abilityData))
			{
				maxBuff = abilityData.valueA;
				break;
			}
		}
		return maxBuff;
	}

	private shielded_int GetInitialAttackBuffUsageLimitPvE(int _chrid)
	{
		int usageLimit = 0;
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_chrid];
		foreach (AbilityData abilityData in chrStatus.abilityDataList)
		{
			if (this._checkAbilityinitialAttackBuff(abilityData))
			{
				usageLimit = abilityData.valueB;
				break;
			}
		}
		return usageLimit;
	}

	private bool _checkAbilityinitialAttackBuff(AbilityData _Data)
	{
		return _Data.abilityType == AbilityData.Type.EvilGodPower;
	}

	/// <summary>
	/// Forwards straight to GetCharaPOSBond; the zero vector assigned first is always replaced.
	/// </summary>
	public Vector2 GetCharaPOS(int _slotno, int _stgno = -1)
	{
		Vector2 charaPos = new Vector2(0f, 0f);
		charaPos = this.GetCharaPOSBond(_slotno);
		return charaPos;
	}

	/// <summary>
	/// Outside PvP, the start block is picked at random within a table row: entries 0 and 1 bound X
	/// and entries 2 and 3 bound Y, with one added to the second of each pair before calling
	/// NikuMath.GetRandLogic. The block is then converted to a stage position.
	/// </summary>
	public Vector2 GetPlayerStartPos2(int _slotno)
	{
		Vector2 startPos = Vector2.zero;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			int blockX;
			int blockY;
			// Slots 0 to 3 use PlayerStartBlockTbl; slots from 4 use PlayerStartBlockPvPTeamBTbl,
			// so slot 5 reads row 1 of that table.
			if (_slotno < 4)
			{
				blockX = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockTbl[_slotno][1] + 1, NIKU_DATA.PlayerStartBlockTbl[_slotno][0], true);
				blockY = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockTbl[_slotno][3] + 1, NIKU_DATA.PlayerStartBlockTbl[_slotno][2], true);
			}
			else
			{
				int teamBSlot = _slotno - 4;
				blockX = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockPvPTeamBTbl[teamBSlot][1] + 1, NIKU_DATA.PlayerStartBlockPvPTeamBTbl[teamBSlot][0], true);
				blockY = (int)NikuMath.GetRandLogic(NIKU_DATA.PlayerStartBlockPvPTeamBTbl[teamBSlot][3] + 1, NIKU_DATA.PlayerStartBlockPvPTeamBTbl[teamBSlot][2], true);
			}
			startPos = NikuMath.StageBlocktoPos(blockX, blockY);
		}
		else
		{
			startPos = this.GetPlayerStartPos2PvP(_slotno);
		}
		return startPos;
	}

	/// <summary>
	/// The -1 initial value is always overwritten; the result comes from GetCharaHPBond outside PvP
	/// or GetCharaHPPvP in PvP, cast to int. GetCharaAtkPow, GetCharaSize, GetCharaBaseSpd,
	/// GetAttackType, GetChrDefence and getWeight follow the same split.
	/// </summary>
	public int GetCharaHP(int _slotno, int _stgno = -1, bool _obBreakFlag = false)
	{
		int hp = -1;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			hp = (int)this.GetCharaHPBond(_slotno, _obBreakFlag);
		}
		else
		{
			hp = (int)this.GetCharaHPPvP(_slotno);
		}
		return hp;
	}

	public int GetCharaAtkPow(int _slotno, int _stgno = -1, bool _obBreakFlag = false)
	{
		int atkPow = -1;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			atkPow = (int)this.GetCharaAtkPowBond(_slotno, _obBreakFlag);
		}
		else
		{
			atkPow = (int)this.GetCharaAtkPowPvP(_slotno);
		}
		return atkPow;
	}

	public SpecialData.Type GetCharaSkillType1(int _slotno, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		SpecialData.Type specialType = chrStatus.specialData.specialType;
		return specialType;
	}

	public TagSpecialData.Type GetCharaSkillType2(int _slotno, int _stgno = -1, bool _obBreakFlag = false)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		TagSpecialData.Type tagSpecialType = chrStatus.tagSpecialData.tagSpecialType;
		return tagSpecialType;
	}

	public int GetEvolutionHeroId(int _slotno, bool _obBreakFlag, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		int baseEvolutionHeroId = chrStatus.baseEvolutionHeroId;
		return baseEvolutionHeroId;
	}

	public int GetTagEvolutionHeroId(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		int baseEvolutionHeroId = chrStatus.tagSpecialData.baseEvolutionHeroId;
		return baseEvolutionHeroId;
	}

	public float GetCharaSkillRate1(int _slotno, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		float valueRate = chrStatus.specialData.valueRate;
		return valueRate;
	}

	public float GetCharaSkillRate2(int _slotno, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		float valueRate = chrStatus.tagSpecialData.valueRate;
		return valueRate;
	}

	/// <summary>
	/// Clamps the stored rank into 1 to 4, so a rank of 0 reads as 1 and a rank of 6 as 4.
	/// GetCharaSkillRank2 applies the same clamp to the tag special.
	/// </summary>
	public int GetCharaSkillRank1(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		int rank = chrStatus.specialData.rank;
		return Mathf.Clamp(rank, 1, 4);
	}

	public int GetCharaSkillRank2(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		int rank = chrStatus.tagSpecialData.rank;
		return Mathf.Clamp(rank, 1, 4);
	}

	/// <summary>
	/// Forwards to the Bond variant whatever the battle mode; _initf and _stgno do not affect the
	/// result.
	/// </summary>
	public int GetCharaPatternCnt(int _slotno, bool _initf = false, int _stgno = -1, bool _obBreakFlag = false)
	{
		int charaPatternCntBond = (int)this.GetCharaPatternCntBond(_slotno, _obBreakFlag);
		return charaPatternCntBond;
	}

	public int GetCharaMovturnCnt(int _slotno, bool _initf = false, int _stgno = -1, bool _obBreakFlag = false, int _alivecnt = 1)
	{
		int charaMovturnCntBond = (int)this.GetCharaMovturnCntBond(_slotno, _obBreakFlag, _alivecnt);
		return charaMovturnCntBond;
	}

	public int GetCharaSklturnCnt(int _slotno, bool _initf = false, int _stgno = -1, bool _obBreakFlag = false)
	{
		// Always passes 1 as the alive count, whereas GetCharaMovturnCnt forwards its _alivecnt
		// argument.
		int charaSklturnCntBond = (int)this.GetCharaSklturnCntBond(_slotno, _obBreakFlag, 1);
		return charaSklturnCntBond;
	}

	public float GetCharaSize(int _slotno)
	{
		float size = 0.56f;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			size = this.GetCharaSizeBond(_slotno);
		}
		else
		{
			size = this.GetCharaSizePvP(_slotno);
		}
		return size;
	}

	public ulong GetCharaProperty(int _slotno, int _stgno = -1)
	{
		ulong charaPropertyBond = this.GetCharaPropertyBond(_slotno);
		return charaPropertyBond;
	}

	public bool ChkBossUse(int _stgno = -1, bool _chkmedboss = false)
	{
		return this.ChkBossUseBond(_chkmedboss);
	}

	public bool ChkMedBossUse(int _stgno = -1)
	{
		return this.ChkMedBossUseBond();
	}

	public int GetBossSlot(int _stgno = -1)
	{
		int bossSlotBond = this.GetBossSlotBond();
		return bossSlotBond;
	}

	/// <summary>
	/// Guarantees at least one HP bar: zero or a negative count from GetBossHpBarNumBond becomes 1.
	/// </summary>
	public int GetBossHpBarNum(int _stgno = -1, bool _obBreakFlag = false)
	{
		int bossHpBarNumBond = this.GetBossHpBarNumBond(_obBreakFlag);
		bool hasBars = bossHpBarNumBond > 0;
		int result;
		if (hasBars)
		{
			result = bossHpBarNumBond;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	public float GetCharaBaseSpd(int _slotno, int _stgno = -1, bool _obBreakFlag = false)
	{
		float speed = 1121.6f;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			speed = (float)this.getSpeed(_slotno, _obBreakFlag);
		}
		else
		{
			speed = (float)this.getSpeedPvP(_slotno);
		}
		return speed;
	}

	/// <summary>
	/// Looks up the slot's ChrStatus and calls the two-argument overload with that status's chrid
	/// and isBreakOn flag in place of the slot and break flag.
	/// </summary>
	public IBattleCharacterData GetBattleCharacterData(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		return this.GetBattleCharacterData(chrStatus.chrid, chrStatus.isBreakOn);
	}

	/// <summary>
	/// Returns the Bond data outside PvP and the PvP data otherwise; PlayerHeroDataGenerated.Null
	/// is assigned first but replaced in both branches.
	/// </summary>
	public IBattleCharacterData GetBattleCharacterData(int _slotno, bool _obBreakFlag)
	{
		IBattleCharacterData battleCharacterData = PlayerHeroDataGenerated.Null;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			battleCharacterData = this.GetBattleCharacterDataBond(_slotno, _obBreakFlag);
		}
		else
		{
			battleCharacterData = this.GetBattleCharacterDataPvP(_slotno);
		}
		return battleCharacterData;
	}

	/// <summary>
	/// Reads comboData from the mode-dependent battle character data, while GetCharaComboType below
	/// reads the ChrStatus copy instead.
	/// </summary>
	public ComboData GetCharaComboData(int _slotno, bool _obBreakFlag)
	{
		return this.GetBattleCharacterData(_slotno, _obBreakFlag).comboData;
	}

	public ComboData.Type GetCharaComboType(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		ComboData.Type comboType = chrStatus.comboData.comboType;
		return comboType;
	}

	public float GetCharaComboAtackRate(int _slotno)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		float comboAttack = chrStatus.comboAttack;
		return comboAttack;
	}

	public int GetCharaComboA(int _slotno, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		int valueA = chrStatus.comboData.valueA;
		return valueA;
	}

	public float GetCharaComboRateA(int _slotno, int _stgno = -1)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		float valueARate = chrStatus.comboData.valueARate;
		return valueARate;
	}

	public int GetCharaComboRank(int _slotno, bool _obBreakFlag)
	{
		return this.GetBattleCharacterData(_slotno, _obBreakFlag).comboRank;
	}

	/// <summary>
	/// Returns the attacker's comboAttack; the defender id does not enter the calculation.
	/// </summary>
	public int GetComboDamage(int _atkid, int _defid)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_atkid];
		int comboAttack = chrStatus.comboAttack;
		return comboAttack;
	}

	public int GetCharaPureRarity(int _slotno, bool _obBreakFlag = false)
	{
		return this.GetBattleCharacterData(_slotno, _obBreakFlag).rarity;
	}

	public HeroAttribute GetCharaAttribute(int _slotno, bool _obBreakFlag)
	{
		return this.GetBattleCharacterData(_slotno, _obBreakFlag).heroAttribute;
	}

	public float GetAttributeRate(int _chrid, int _targetChrid, bool _atkObBreakFlag, bool _revObBreakFlag, bool _tag_flg = false)
	{
		float attributeRate = 1f;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			attributeRate = (float)this.GetAttributeRateBond(_chrid, _targetChrid, _atkObBreakFlag, _revObBreakFlag);
		}
		else
		{
			attributeRate = (float)this.GetAttributeRatePvP(_chrid, _targetChrid);
		}
		return attributeRate;
	}

	public AttackType GetAttackType(int _slotno, bool _obBreakFlag, int _stgno = -1)
	{
		AttackType result = AttackType.Normal;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			result = this.GetAttackTypeBond(_slotno, _obBreakFlag);
		}
		else
		{
			result = this.GetAttackTypePvP(_slotno);
		}
		return result;
	}

	public int GetChrDefence(int _slotno, bool _obBreakFlag)
	{
		int defence = 0;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			defence = (int)this.GetChrDefenceBond(_slotno, _obBreakFlag);
		}
		else
		{
			defence = (int)this.GetChrDefencePvP(_slotno);
		}
		return defence;
	}

	public float getWeight(int _chrid, bool _obBreakFlag = false)
	{
		float weight = 1f;
		bool isNotPvpMode = SeqBattle.isNotPvpMode;
		if (isNotPvpMode)
		{
			weight = (float)this.getWeightBond(_chrid, _obBreakFlag);
		}
		else
		{
			weight = (float)this.getWeightPvP(_chrid);
		}
		return weight;
	}

	/// <summary>
	/// AuthModel.PlayData.over_cutintag selects the source: the tag special's cutin effect for the
	/// given index when it is set, the regular special's otherwise.
	/// </summary>
	public CutinEffectType GetCutinParam(int cutinIndex, int _slotno, bool _obBreakFlag)
	{
		ChrStatus chrStatus = RingStatus.Instance.ChrList[_slotno];
		CutinEffectType result = CutinEffectType.None;
		if (!AuthModel.PlayData.over_cutintag)
		{
			result = chrStatus.specialData.GetCutinEffectType(cutinIndex);
		}
		else
		{
			result = chrStatus.tagSpecialData.GetCutinEffectType(cutinIndex);
		}
		return result;
	}

	public float GetCharaKnockback(int _slotno, bool _obBreakFlag)
	{
		return this.GetBattleCharacterData(_slotno, _obBreakFlag).knockbackWeight;
	}

	public EnemyTrapData.Type GetSpecialAbility(int _slotno, bool _obBreakFlag)
	{
		EnemyTrapData.Type specialAbilityBond = EnemyTrapData.Type.None;
		specialAbilityBond = this.GetSpecialAbilityBond(_slotno, _obBreakFlag);
		return specialAbilityBond;
	}

	/// <summary>
	/// The initial 1 is always replaced by GetSpecialAbilityValueBond's result, cast to int.
	/// </summary>
	public int GetSpecialAbilityValue(int _slotno, EnemyTrapData.Type _type, bool _obBreakFlag)
	{
		int abilityValue = 1;
		abilityValue = (int)this.GetSpecialAbilityValueBond(_slotno, _type, _obBreakFlag);
		return abilityValue;
	}

	/// <summary>
	/// This and the following getters each fetch the trap type's parameter record through GetParam
	/// on every call and return one field of it.
	/// </summary>
	public float GetExobjRadious(EnemyTrapData.Type _type)
	{
		return _type.GetParam().hitRadius;
	}

	public bool ChkExobjBound(EnemyTrapData.Type _type)
	{
		return _type.GetParam().isBound;
	}

	public bool ChkExobjBreak(EnemyTrapData.Type _type)
	{
		return _type.GetParam().canBreak;
	}

	public int GetExobjBreakCnt(EnemyTrapData.Type _type)
	{
		return _type.GetParam().durability;
	}

	public bool GetExobjHitFoot(EnemyTrapData.Type _type)
	{
		return _type.GetParam().isHitAreaCenterFoot;
	}

	public RingExObj.EXOBJANMID GetExobjAnimeID(EnemyTrapData.Type _type)
	{
		return _type.GetParam().animeId;
	}

	public float GetExobjScale(EnemyTrapData.Type _type)
	{
		return _type.GetParam().dispScale;
	}

	public bool GetExobjSortF(EnemyTrapData.Type _type)
	{
		return _type.GetParam().isSortDisp;
	}
}
