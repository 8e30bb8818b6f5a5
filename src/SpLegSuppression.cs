/*
 * Gives one special skill its fixed settings: ten placements, BossWeakHit.False, a DOWN knockout,
 * TOP cut-in timing and TARGET1 targeting, with the delay and fever-time flags off. The start hook
 * and the arrow hook each make one call on SeqBattle.Instance. No state is kept here, so the order
 * of those calls is set by the caller and by SeqBattle.
 */
using System;
using Niku.Models.Data;

/// <summary> 
/// 足動かない（衝撃吸収）
/// </summary>
public class SpLegSuppression : SingleSpSetting
{
	/// <summary>
	/// Cast to int by GetSkillHitNum, so this literal is the placement count reported.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 10 );											// スキル発動時の設置数

	/// <summary> あらゆる手を使って足止め（動かさない）（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.LegSuppression; } }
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
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 					{ return NIKU_ENUMS.SKLCUTTM.TOP; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.TARGET1; }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void InputSkillExecBranch()
	{
		// Starts the skill with no arguments.
		SeqBattle.Instance.PhaseLegSuppressionStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// _firstFlag is forwarded unchanged.
		SeqBattle.Instance.LegSuppressionSkillArrow( _firstFlag );
	}

}
