/*
 * Gives one special skill its fixed battle settings: three placements, BossWeakHit.Decision, a
 * BLOW knockout, MED cut-in timing and DIRECTION targeting, with the delay and fever-time flags
 * off. The skill runs through two input hooks, a start call and an arrow call, and each one is a
 * single call on the SeqBattle singleton.
 */
using System;
using Niku.Models.Data;

/// <summary> 超人ロケッティアK2000 </summary>
public class SpChoujinRocket : SingleSpSetting
{
	/// <summary>
	/// Read only by GetSkillHitNum, which casts it to int, so changing this literal changes the
	/// reported placement count.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 3 );											// スキル発動時の設置数

	/// <summary>カッコよく（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.ChoujinRocket; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.Decision; }

	/// <summary> ボスがKOする時の動作 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType( )				{ return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
	/// <summary>時間差で出現するかどうか </summary>
	public override bool GetDelayFlg( )										{ return false; }
	/// <summary>フィーバータイム中用の技かどうか </summary>
	public override bool GetComboFlg( )										{ return false; }
	/// <summary> スキル名表示する演出のタイミング </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.MED; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void InputSkillExecBranch()
	{
		// SpChoujinRocketReflection starts this same phase, so any change here affects both
		// skills.
		SeqBattle.Instance.PhaseSP_ChoujinRocketStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// _firstFlag is passed through unchanged.
		SeqBattle.Instance.ChoujinRocketSkillArrow( _firstFlag );
	}

}
