/*
 * Reports the same settings as SpChoujinRocket: three placements, BossWeakHit.Decision, BLOW, MED
 * cut-in timing and DIRECTION targeting. Its start and arrow hooks call the same SeqBattle
 * methods. The SpecialData.Type it returns is the one value that differs.
 */
using System;
using Niku.Models.Data;

/// <summary> リフレクトミサイル </summary>
public class SpChoujinRocketReflection : SingleSpSetting
{
	/// <summary>
	/// Cast to int in GetSkillHitNum and kept equal to SpChoujinRocket's count.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 3 );											// スキル発動時の設置数

	/// <summary>カッコよく（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.ChoujinRocketReflection; } }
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
		// This is the same phase that SpChoujinRocket starts, so changes to it reach both skills.
		SeqBattle.Instance.PhaseSP_ChoujinRocketStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// Shares the arrow handler with SpChoujinRocket and passes _firstFlag through unchanged.
		SeqBattle.Instance.ChoujinRocketSkillArrow( _firstFlag );
	}

}
