using System;
using Niku.Models.Data;

/// <summary> 鮭の丸焼きをお見舞い </summary>
public class SpSalmonSplash : SingleSpSetting
{
	/// <summary>
	/// Twenty placements with the Decision boost, DOWN knockout and an AFT banner. No debug
	/// overrides are given, so those values come from the base class.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 20 );													// スキル発動時の設置数

	/// <summary> 鮭の丸焼きをお見舞い（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.SalmonSplash; } }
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
		// Non-input start into the salmon-splash phase. There is no arrow override here.
		SeqBattle.Instance.PhaseSP_SalmonSplash();
	}
}
