using Niku.Models.Data;

/// <summary>
/// 特殊能力の判定: what a character's abilities (ChrStatus.abilityDataList) give. As elsewhere, valueA
/// and valueB hold percentages (AbilityData.valueARate / valueBRate) and a rope ability's valueA
/// holds its rope type; a character without the ability gets the neutral value (rate 1, no turns).
/// </summary>
public static class HasAbilityExtensions
{
	static AbilityData Find(ChrStatus chr, AbilityData.Type type)
	{
		foreach (AbilityData aData in chr.abilityDataList)
		{
			if (!aData.isNull && aData.abilityType == type)
			{
				return aData;
			}
		}
		return null;
	}

	static bool Has(ChrStatus chr, AbilityData.Type type)
	{
		return Find(chr, type) != null;
	}

	// Damage is multiplied by this: an ability of 30 takes 30% off.
	static float ReductionRate(AbilityData data, float percentRate)
	{
		return data == null ? 1f : 1f - percentRate;
	}

	static float RopeReductionRate(ChrStatus chr, RopeData.Type rope)
	{
		foreach (AbilityData aData in chr.abilityDataList)
		{
			if (!aData.isNull && aData.abilityType == AbilityData.Type.NRopeReduction && aData.valueAAsRopeType == rope)
			{
				return 1f - aData.valueBRate;
			}
		}
		return 1f;
	}

	/// <summary>火事場のクソ力 (KKD)</summary>
	public static bool HasKKDAbility(this ChrStatus chr) { return Has(chr, AbilityData.Type.KajibaNoKusoDikara); }
	public static bool HasStrongFaceTechnique(this ChrStatus chr) { return Has(chr, AbilityData.Type.StrongFaceTechnique); }
	public static bool HasMadnessMask(this ChrStatus chr) { return Has(chr, AbilityData.Type.MadnessMask); }
	public static bool HasYogaPoseAbility(this ChrStatus chr) { return Has(chr, AbilityData.Type.YogaPose); }
	public static bool HasElectricCurrentUndergroundReserveAbility(this ChrStatus chr) { return Has(chr, AbilityData.Type.ElectricCurrentUndergroundReserve); }
	public static bool HasAntiExplosion(this ChrStatus chr) { return Has(chr, AbilityData.Type.AntiExplosion); }

	public static float PoisonReductionDamageRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.PoisonReduction); return ReductionRate(d, d == null ? 0f : d.valueARate); }
	public static float VolcanoReductionDamageRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.VolcanoReduction); return ReductionRate(d, d == null ? 0f : d.valueARate); }
	public static float RakuraiReductionDamageRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.RakuraiReduction); return ReductionRate(d, d == null ? 0f : d.valueARate); }
	public static float ElectoricRopeReductionDamageRate(this ChrStatus chr) { return RopeReductionRate(chr, RopeData.Type.Electric); }
	public static float FireRopeReductionDamageRate(this ChrStatus chr) { return RopeReductionRate(chr, RopeData.Type.Fire); }
	public static float BardedWireRopeReductionDamageRate(this ChrStatus chr) { return RopeReductionRate(chr, RopeData.Type.BarbedWire); }
	public static float IceRopeReductionDamageRate(this ChrStatus chr) { return RopeReductionRate(chr, RopeData.Type.Ice); }

	/// <summary>巨大化: the size rate (valueA)</summary>
	public static float GigantificationRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.Gigantification); return d == null ? 1f : d.valueARate; }
	/// <summary>巨大化: the attack rate while big (valueB)</summary>
	public static float HasGigantificationPowerUpRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.Gigantification); return d == null ? 1f : d.valueBRate; }
	/// <summary>弱点キラー: the weak point damage rate, above 1 when the ability works</summary>
	public static float WeakPointKillerRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.WeakPointKiller); return d == null ? 1f : d.valueARate; }
	/// <summary>まきびしブースト: the rate (valueA) and the turns (valueB)</summary>
	public static float GetMakibishiBoostRate(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.MakibishiBoost); return d == null ? 1f : d.valueARate; }
	public static int GetMakibishiBoostTurn(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.MakibishiBoost); return d == null ? 0 : d.valueB; }
	/// <summary>超人パワーコントロール: the speed added to the first shot (valueA)</summary>
	public static double ChoujinPowerControlSpeedBoost(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.ChoujinPowerControl); return d == null ? 0.0 : d.valueA; }
	/// <summary>超人パワーコントロール: how many shots get the boost (valueB), as an evasion's valueB is its limit</summary>
	public static int ChoujinPowerControlUsageLimit(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.ChoujinPowerControl); return d == null ? 0 : d.valueB; }
	/// <summary>正義の務め: how many times it may take an ally's hit (valueB)</summary>
	public static int DutyOfJusticeLimitCount(this ChrStatus chr) { AbilityData d = Find(chr, AbilityData.Type.DutyOfJustice); return d == null ? 0 : d.valueB; }
	/// <summary>顔面の強い技術 (加強不死身): works while the character has it and its abilities are not locked</summary>
	public static bool IsStrongFaceTechniqueActive(this ChrStatus chr) { return chr.isAbilityAvailable() && chr.HasStrongFaceTechnique(); }

	/// <summary>ロープガード: an NRopeGuard ability for this rope type (valueA)</summary>
	public static bool IsNRopeGuard(this ChrStatus chr, RopeData.Type rope)
	{
		foreach (AbilityData aData in chr.abilityDataList)
		{
			if (!aData.isNull && aData.IsRopeGuard(rope))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アンチギミック: an AntiGimick ability for this trap type (valueA). canRemove tells whether it
	/// also takes the trap away (valueB not 0).
	/// </summary>
	public static bool HasAntiGimmick(this ChrStatus chr, EnemyTrapData.Type trap, ref bool canRemove)
	{
		foreach (AbilityData aData in chr.abilityDataList)
		{
			if (!aData.isNull && aData.abilityType == AbilityData.Type.AntiGimick && aData.valueA == (int)trap)
			{
				canRemove = aData.valueB != 0;
				return true;
			}
		}
		return false;
	}

	// The ability fires when the character can use its abilities and a logic roll of 0 to 100
	// falls under valueA, the chance in percent.
	static bool Invoked(ChrStatus chr, AbilityData.Type type)
	{
		AbilityData d = Find(chr, type);
		return d != null && chr.isAbilityAvailable() && (float)NikuMath.GetRandFLogic(100f, 0f) < d.valueA;
	}

	public static bool IsDutyOfJusticeInvoked(this ChrStatus chr) { return Invoked(chr, AbilityData.Type.DutyOfJustice); }
	public static bool IsNekoJarashiInvoked(this ChrStatus chr) { return Invoked(chr, AbilityData.Type.NekoJyarashi); }
	public static bool IsSnakeBodyInvoked(this ChrStatus chr) { return Invoked(chr, AbilityData.Type.SnakeBody); }
	public static bool IsNeckPumpUpInvoked(this ChrStatus chr) { return Invoked(chr, AbilityData.Type.NeckPumpUp); }
	public static bool IsYakouchuuInvoked(this ChrStatus chr) { return Invoked(chr, AbilityData.Type.Yakouchuu); }
}
