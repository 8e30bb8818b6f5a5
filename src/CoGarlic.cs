/*
 * Describes the Garlic combo to the battle code: boss weak hit true, boss KO type BLOW, no attack
 * pose, one hit and no back aura. Start hooks forward to SeqBattle, and the per-turn use count
 * depends on mode and rank.
 */
using System;
using UnityEngine;
using Niku.Models.Data;
using System.Xml.Serialization;

public class CoGarlic : ComboSetting
{
	private readonly shielded_int _comboHitNum = 1;

	public override ComboData.Type type
	{
		get
		{
			return ComboData.Type.Garlic;
		}
	}

	public override bool isBossWeakHit
	{
		get
		{
			return true;
		}
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
	{
		get
		{
			return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
		}
	}
	public override bool isAttackPose
	{
		get
		{
			return false;
		}
	}

	public override int GetComboHitNum
	{
		get
		{
			return _comboHitNum;
		}
	}
	public override bool isComboStart(int _myid, int _hitid)
	{
		return SeqBattle.Instance.ComboGarlicStart(_myid,type);
	}
	public override void isEnemyComboStart(int _enemyId)
	{
		SeqBattle.Instance.EnemyComboGarlicStart(_enemyId);
	}
	public override BackAuraEffectType GetBackAuraEffectType
	{
		get
		{
			return BackAuraEffectType.None;
		}
	}
	//PvP以外ではcomboDataのrank値が0なら0スタートなので1回使用可能、PvPでは常に1回
	public override int GetUsableCountInTurn(ComboData comboData)
	{
		return SeqBattle.isNotPvpMode ? comboData.rank+1 : 1;
	}
}
