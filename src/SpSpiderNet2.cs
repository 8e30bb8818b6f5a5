using System;
using Niku.Models.Data;

/// <summary> チマイ源治の復讐 </summary>
public class SpSpiderNet2 : SingleSpSetting
{
	/// <summary>
	/// Five placements, like SpSpidernet, but BossWeakHit is Decision instead of False. That boost
	/// rule is the only behavioural difference shown between the two.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 5 );											// スキル発動時の設置数

	/// <summary>チマイ源治の復讐（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.SpiderNet2; } }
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
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.AFT; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// Reuses SpSpidernet's phase. Any boost difference must come from GetSkillBossWeakHit, not
		// from the routine.
		SeqBattle.Instance.PhaseSP_Spidernet( );
	}
}
