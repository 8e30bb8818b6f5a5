using System;
using Niku.Models.Data;

/// <summary> 地獄の宣献曲 </summary>
public class SpHellSymphony : SingleSpSetting
{
	/// <summary>
	/// Twenty placements with the Decision boost, DOWN knockout and a MED banner. The type value is
	/// HellSymphonyMillionHorn, which differs from the class name.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 20 );									// スキル発動時の設置数

	/// <summary> 地獄のミリオンホーン（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.HellSymphonyMillionHorn; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.Decision; }
	/// <summary> ボスがKOする時の動作 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType( )				{ return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
	/// <summary>時間差で出現するかどうか </summary>
	public override bool GetDelayFlg( )										{ return false; }
	/// <summary>フィーバータイム中用の技かどうか </summary>
	public override bool GetComboFlg( )										{ return false; }
	/// <summary> スキル名表示する演出のタイミング </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.MED; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// Non-input start into the HellSymphony phase. There is no arrow override here.
		SeqBattle.Instance.PhaseSP_HellSymphony();
	}
}
