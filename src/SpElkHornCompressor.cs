/// <summary>
/// 必殺技情報更新
/// </summary>
public class SpElkHornCompressor : SpSetting
{
	/// <summary>
	/// Base hit count for this special move. It is held as shielded_int and returned unchanged by
	/// GetSkillHitNum, so any scaling of the count has to happen in the caller.
	/// </summary>
	private readonly shielded_int _skillHitNum = 10;					// 必殺技の基礎発動数

	/// <summary> 必殺技発動数情報 更新 </summary>
	public override int GetSkillHitNum()															{ return _skillHitNum; }
	/// <summary> 必殺技ボスキャラクリティカル発動タイプ情報 更新 </summary>
	public override BossWeakHit GetSkillBossWeakHit()												{ return BossWeakHit.Decision; }
	/// <summary> 必殺技ボスキャラKO情報 更新 </summary>
	public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()											{ return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }

	/// <summary> 必殺技大発動情報 更新 </summary>
	public override bool GetDelayFlg()																{ return false; }					// FoodSp[必殺技進化演出時間延長処理] ★

	/// <summary> 必殺技コンボ情報 更新 </summary>
	public override bool GetComboFlg()																{ return false; }					// FoodSp[専用コンボストップ＆キラキラ時のみ攻撃モーション中断]

	/// <summary> 必殺技演出情報 更新 </summary>
	public override NIKU_ENUMS.SKLCUTTM GetCutinTM()													{ return NIKU_ENUMS.SKLCUTTM.AFT; }

	/// <summary> 必殺技ターゲット情報 更新 </summary>
	public override NIKU_ENUMS.SKLTARGET GetTargetType()												{ return NIKU_ENUMS.SKLTARGET.DIRECTION; }	// 1体目かつ、タッチ出来る敵キャラ選択
}
