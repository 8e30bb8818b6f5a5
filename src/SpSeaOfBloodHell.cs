using System;
using Niku.Models.Data;

/// <summary> サルガッソー地獄 </summary>
public class SpSeaOfBloodHell : SingleSpSetting
{
	/// <summary>
	/// Twenty placements with BLOW knockout and a MED banner. BossWeakHit is Decision, so the
	/// weakened-boss boost is decided by the caller for every one of the 20 placements.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 20 );											// スキル発動時の設置数

	/// <summary> 血の海よりも恐ろしい地獄絵図（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.SeaOfBloodHell; } }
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
	public override void SkillExecBranch()
	{
		// Non-input start, so no InputSkillArrow override. The phase name here uses the PhaseSP_
		// prefix with an underscore.
		SeqBattle.Instance.PhaseSP_SeaOfBloodHell();
	}
}
