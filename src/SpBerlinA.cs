using System;
using Niku.Models.Data;

/// <summary> ベルリン廃刀令 </summary>
public class SpBerlinA : SingleSpSetting
{
	/// <summary>
	/// Five placements. BossWeakHit is True, so the boost is always on against a weakened boss.
	/// Berlin A and Berlin B differ only in type and in the routines they call.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 5 );											// スキル発動時の設置数

	/// <summary> ベルリン緊急廃刀令（A）（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.BerlinA; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.True; }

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
		// Berlin A's own start routine, kept separate from PhaseBerlinBStart.
		SeqBattle.Instance.PhaseBerlinAStart();
	}

	public override void InputSkillArrow( bool _firstFlag ) 
	{
		// Arrow handling is routed per variant. Calling the B routine from here would mix up the
		// two moves.
		SeqBattle.Instance.BerlinASkillArrow( _firstFlag );
	}
}
