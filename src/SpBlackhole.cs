using System;
using Niku.Models.Data;

/// <summary> 魔界のオーロラ </summary>
public class SpBlackhole : SingleSpSetting
{
	/// <summary>
	/// Ten placements with boosting set to False. This class and SpExtremeBlackhole share the same
	/// values and the same start phase.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 10 );											// スキル発動時の設置数

	/// <summary> 魔界のオーロラ（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.Blackhole; } }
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
		// PhaseAbsorbBHStart is shared with SpExtremeBlackhole. Changing it changes both moves.
		SeqBattle.Instance.PhaseAbsorbBHStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// Arrow handling is where the two black-hole moves split. This one goes to
		// BlackholeSkillArrow.
		SeqBattle.Instance.BlackholeSkillArrow( _firstFlag );
	}
}
