/*
 * Sets fixed values for a single-target special skill on the input path. InputSkillExecBranch
 * starts the flying-attack phase on SeqBattle, and InputSkillArrow passes arrow drawing on. A
 * debug hook returns a fixed value.
 */
using Niku.Models.Data;

//ウォルレス飛行スキル型
public class SpFlyingAttack : SingleSpSetting
{
    readonly shielded_int _skillHitNum = 10;

	//攻撃タイプの判別用ID
	public override SpecialData.Type type { get { return SpecialData.Type.FlyingAttack; } }

	//スパーク当たり判定(最大10回まで)
	public override int GetSkillHitNum()               
	{
		return _skillHitNum;
	}

	//スパーク受け回数設定
	public override SpSetting.BossWeakHit GetSkillBossWeakHit()
	{
		return SpSetting.BossWeakHit.False;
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
		return NIKU_ENUMS.SKLCUTTM.TOP;
	}

	//演出へ引き渡す敵情報
	public override NIKU_ENUMS.SKLTARGET GetTargetType()           
	{
		return NIKU_ENUMS.SKLTARGET.TARGET1;
	}

    //入力中のスキル発動演出
    public override void InputSkillExecBranch()
    {
        //シーケンス処理
        SeqBattle.Instance.PhaseFlyingAttackStart();
	}

    //入力中の矢印描画
    public override void InputSkillArrow(bool _firstFlag)
    {
        // Passes _firstFlag on as it is, and this class keeps no state about arrow drawing.
        SeqBattle.Instance.FlyingAttackSkillArrow(_firstFlag);
    }

    /// <summary>
    /// Fixed debug value of 2, read through the base class's property.
    /// </summary>
    public override int debugMaxEffectName
    {
        get { return 2; }
    }
}
