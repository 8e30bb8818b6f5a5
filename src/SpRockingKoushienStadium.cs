/*
 * Constant settings for the RockingKoushienStadium special: 5 hits, no boss weakening, DOWN
 * knockout, no delay or combo, TOP cut-in and direction targeting. Only the start input hook is
 * overridden, forwarding to SeqBattle.Instance, and there is no skill-arrow hook.
 */
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

/// <summary>
/// ロッキンコーシエンスタジアム
/// </summary>
public class SpRockingKoushienStadium : SingleSpSetting
{
	//　攻撃回数
	readonly shielded_int _skillHitNum = 5;

	//　種類
	public override SpecialData.Type type { get { return SpecialData.Type.RockingKoushienStadium; } }

	//　攻撃回数
	public override int GetSkillHitNum() {
		return _skillHitNum;
	}

	//　ボスの弱体化
	public override SpSetting.BossWeakHit GetSkillBossWeakHit() {
		return SpSetting.BossWeakHit.False;
	}

	//　ボスの種類
	public override BOSS_KO_TYPE GetBossKoType() {
		return BOSS_KO_TYPE.DOWN;
	}

	//　遅延の有無
	public override bool GetDelayFlg() {
		return false;
	}

	//　がっつリレーション
	public override bool GetComboFlg() {
		return false;
	}

	//　カットシーンの時間
	public override SKLCUTTM GetCutinTM() {
		return SKLCUTTM.TOP;
	}

	//　ターゲット
	public override SKLTARGET GetTargetType() {
		return SKLTARGET.DIRECTION;
	}

	public override void InputSkillExecBranch()
	{
		SeqBattle.Instance.PhaseRockingKoushienStadiumStart();
	}

	/// <summary>
	/// Only the onomatopoeia debug value is set here; the rest of the debug values are inherited.
	/// </summary>
	public override int debugOnomatopoeiaId { get { return 9; } }
}
