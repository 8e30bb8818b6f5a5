/*
 * Sets fixed values for a special skill with twenty hits, Decision for boss weak hits, DOWN
 * knockout and AFT cut-in timing. SkillExecBranch hands the sequence to SeqBattle. No field
 * changes after construction.
 */
using Niku.Models.Data;

//ジュダス特殊スキル型
public class SpHellSeal : SingleSpSetting
{
    /// <summary>
    /// Turned into an int by GetSkillHitNum.
    /// </summary>
    readonly shielded_int _skillHitNum = 20;

	//攻撃タイプの判別用ID
	public override SpecialData.Type type { get { return SpecialData.Type.HellSeal; } }

	public override int GetSkillHitNum()               
	{
		return _skillHitNum;
	}

	//スパーク受け回数設定
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return SpSetting.BossWeakHit.Decision;
	}

	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
	{
		return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
	}

	//スパークに対するディレイ攻撃の可否
	public override bool GetDelayFlg()                 
	{
		return false;
	}

	//スパーク中のコンボ攻撃
	public override bool GetComboFlg()                 
	{
		return false;
	}

	//カットイン演出用時間   
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()                
	{
		return NIKU_ENUMS.SKLCUTTM.AFT;
	}

	//演出へ引き渡す敵情報
	public override NIKU_ENUMS.SKLTARGET GetTargetType()           
	{
		return NIKU_ENUMS.SKLTARGET.DIRECTION;
	}

    //スパーク発動演出
    public override void SkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseSP_HellSeal();
	}
}
