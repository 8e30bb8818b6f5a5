using System;
using Niku.Models.Data;

/// <summary> シャチ閉じて </summary>
public class SpShutTheShisaJaws : SingleSpSetting
{
	/// <summary>
	/// Ten placements with the Decision boost. It overrides fall shake (off) and onomatopoeia 12
	/// but not cut-in, so the cut-in value comes from the base class.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 10 );									// スキル発動時の設置数

	/// <summary>シャチ閉じて（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.ShutTheShisaJaws; } }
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
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 						{ return NIKU_ENUMS.SKLCUTTM.MED; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 落下揺れ </summary>
	public override bool debugFallFlag									{ get { return false; } }

	/// <summary> 擬態語ID </summary>
	public override int debugOnomatopoeiaId								{ get { return 12; } }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// This is a non-input start even though the routine name ends in Start like the
		// input-driven ones. It overrides SkillExecBranch, not InputSkillExecBranch.
		SeqBattle.Instance.PhaseShutTheShisaJawsStart();
	}
}
