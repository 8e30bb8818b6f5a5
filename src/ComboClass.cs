/*
 * Maps each ComboData.Type to one shared ComboSetting object that describes how that combo behaves
 * in battle, and defines those objects. GetComboSetting is an extension method, so callers write
 * someType.GetComboSetting(). It reads a dictionary that is built on first use from the instances
 * ReflectionHelper.GetConcreteClassInstanceList returns, keyed by each instance's type property.
 * Each Co class below fixes its type, a hit length that may depend on rank, its boss knockdown
 * flags and hit count, and forwards its start calls to a matching SeqBattle.Instance method. One
 * instance per type is cached and reused, so any field a setting held would be shared by every
 * caller.
 */
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static because C# only allows extension methods inside a non-generic static class.
/// </summary>
public static class ComboClasses
{
    /// <summary>
    /// Reads the cached dictionary. A type with no registered instance gets ComboSetting.None, a
    /// shared CoNone, instead of null, so callers can read its members without a null check. For
    /// example, that fallback answers -1 from GetComboHitLen and false from isComboStart.
    /// </summary>
    public static ComboSetting GetComboSetting(this ComboData.Type _type)
    {
        ComboSetting lRet = ComboSetting.None;
        // ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
        // key.
        if (comboTypeComboSettingDict.ContainsKey(_type))
        {
            lRet = comboTypeComboSettingDict[_type];
        }
        return lRet;
    }

    /// <summary>
    /// Backing field for the dictionary. Null means it has not been built yet, and it is only
    /// assigned by the getter below.
    /// </summary>
    static Dictionary<ComboData.Type, ComboSetting> _comboTypeComboSettingDict = null;
    static Dictionary<ComboData.Type, ComboSetting> comboTypeComboSettingDict
    {
        get
        {
            // Built once, on first access. If the reflected list is empty, the dictionary stays
            // empty but non-null, so it is not rebuilt and every later lookup returns None.
            if (_comboTypeComboSettingDict == null)
            {
                _comboTypeComboSettingDict = new  Dictionary<ComboData.Type, ComboSetting>();
                var lComboSettings = ReflectionHelper.GetConcreteClassInstanceList<ComboSetting>();
                lComboSettings.ForEach(delegate(ComboSetting aComboSetting)
                {
                    // Uses indexer assignment rather than Add. If two instances report the same
                    // type, the later one in the list replaces the earlier one instead of throwing
                    // ArgumentException.
                    _comboTypeComboSettingDict[aComboSetting.type] = aComboSetting;
                });
            }
            return _comboTypeComboSettingDict;
        }
    }
}

////////////////////////////////////////////////////////////////
//以下コンボ設定
////////////////////////////////////////////////////////////////

public class CoSpinKick : ComboSetting
{
    //不正対策
    private readonly shielded_float _HitLen  = -1.0f;
    /// <summary>
    /// This field is separate from the base class's private field of the same name. GetComboHitNum
    /// below returns this one, and its value of 1 matches the base default.
    /// </summary>
    private readonly shielded_int _comboHitNum = 1;

    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.SpinKick;    
        }
    }
    /// <summary>
    /// The rank is ignored. Every rank yields -1, the same as the base default, through _HitLen's
    /// conversion to float.
    /// </summary>
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }
    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// BLOW rather than the DOWN that most classes here return. Only CoSpinKick, CoTeikuuDropKick2
    /// and CoBigTuskUTurn return BLOW in this file.
    /// </summary>
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;
        }   
    }
    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }
    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }
    /// <summary>
    /// _hitid is not used. The result is whatever SeqBattle.Instance.ComboSpinKickStart returns for
    /// this attacker id and this class's type.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid) 
    {   
        return SeqBattle.Instance.ComboSpinKickStart(_myid, this.type);
    }
    /// <summary>
    /// Returns nothing. It only passes the enemy id, without the type, to
    /// SeqBattle.Instance.EnemyComboSpinKickStart.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboSpinKickStart(_enemyId);
    }
}

/// <summary>
/// Setting for Headbutt. It shares both of its SeqBattle start methods with
/// CoRapidHeadbuttWithStatus, so a change to those methods affects both combos.
/// </summary>
public class CoHeadbutt : ComboSetting
{
    //不正対策
    private readonly shielded_float _HitLen  = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.Headbutt;    
        }
    }
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }
    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }
    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }
    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    /// <summary>
    /// The type argument is the only difference from the call in CoRapidHeadbuttWithStatus, which
    /// uses the same SeqBattle method.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboHeadbuttStart(_myid,this.type);
    }
    /// <summary>
    /// No type is passed here, so the enemy path for Headbutt and RapidHeadbuttWithStatus makes
    /// exactly the same call.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHeadbuttStart(_enemyId);
    }
}

/// <summary>
/// Matches CoHeadbutt in every member except type. Because it is its own class, it gets its own
/// dictionary entry under RapidHeadbuttWithStatus.
/// </summary>
public class CoRapidHeadbuttWithStatus : ComboSetting
{
    //不正対策
    private readonly shielded_float _HitLen  = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.RapidHeadbuttWithStatus;    
        }
    }
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }
    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }
    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }
    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    /// <summary>
    /// Same SeqBattle method as CoHeadbutt; only this.type differs.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboHeadbuttStart(_myid, this.type);
    }
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHeadbuttStart(_enemyId);
    }
}

/// <summary>
/// Setting for RexBite, with hit length -1 at every rank, one hit, DOWN on bosses, no weak hit and
/// no attack pose. Its start calls go to the RexBite methods on SeqBattle.
/// </summary>
public class CoRexBite : ComboSetting
{
    //不正対策
    private readonly shielded_float _HitLen  = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.RexBite;    
        }
    }
    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }
    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }
    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }
    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }
    /// <summary>
    /// As in every override in this file, _hitid is ignored and only the attacker id and type are
    /// forwarded.
    /// </summary>
    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboRexBiteStart(_myid,this.type);
    }
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboRexBiteStart(_enemyId);
    }
}

/// <summary>
/// Same pattern as the classes above, but it also overrides two of the base debug members to
/// describe a status effect.
/// </summary>
public class CoFlavorPotatoAttack : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.FlavorPotatoAttack;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboFlavorPotatoAttackStart(_myid, this.type);
    }
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboFlavorPotatoAttackStart(_enemyId);
    }
    /// <summary>
    /// Debug status data: ComboSeal, lasting the 3 turns given below. debugAddStatusValue is not
    /// overridden, so it stays at the base 0.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.ComboSeal;
        }
    }

    public override int debugAddStatusTurn
    {
        get
        {
            return 3;
        }
    }
}

/// <summary>
/// Setting for DiamondCircle. Apart from type and its SeqBattle start methods, all values equal
/// those of CoRexBite.
/// </summary>
public class CoDiamondCircle : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.DiamondCircle;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboDiamondCircleStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboDiamondCircleStart(_enemyId);
    }
}

/// <summary>
/// Setting for BatteryClaw, which also carries debug status values.
/// </summary>
public class CoBatteryClaw : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.BatteryClaw;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboBatteryClawStart(_myid, this.type);
    }

    /// <summary>
    /// The enemy method here is named EnemyBatteryClawStart, without the Combo infix that the other
    /// enemy methods in this file have.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyBatteryClawStart(_enemyId);
    }

    /// <summary>
    /// Debug status Electric for 2 turns. The value is left at the base 0.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.Electric;
        }
    }

    public override int debugAddStatusTurn
    {
        get
        {
            return 2;
        }
    }
}

/// <summary>
/// The only class in this file whose hit length grows with rank. Its type is MotorCyclingKick, so
/// search for that enum member rather than the class name.
/// </summary>
public class CoMotorKick : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.MotorCyclingKick;
        }
    }

    //不正対策
    List<int> _HitLenModifier = new List<int>() { 3, 4, 5, 6 };
    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Multiplies the entry at index _rank by 70, so rank 0 gives 3*70 = 210 and rank 3 gives 6*70
    /// = 420. Nothing clamps _rank here, unlike CoTwisterAntenna, so it must be 0 to 3 or the List
    /// indexer throws ArgumentOutOfRangeException. The int product becomes a float on return.
    /// </summary>
    public override float GetComboHitLen(int _rank)
    {
        return (_HitLenModifier[_rank] * 70);
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboMotorKickStart(_myid, this.type);
    }
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboMotorKickStart(_enemyId);
    }
}

/// <summary>
/// Setting for PowerVacuum. It is the only class here that overrides debugAddStatusValue with a
/// nonzero number.
/// </summary>
public class CoPowerVacuum : ComboSetting
{
    /// <summary>
    /// Debug status LifeRecovery for 1 turn with a value of 3000, as set by the three overrides
    /// below.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.LifeRecovery;
        }
    }

    public override int debugAddStatusTurn
    {
        get
        {
            return 1;
        }
    }

    public override int debugAddStatusValue
    {
        get
        {
            return 3000;
        }
    }
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.PowerVacuum;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboPowerVacuumStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboPowerVacuumStart(_enemyId);
    }
}

/// <summary>
/// Has no hit length field and does not override GetComboHitLen, so the base method answers -1 for
/// every rank. That is the same value the classes with _HitLen give. Its type is
/// FullThrottleElectricPower.
/// </summary>
public class CoFullThrottle : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.FullThrottleElectricPower;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboFullThrottleStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboFullThrottleStart(_enemyId);
    }
}

/// <summary>
/// Setting for DeathCross, following the common pattern: -1 hit length, one hit, DOWN, no weak hit,
/// no attack pose.
/// </summary>
public class CoDeathCross : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.DeathCross;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboDeathCrossStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboDeathCrossStart(_enemyId);
    }
}

/// <summary>
/// Setting for BranchTusk. It has no hit length override, so the base -1 applies.
/// </summary>
public class CoBranchTusk : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.BranchTusk;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    /// <summary>
    /// The only class in this file whose isAttackPose is true; every other class returns false,
    /// like the base.
    /// </summary>
    public override bool isAttackPose
    {
        get { return true; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboBranchTuskStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboBranchTuskStart(_enemyId);
    }
}

/// <summary>
/// Does not override isEnemyComboStart, so an enemy start falls through to the base method, which
/// does nothing.
/// </summary>
public class CoTeikuuDropKick2 : ComboSetting
{
    public override ComboData.Type type
    {
        get { return ComboData.Type.TeikuuDropKick2; }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    /// <summary>
    /// Boss weak hit is true here. It is true elsewhere only for CoTwisterAntenna and
    /// CoBigTuskUTurn.
    /// </summary>
    public override bool isBossWeakHit
    {
        get { return true; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboTeikuuDropKick2Start(_myid, this.type);
    }
}

/// <summary>
/// Setting for BodyManipulationTechnique. It has no hit length override, so the base -1 applies.
/// </summary>
public class CoBodyManipulation : ComboSetting
{
    public override ComboData.Type type
    {
        get { return ComboData.Type.BodyManipulationTechnique; }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboBodyManipulationStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboBodyManipulationStart(_enemyId);
    }
}

public class CoTwisterAntenna : ComboSetting
{
    public override ComboData.Type type
    {
        get { return ComboData.Type.TwisterAntenna; }
    }

    //不正対策
    private readonly float[] _HitLenList = new float[4] { 170, 185, 200, 215 };
    private readonly shielded_int _comboHitNum = 1;

    /// <summary>
    /// Clamps the rank into 0..3 before indexing, so out-of-range ranks reuse the nearest end. Rank
    /// 2 gives 200, rank 7 gives 215 and rank -1 gives 170. The clamp's upper bound of 3 must stay
    /// one less than the array length.
    /// </summary>
    public override float GetComboHitLen(int _rank)
    {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }

    public override bool isBossWeakHit
    {
        get { return true; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboTwisterAntennaStart(_myid, this.type);
    }

    /// <summary>
    /// The only enemy start in this file that also passes this.type.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboTwisterAntennaStart(_enemyId, this.type);
    }
}

/// <summary>
/// Setting for GanretsuSommersault, following the common pattern with its own SeqBattle start
/// methods.
/// </summary>
public class CoGanretsuSommersault : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.GanretsuSommersault;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get { return false; }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; }
    }

    public override bool isAttackPose
    {
        get { return false; }
    }

    public override int GetComboHitNum
    {
        get { return _comboHitNum; }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboGanretsuSommersaultStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboGanretsuSommersaultStart(_enemyId);
    }
}

public class CoBigTuskUTurn : ComboSetting
{
    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    /// <summary>
    /// Three hits, the only count above 1 in this file. GetComboDerivedHitNum is not overridden, so
    /// it stays at the base 1.
    /// </summary>
    private readonly shielded_int _comboHitNum = 3;

    public override ComboData.Type type
    {
        get
        {
            // Fully qualified, but it is the same ComboData enum the using directive brings in for
            // the other classes.
            return Niku.Models.Data.ComboData.Type.BigTuskUTurn;
        }
    }

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get
        {
            return true; 
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get 
        { 
            return NIKU_ENUMS.BOSS_KO_TYPE.BLOW;    
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboBigTuskUTurnStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboBigTuskUTurnStart(_enemyId);
    }

    /// <summary>
    /// Trail instead of the base Default. CoScarfaceRevenge is the only other class here that does
    /// this.
    /// </summary>
    public override ComboSetting.BackAuraEffectType GetBackAuraEffectType
    {
        get
        {
            return BackAuraEffectType.Trail;
        }
    }
}

/// <summary>
/// Setting for RainOfChop. It has no hit length override, so the base -1 applies.
/// </summary>
public class CoRainOfChop : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.RainOfChop;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboRainOfChopStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboRainOfChopStart(_enemyId);
    }
}

public class CoScarfaceRevenge : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            // The enum member is spelled ScarFaceRevenge, with a capital F, unlike the class name.
            return ComboData.Type.ScarFaceRevenge;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboScarfaceRevengeStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboScarfaceRevengeStart(_enemyId);
    }

    /// <summary>
    /// Trail instead of the base Default, as in CoBigTuskUTurn.
    /// </summary>
    public override BackAuraEffectType GetBackAuraEffectType
    {
        get
        {
            return BackAuraEffectType.Trail;
        }
    }
}

/// <summary>
/// Setting for OverheadKick. It has no hit length override, so the base -1 applies.
/// </summary>
public class CoOverheadKick : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.OverheadKick;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboOverheadKickStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboOverheadKickStart(_enemyId);
    }
}

/// <summary>
/// Setting for KajibaElbowBarrage. It has no hit length override, so the base -1 applies.
/// </summary>
public class CoKajibaElbowBarrage : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.KajibaElbowBarrage;
        }
    }

    //不正対策
    private readonly shielded_int _comboHitNum = 1;

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboKajibaElbowBarrageStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboKajibaElbowBarrageStart(_enemyId);
    }
}

/// <summary>
/// Setting for HornHell, following the common pattern with its own SeqBattle start methods.
/// </summary>
public class CoHornHell : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.HornHell;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboHornHellStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboHornHellStart(_enemyId);
    }
}

public class CoMadPhoenixWave : ComboSetting
{
    public override ComboData.Type type
    {
        get
        {
            return ComboData.Type.MadPhoenixWave;
        }
    }

    //不正対策
    private readonly shielded_float _HitLen = -1.0f;
    private readonly shielded_int _comboHitNum = 1;

    public override float GetComboHitLen(int _rank)
    {
        return _HitLen;
    }

    public override bool isBossWeakHit
    {
        get
        {
            return false;
        }
    }

    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType
    {
        get
        {
            return NIKU_ENUMS.BOSS_KO_TYPE.DOWN;
        }
    }

    public override bool isAttackPose
    {
        get
        {
            return false;
        }
    }

    public override int GetComboHitNum
    {
        get
        {
            return _comboHitNum;
        }
    }

    public override bool isComboStart(int _myid, int _hitid)
    {
        return SeqBattle.Instance.ComboMadPhoenixWaveStart(_myid, this.type);
    }

    public override void isEnemyComboStart(int _enemyId)
    {
        SeqBattle.Instance.EnemyComboMadPhoenixWaveStart(_enemyId);
    }

    /// <summary>
    /// Debug status Stun for 1 turn. The value override below returns 0, the same as the base.
    /// </summary>
    public override AddStatusType debugAddStatusType
    {
        get
        {
            return AddStatusType.Stun;
        }
    }

    public override int debugAddStatusTurn
    {
        get
        {
            return 1;
        }
    }

    public override int debugAddStatusValue
    {
        get
        {
            return 0;
        }
    }
}
