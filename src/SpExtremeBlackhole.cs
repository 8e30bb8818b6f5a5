using System;
using Niku.Models.Data;

/// <summary> 究極の摂理 </summary>
public class SpExtremeBlackhole : SingleSpSetting
{
	/// <summary>
	/// Ten placements with no boost, the same as SpBlackhole. The two moves differ only in their
	/// arrow routine.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 10 );											// スキル発動時の設置数

	/// <summary> 究極の摂理（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.ExtremeBlackhole; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.False; }
	/// <summary> ボスがKOする時の動作 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType( )				{ return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
	/// <summary>時間差で出現するかどうか </summary>
	public override bool GetDelayFlg( )										{ return false; }
	/// <summary>フィーバータイム中用の技かどうか </summary>
	public override bool GetComboFlg( )										{ return false; }
	/// <summary> スキル名表示する演出のタイミング </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.TOP; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void InputSkillExecBranch()
	{
		// Same start phase as SpBlackhole, so the two moves cannot be told apart until their arrow
		// routines run.
		SeqBattle.Instance.PhaseAbsorbBHStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// Uses the Extreme-specific arrow routine and forwards the first flag unchanged.
		SeqBattle.Instance.ExtremeBlackholeSkillArrow( _firstFlag );
	}
}
