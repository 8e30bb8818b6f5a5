/*
 * Base class that answers, with overridable defaults, each question the battle code asks of a
 * special move. These cover hit count, boss weak-hit mode, KO type, delay and combo flags, cut-in
 * timing, targeting, multi-target limits and debug values. The input, skill and arrow hooks
 * forward to SeqBattle's Default methods unless a subclass overrides them. Subclasses override
 * only what differs, and the None settings keep every default.
 */
using Niku.Models.Data;
using System.Collections.Generic;


public abstract class SpSetting
{
    //------------------------------------------
    public enum BossWeakHit
    {
        False,      // 強制的に偽
        True,       // 強制的に真
        Decision,   // 判定により決定
    }
    
    public virtual int GetSkillHitNum()
    {
        // The None settings keep this value of 0; the concrete moves shown override it with 10 or
        // 3.
        return 0;
    }
    public virtual BossWeakHit GetSkillBossWeakHit()
    {
        // False forces a miss on the boss weak point, True forces a hit, and Decision leaves the
        // outcome to a check elsewhere.
        return BossWeakHit.False;
    }
    public virtual NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType()
    {
        return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
    }
    public virtual bool GetDelayFlg()
    {
        return false;
    }
    public virtual bool GetComboFlg()
    {
        return false;
    }
    
    public virtual NIKU_ENUMS.SKLCUTTM GetCutinTM()
    {
        // The default cut-in timing is TOP, but every concrete move shown overrides it to AFT.
        return NIKU_ENUMS.SKLCUTTM.TOP;
    }
    
    public virtual NIKU_ENUMS.SKLTARGET GetTargetType()
    {
        return NIKU_ENUMS.SKLTARGET.DIRECTION;
    }
    
    public virtual int GetTargetCnt()           // ターゲットの数を返す　（GetTargetTypeの NIKU_ENUMS.SKLTARGET.DIRECTION で使用）
    {
        return 1;
    }
    

    //フェース用：  リアル*効果  発動条件のセレクトブランチ　（必ずコールされる）
    //              リアル                                  （必ずコールされる）
    //              スキルハンドラ（攻撃状態の設定）        （必ずコールされる）
    //              効果メソッド                            （必ずコールされる）
    public virtual void InputSkillExecBranch()
    {
        SeqBattle.Instance.DefaultInputSkillBranch();
    }
    public virtual NIKU_ENUMS.PENE_SP_TYPE GetPenetratSpType
    {
        // Every setting reports ScrewDriver unless it overrides this.
        get { return NIKU_ENUMS.PENE_SP_TYPE.ScrewDriver; }
    }
    
    // スキル効果：  リアル*効果        
    //              リアル
    //              スキルハンドラ（攻撃状態の設定）
    //              効果メソッド
    public virtual void SkillExecBranch()
    {
        SeqBattle.Instance.DefaultSkillBranch();
    }
    
    // スキル予約  ：スキル予約
    public virtual void InputSkillArrow(bool _firstFlag)
    {
        SeqBattle.Instance.DefaultSkillArrow(_firstFlag);
    }
    
    //------------------------------------------
    // MultiTarget
    
    
    /// <summary>
    /// 同時に攻撃するターゲットの最大数
    /// </summary>
    public virtual int multiTargetMaxCount { get { return 0; } }
    /// <summary>
    /// This is not virtual, so only multiTargetMaxCount changes it. With the base 0 it is false; an
    /// override returning 3 makes it true.
    /// </summary>
    public bool isMultiTargetDelaySkill { get { return multiTargetMaxCount >= 1; } }
    
    /// <summary>
    /// スピード調整画面で、遅延必殺の攻撃終了後、ターゲットキャラクターに戻るかどうか
    /// </summary>
    public virtual bool isReturnToHitTargetOnDelay { get { return true; } }
    //------------------------------------------
	public virtual bool isResetCanUseSpecial { get { return true; } }
    //------------------------------------------
    public virtual bool canUseOnFaceCopy { get { return true; } }
    #region DEBUG
    // テスト用コード:スキルレベルを参照するたびに勝手にコールされるので、自由に書き換えて使ってください。
    /// <summary>
    /// デバッグ用：特定のカード（スキル）がセットされているときに、
    /// スキルのレベルを固定で特定の数値を返したい時にここの値を書き換えてお使いください。
    /// ランク4である357と358で使用する数値を203以外に設定したいときは
    /// ここを227とか225とかにすればいいかと思います。
    /// </summary>
    public virtual int debugValueOnRank4
    {
        get { return 203; }
    }
    
    // テスト用コード:スキルレベルと同様に、
    // カットインエフェクトが作成されるときに勝手にコールされるので、自由に書き換えて使ってください。
    public virtual int debugCutinEffect
    {
        get { return 1; }
    }
    
    // テスト用コード:効果表記出力時に勝手にコールされるので、自由に書き換えて使ってください
    public List<int> debugEffectNameList
    {
        get
        {
            var list = new List<int>();
            // A new list is built on each read, holding 1 through debugMaxEffectName inclusive.
            // The default of 1 gives [1], and 0 or less gives an empty list.
            for (var i = 1; i <= debugMaxEffectName; i++)
            {
                list.Add(i);
            }
            return list;
        }
    }
    public virtual int debugMaxEffectName
    {
        get { return 1; }
    }
    
    // テスト用コード:擬音のアセットIDに変更を加えるときにおつかいください
    public virtual int debugOnomatopoeiaId
    {
        get { return 1; }
    }
    
    // テスト用コード:落ちてくるエフェクトの再生、非再生を切り替えるときに使用してください
    public virtual bool debugFallFlag
    {
        get { return true; }
    }
    
    public virtual AddStatusType debugAddStatusType
    {
        // These three debug values default to status type None with 0 turns and 0 value.
        get { return AddStatusType.None; }
    }
    public virtual int debugAddStatusTurn
    {
        get { return 0; }
    }
    public virtual int debugAddStatusValue
    {
        get { return 0; }
    }
    #endregion
    //================================================================
}
