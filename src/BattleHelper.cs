using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// Quest-battle rules read from BattleValueData: continue permission, the KKD revival draw and
/// the attribute damage rate (the PvP rate is StageDataManager's, from ColiseumValueData).
/// </summary>
public class BattleHelper
{
	static BattleSectionData battleSectionData
	{
		get { return SectionDataManager.instance.battleSectionData; }
	}

	/// <summary>
	/// A stage with a no-continue sub event gives no continue.
	/// </summary>
	public static bool IsAllowedToContinue
	{
		get { return !battleSectionData.stageData.isNoContinue; }
	}

	/// <summary>
	/// Draws the KKD revival with the battle's logic random, so a resumed battle draws the same.
	/// Rates are percents; the equipment's awake-up rate adds to kkd_rate. The scrub time is drawn
	/// by the kkd_weight_3000..5000 weights (milliseconds). hpHealRate stays 0, so SeqBattle
	/// takes the deck's heal rate.
	/// </summary>
	public static KkdResultData DrawKkdResultData(int kkdAwakeUpRate)
	{
		var result = new KkdResultData();
		result.isAwake = (int)NikuMath.GetRandLogic(100) < BattleValueData.kkdRate + kkdAwakeUpRate;
		result.isSuccess = (int)NikuMath.GetRandLogic(100) < BattleValueData.kkdSuccessRate;

		var scrubTimeWeights = new Dictionary<int, int>
		{
			{ 3000, BattleValueData.kkdWeight3000 },
			{ 3500, BattleValueData.kkdWeight3500 },
			{ 4000, BattleValueData.kkdWeight4000 },
			{ 4500, BattleValueData.kkdWeight4500 },
			{ 5000, BattleValueData.kkdWeight5000 },
		};
		int totalWeight = 0;
		foreach (var weight in scrubTimeWeights.Values)
		{
			totalWeight += weight;
		}
		int draw = totalWeight > 0 ? (int)NikuMath.GetRandLogic(totalWeight) : 0;
		foreach (var scrubTimeWeight in scrubTimeWeights)
		{
			result.canScrubTime = scrubTimeWeight.Key / 1000f;
			draw -= scrubTimeWeight.Value;
			if (draw < 0)
			{
				break;
			}
		}

		result.attackUpRate = BattleValueData.kkdUpAttackRatio;
		result.attackUpTurns = BattleValueData.kkdUpAttackTurn;
		return result;
	}

	/// <summary>
	/// Same matchups as StageDataManager's PvP rate: Fire beats Tree, Water beats Fire, Tree beats
	/// Water, Light and Dark beat each other; the stage's attribute-effect-up event picks the
	/// stronger rates.
	/// </summary>
	public static float GetAttributeDamageRate(IBattleCharacterData attackCharacter, IBattleCharacterData receiveCharacter)
	{
		HeroAttribute atkAttribute = attackCharacter.heroAttribute;
		HeroAttribute rcvAttribute = receiveCharacter.heroAttribute;
		bool isAttributeEffectUp = battleSectionData.stageData.isAttributeEffectUp;

		if ((atkAttribute == HeroAttribute.Fire && rcvAttribute == HeroAttribute.Tree) ||
			(atkAttribute == HeroAttribute.Water && rcvAttribute == HeroAttribute.Fire) ||
			(atkAttribute == HeroAttribute.Tree && rcvAttribute == HeroAttribute.Water) ||
			(atkAttribute == HeroAttribute.Light && rcvAttribute == HeroAttribute.Dark) ||
			(atkAttribute == HeroAttribute.Dark && rcvAttribute == HeroAttribute.Light))
		{
			return isAttributeEffectUp ? BattleValueData.attributeGoodOnEffectUp : BattleValueData.attributeGood;
		}
		if ((atkAttribute == HeroAttribute.Fire && rcvAttribute == HeroAttribute.Water) ||
			(atkAttribute == HeroAttribute.Water && rcvAttribute == HeroAttribute.Tree) ||
			(atkAttribute == HeroAttribute.Tree && rcvAttribute == HeroAttribute.Fire))
		{
			return isAttributeEffectUp ? BattleValueData.attributeBadOnEffectUp : BattleValueData.attributeBad;
		}
		return 1.0f;
	}
}
