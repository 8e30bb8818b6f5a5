using System;
using Niku.Models.Data;

/// <summary> 玉砕ドロップ </summary>
public class SpGyokusaiDrop : SingleSpSetting
{
	/// <summary>
	/// Twenty placements, one of the highest counts in this set. BossWeakHit is Decision here, so
	/// whether the boost applies is settled by the caller rather than forced on or off by this
	/// move.
	/// </summary>
	private readonly shielded_int _skillHitNum					= (shielded_int)( 20 );											// スキル発動時の設置数

	/// <summary> 起死回生の一発！やられたらただでは済まないぞ（SkillManagerXmlGlobalConstants.xml(NIKU_ENUMSも） </summary>
	public override SpecialData.Type type									{ get { return SpecialData.Type.GyokusaiDrop; } }
	/// <summary> 技発動時の設置数 </summary>
	public override int GetSkillHitNum ()									{ return (int)_skillHitNum; }
	/// <summary>設置中にボスが弱体状態なら増幅するかどうかのフラグ </summary>
	public override SpSetting.BossWeakHit GetSkillBossWeakHit( )			{ return SpSetting.BossWeakHit.Decision; }

	/// <summary>時間差で出現するかどうか </summary>
	public override bool GetDelayFlg( )										{ return false; }
	/// <summary> ボスがKOする時の動作 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType( )				{ return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
	/// <summary>フィーバータイム中用の技かどうか </summary>
	public override bool GetComboFlg( )										{ return false; }
	/// <summary> スキル名表示する演出のタイミング </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM( ) 					{ return NIKU_ENUMS.SKLCUTTM.MED; }
	/// <summary> ターゲットタイプ </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()					{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }

	/// <summary> 追加効果の種類 </summary>
	public override AddStatusType debugAddStatusType					{ get { return AddStatusType.Stun; } }
	/// <summary> 追加効果ターン数 </summary>
	public override int debugAddStatusTurn								{ get { return 3; } }
	/// <summary> 落下揺れ </summary>
	public override bool debugFallFlag									{ get { return true; } }
	/// <summary> カットイン演出ID </summary>
	public override int debugCutinEffect								{ get { return 2; } }
	/// <summary> 擬態語ID </summary>
	public override int debugOnomatopoeiaId								{ get { return 6; } }

	/// <summary> 必殺スキル発動分岐 </summary>
	public override void SkillExecBranch()
	{
		// Uses SkillExecBranch, not the input branch, so this move gets no InputSkillArrow
		// override. Its debug values (stun for 3 turns, fall shake on, cut-in 2, onomatopoeia 6)
		// travel with it.
		SeqBattle.Instance.PhaseSPGyokusaiDrop();
	}
}
