/*
 * Describes a 27-hit single-target (TARGET1) special move with a MED cut-in, a DOWN knockout and
 * BossWeakHit.False. Its use-time hook starts the move on the SeqBattle singleton. InputSkillArrow
 * passes the first-time flag unchanged to SeqBattle's arrow method for this move.
 */
using UnityEngine;

using Niku.Models.Data;

/// <summary>
/// 必殺「超人フアロタ」
/// </summary>
public class SpChoujinFloater : SingleSpSetting
{
	/// <summary>
	/// 必殺技の攻撃回数
	/// </summary>
	const int NumHitMax = 27;

	private readonly shielded_int _skillHitNum = NumHitMax;

	public override SpecialData.Type type { get { return SpecialData.Type.ChoujinFloater; } }
	public override int GetSkillHitNum()
	{
		// The field is readonly and set from NumHitMax, so this returns 27 on every call.
		return _skillHitNum;
	}
	public override BossWeakHit GetSkillBossWeakHit()
	{
		return BossWeakHit.False;
	}
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}
	public override bool GetDelayFlg()
	{
		return false;
	}
	public override bool GetComboFlg()
	{
		return false;
	}

	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()
	{
		return NIKU_ENUMS.SKLCUTTM.MED;
	}
	public override NIKU_ENUMS.SKLTARGET GetTargetType()
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

	// 使用した瞬間の処理
	public override void InputSkillExecBranch()
	{
		// 必殺技超人フアロタ発動
		SeqBattle.Instance.PhaseChoujinFloaterStart();
	}
	// 矢印のデフォルトの位置
	public override void InputSkillArrow(bool _firstFlag)
	{
		// 必殺技超人フアロタ用
		SeqBattle.Instance.ChoujinFloaterSkillArrow(_firstFlag);
	}

}
