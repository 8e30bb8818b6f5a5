using System;
using Niku.Models.Data;

/// <summary> 一日途乗った沈没船や三途の川の水底まで </summary>
public class SpSanzuRiverSink : SingleSpSetting
{
	/// <summary>
	/// Twenty placements with the Decision boost. Only some debug values are overridden here: fall
	/// shake off, cut-in 2, onomatopoeia 18. The added-status values are left to the base class.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 20 );											// スキル発動時の設置数

	/// <summary> 一日途乗った沈没船や三途の川の水底まで（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.SanzuRiverSink; } }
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
	/// <summary> カットイン演出ID </summary>
	public override int debugCutinEffect								{ get { return 2; } }
	/// <summary> 擬態語ID </summary>
	public override int debugOnomatopoeiaId								{ get { return 18; } }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// Non-input start. The routine name has no underscore after PhaseSP, unlike many of the
		// others.
		SeqBattle.Instance.PhaseSPSanzuRiverSink();
	}
}
