/*
 * Base class for per-combo behaviour. ComboClasses caches one subclass instance per
 * ComboData.Type, and the virtual members here supply the defaults: hit length -1, one hit, DOWN,
 * and no combo start. CoNone is the shared fallback for unknown types, and the debug members build
 * test values from type.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;

public abstract class ComboSetting
{
    public enum BackAuraEffectType
    {
        Default,
        Trail,
        None
    }

    public abstract ComboData.Type type { get; }

    /// <summary>
    /// Created once when the type is initialized and shared by every caller that receives None.
    /// </summary>
    private static ComboSetting _None = new CoNone();
    public static ComboSetting None { get { return _None; } }

    public virtual float GetComboHitLen(int _rank)
    {
        return -1.0f;
    }

    public virtual bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }
    public virtual NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }
    public virtual bool isAttackPose
    {
        get
        {
            return false;
        }
    }
    public virtual int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }
    public virtual int GetComboDerivedHitNum
    {
        get
        {
            return _comboDerivedHitNum;
        }
    }
    /// <summary>
    /// Private, so a subclass that declares its own _comboHitNum gets a separate field. Only
    /// overriding GetComboHitNum changes the reported count.
    /// </summary>
    private readonly shielded_int _comboHitNum = 1;
    private readonly shielded_int _comboDerivedHitNum = 1;

    public virtual bool isComboStart(int _myid, int _hitid)
    {
        return false;
    }
    /// <summary>
    /// Does nothing by default, so a subclass without an override ignores enemy starts.
    /// </summary>
    public virtual void isEnemyComboStart(int _enemyId)
    {
    }

    //イベントコンボの使用可能回数
    public virtual int GetUsableCountInTurn( ComboData comboData )
    {
        // Ignores comboData and returns 1 unless overridden.
        return 1;
    }

    ////////////////////////////////////////////////////////////////
    //デバッグ用処理
    ////////////////////////////////////////////////////////////////

    protected virtual int debugAssetIdCount
    {
        get { return 1; }
    }

    /// <summary>
    /// Builds a new list on each read, holding ids for sequence numbers 1 through
    /// debugAssetIdCount. The default count gives one id, and a count below 1 gives an empty list.
    /// </summary>
    public List<int> debugAssetIdList
    {
        get
        {
            var lAssetIdList = new List<int>();
            for (int i = 1; i <= debugAssetIdCount; i++)
            {
                lAssetIdList.Add(GetDebugAssetId(i));
            }
            return lAssetIdList;
        }
    }
    /// <summary>
    /// Packs the move type and a sequence number into one id, for example type 12 with sequenceNo 1 gives
    /// 1201. A sequenceNo of 100 or more runs into the range of the next type.
    /// </summary>
    protected int GetDebugAssetId(int sequenceNo)
    {
        return (int)type * 100 + sequenceNo;
    }

    public virtual int debugValueAOnRank4
    {
        get { return 1000; }
    }

    public virtual int debugValueBOnRank4
    {
        get { return 1000; }
    }

    public virtual int debugAttackType
    {
        get { return 1; }
    }

    public virtual AddStatusType debugAddStatusType
    {
        get { return AddStatusType.None; }
    }

    public  virtual int debugAddStatusTurn
    {
        get { return 0; }
    }

    public virtual int debugAddStatusValue
    {
        get { return 0; }
    }

    public virtual BackAuraEffectType GetBackAuraEffectType
    {
        get { return BackAuraEffectType.Default; }
    }
}

/// <summary>
/// Fallback with type None. It overrides nothing else, so every member returns the base defaults.
/// </summary>
public class CoNone : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.None;
        }
    }
}
