using System;
using Niku.Models.Data;

/// <summary> 絶対零度コンボ（チョークボール） </summary>
public class SpSubZeroFourPoint : SingleSpSetting
{
	/// <summary>
	/// A single placement, the lowest count in this set. The Decision boost rule therefore applies
	/// to just this one hit. Debug values: freeze for 3 turns, no fall shake, cut-in 1,
	/// onomatopoeia 29.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 1 );											// スキル発動時の設置数

	/// <summary> 絶対零度の4点チョークスリーパーホールド（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.SubZeroFourPointChokehold; } }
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

	/// <summary> 追加効果の種類 </summary>
	public override AddStatusType debugAddStatusType					{ get { return AddStatusType.Freeze; } }
	/// <summary> 追加効果ターン数 </summary>
	public override int debugAddStatusTurn								{ get { return 3; } }
	/// <summary> 落下揺れ </summary>
	public override bool debugFallFlag									{ get { return false; } }
	/// <summary> カットイン演出ID </summary>
	public override int debugCutinEffect								{ get { return 1; } }
	/// <summary> 擬態語ID </summary>
	public override int debugOnomatopoeiaId								{ get { return 29; } }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// Non-input start path, so unlike the input-driven moves there is no arrow override here.
		// The phase routine is PhaseSPSubZeroFourPoint.
		SeqBattle.Instance.PhaseSPSubZeroFourPoint();
	}

}
