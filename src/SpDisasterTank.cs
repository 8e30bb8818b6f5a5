/*
 * Gives one special skill its fixed settings: five placements, no boost when the boss is weakened,
 * a BLOW knockout, MED cut-in timing, and TARGET1 targeting instead of the DIRECTION used by most
 * skills shown here. The start and arrow input hooks are overridden, and each is a one-line call
 * into the SeqBattle singleton.
 */
using System;
using Niku.Models.Data;

/// <summary> 流砂タンク災変 </summary>
public class SpDisasterTank : SingleSpSetting
{
	/// <summary>
	/// Cast to int by GetSkillHitNum.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 5 );											// スキル発動時の設置数

	/// <summary> 流砂タンク災変（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.DisasterTank; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.False; }
	/// <summary> ボスがKOする時の動作 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType( )				{ return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
	/// <summary>時間差で出現するかどうか </summary>
	public override bool GetDelayFlg( )										{ return false; }
	/// <summary>フィーバータイム中用の技かどうか </summary>
	public override bool GetComboFlg( )										{ return false; }
	/// <summary> スキル名表示する演出のタイミング </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.MED; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.TARGET1; }

	/// <summary>
	/// This starts the skill by calling DisasterTankStart with no arguments.
	/// </summary>
	public override void InputSkillExecBranch( ) 
	{
		SeqBattle.Instance.DisasterTankStart( );
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// _firstFlag is forwarded as given.
		SeqBattle.Instance.DisasterTankSkillArrow( _firstFlag );
	}
}
