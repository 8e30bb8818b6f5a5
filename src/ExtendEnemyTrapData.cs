/*
 * Holds per-trap-type settings for enemy traps: an abstract base supplies defaults (hit radius 1,
 * no bounce, no breaking, shared in/out animations on RingExObj) and each subclass overrides only
 * what differs for one EnemyTrapData.Type. ExtendTrapDataClasses builds a lookup from type to one
 * instance of each class returned by ReflectionHelper.GetConcreteClassInstanceList on first use,
 * and the GetParam extension reads it. A type with no entry gets the shared None instance, so
 * callers get base defaults instead of null. Display changes are coroutines that wait one fixed
 * update before switching sprite and shadow.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
using System.Collections.Generic;

public abstract class EnemyTrapTypeParam {
    /// <summary>
    /// Single shared instance behind None; GetParam returns it for any type missing from the
    /// lookup.
    /// </summary>
    private static EnemyTrapTypeParam _None = new EnemyTrapTypeParamNone();
    public static EnemyTrapTypeParam None {
        get {
            return _None;
        }
    }
    /// <summary>
    /// Key under which ExtendTrapDataClasses stores the instance; if two classes report the same
    /// type, the one listed later replaces the earlier.
    /// </summary>
    public abstract EnemyTrapData.Type type { get; }
    /// <summary>
    /// Feeds isStopNormal and isStopPirrce, so a subclass that reports a different base type takes
    /// on that type's stop behaviour; by default it equals type.
    /// </summary>
    public virtual EnemyTrapData.Type baseTrapType { get { return type; } }

    /// <summary>
    /// Default collision radius for types that do not override it; the trap classes here use values
    /// from 25 to 45.
    /// </summary>
    public virtual float hitRadius { get { return 1.0f; } }
    public virtual bool isStopNormal {
        get {
            // True only when the base type is SunaJigoku.
            return baseTrapType == EnemyTrapData.Type.SunaJigoku;
        }
    }
    public virtual bool isStopPirrce {
        get {
            // True only when the base type is SoltemexBody.
            return baseTrapType == EnemyTrapData.Type.SoltemexBody;
        }
    }
    public virtual bool isStop {
        get {
            // Combines both stop kinds; for every class in this file baseTrapType is its own type,
            // none of which is SunaJigoku or SoltemexBody, so this stays false for them.
            return isStopNormal || isStopPirrce;
        }
    }

    public virtual bool enableSortDepth { get { return false; } }
    public virtual bool isBound { get { return false; } }
    public virtual bool canBreak { get { return false; } }
    /// <summary>
    /// Zero by default; Makibishi is the only class here that returns a nonzero value (1).
    /// </summary>
    public virtual int durability { get { return 0; } }
    public virtual bool isHitAreaCenterFoot { get { return false; } }
    public virtual RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.NONE; } }
    public virtual float dispScale { get { return 1.0f; } }
    public virtual bool isSortDisp { get { return false; } }
    public virtual bool isShotStartHit { get { return true; } }
    public virtual bool hasAdditionalEffect {
        get {
            return false;
        }
    }
    public virtual float extendValue { get { return 0.0f; } }
    public virtual bool isRoundGimmick { get { return false; } }
    public virtual bool isRoundBeforeSet { get { return false; } }
    public virtual bool isAffectCom {
        get {
            return false;
        }
    }
    public virtual bool updateOnEnemyTurn { get { return false; } }
    public virtual bool isAffectOnStop { get { return false; } }
    public virtual bool isBoundBrake { get { return true; } }
    public virtual bool isFixPriority { get { return false; } }


    //無属性以外のExtendExObjに対応している
    public virtual void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
        RingExObjManager.GetExObj( _objId ).G_ObjLifeTime = _turn;
        RingExObjManager.GetExObj( _objId ).G_ObjLifeFlag = true;
        RingExObjManager.GetExObj( _objId ).SetAnimeCommonIN( _stpos, _edpos, 0.75f );
    }
    /// <summary>
    /// Shared exit animation of 0.75, passing SeId.None as the sound id.
    /// </summary>
    public virtual void SetAnimeOUT(int _objId) {
        RingExObjManager.GetExObj( _objId ).SetAnimeCommonOUT( 0.75f,SeId.None );
    }
    /// <summary>
    /// Removes the object through SetAntiCommonOut with no exit animation.
    /// </summary>
    public virtual void SetNoAnimeOUT(int _objId) {
        RingExObjManager.GetExObj( _objId ).SetAntiCommonOut();
    }
    /// <summary>
    /// Same lifetime setup as SetAnimeIN, but the object is placed straight at _edpos with no
    /// travel animation.
    /// </summary>
    public virtual void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn) {
        RingExObjManager.GetExObj( _objId ).G_ObjLifeTime = _turn;
        RingExObjManager.GetExObj( _objId ).G_ObjLifeFlag = true;
        RingExObjManager.GetExObj( _objId ).SetNoAnimeCommonIN( _edpos );
   }
    /// <summary>
    /// The base ignores _chrId and hands only the object's entry id to SeqBattle; the Makibishi
    /// override also passes the object and character id.
    /// </summary>
    public virtual void SetAnimeAnti(RingExObj _tmpObj, int _chrId) {
        SeqBattle.Instance._ExecAntiGimickCommon( _tmpObj.G_MyEntryID );
    }


    /// <summary>
    /// Must run as a coroutine; it waits one fixed update and then yields to ChangeToActive or
    /// ChangeToInActive, which wait one more, so the change lands two fixed updates after the
    /// start. Any other state value only waits.
    /// </summary>
    public IEnumerator ChangeDisplayState(RingPlayerExObj _obj, RingPlayerExObj.ExObjectDisplayState _showState) {
        yield return YieldInstructionCache.WaitForFixedUpdate; //なぜかココで一呼吸いれないと正常に動かない

        switch (_showState) {
            case RingPlayerExObj.ExObjectDisplayState.InActive:
                yield return ChangeToInActive(_obj);
                break;
            case RingPlayerExObj.ExObjectDisplayState.Active:
                yield return ChangeToActive(_obj);
                break;
        }
    }

    /// <summary>
    /// Display is switched on before the shadow; both calls happen only after the fixed-update
    /// wait.
    /// </summary>
    public virtual IEnumerator ChangeToActive(RingPlayerExObj _obj) {
        yield return YieldInstructionCache.WaitForFixedUpdate; //なぜかココで一呼吸いれないと正常に動かない

        _obj.SetDispON();
        _obj.ShadowOn();
    }

    public virtual IEnumerator ChangeToInActive(RingPlayerExObj _obj) {
        yield return YieldInstructionCache.WaitForFixedUpdate; //なぜかココで一呼吸いれないと正常に動かない

        _obj.SetDispOFF();
        _obj.ShadowOff();
    }

    /// <summary>
    /// No-op hooks in the base; no class in this file overrides them, so for these types extra
    /// damage does nothing.
    /// </summary>
    public virtual void SetExtendDamage(RingExObj _tmpObj, int _chrId) {}
    public virtual void SetPlayerExtendDamage( RingPlayerExObj _tmpObj, int _chrId ) {}
}

/// <summary>
/// エネミートラップデータの拡張データ読み込み時に空値の時用クラス
/// </summary>
public class EnemyTrapTypeParamNone  : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.None;
        }
    }
}

public static class ExtendTrapDataClasses {
    /// <summary>
    /// Stays null until the first GetParam call fills it; later calls reuse the same dictionary.
    /// </summary>
    private static Dictionary<EnemyTrapData.Type, EnemyTrapTypeParam> _ExtendEnemyTrapDataDict = null;
    private static Dictionary<EnemyTrapData.Type, EnemyTrapTypeParam> ExtendEnemyTrapDataDict {
        get {
            // Assigning through the indexer instead of Add means a duplicate type overwrites the
            // earlier entry rather than throwing.
            if (_ExtendEnemyTrapDataDict == null) {
                _ExtendEnemyTrapDataDict = new Dictionary<EnemyTrapData.Type, EnemyTrapTypeParam>();
                List<EnemyTrapTypeParam> dataList = ReflectionHelper.GetConcreteClassInstanceList<EnemyTrapTypeParam>(); 
                dataList.ForEach( extendEnemyTrapData => {
                    _ExtendEnemyTrapDataDict[extendEnemyTrapData.type] = extendEnemyTrapData;
                });
            }
            return _ExtendEnemyTrapDataDict; 
        }
    }

    /// <summary>
    /// Extension method, so a call reads as someType.GetParam(). An unknown type returns the None
    /// instance, whose type is EnemyTrapData.Type.None.
    /// </summary>
    public static EnemyTrapTypeParam GetParam(this EnemyTrapData.Type _type) {
        EnemyTrapTypeParam r = EnemyTrapTypeParam.None;
        if (ExtendEnemyTrapDataDict.ContainsKey(_type)) {
            r = ExtendEnemyTrapDataDict[_type];
        }
        return r;
    }
}

//竜巻
public class ExtendTrapDataTatumaki : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Tatumaki;
        }
    }
    /// <summary>
    /// Returns the same value the base already gives, so it changes nothing.
    /// </summary>
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    /// <summary>
    /// Tornado: radius 45, bounces, depth sorting on, hit area centred on the foot, drawn at 0.7
    /// scale.
    /// </summary>
    public override float hitRadius { get { return 45.0f; } }
    public override bool enableSortDepth { get { return true; } }
    public override bool isBound { get { return true; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 0; } }
    public override bool isHitAreaCenterFoot { get { return true; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.TORNADO; } }
    public override float dispScale { get { return 0.7f; } }
    public override bool isSortDisp { get { return true; } }
    public override bool isShotStartHit { get { return true; } }
}
//ワープ
public class ExtendTrapDataWarp : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Warp;
        }
    }
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    /// <summary>
    /// Warp: radius 33.75 with no bounce; the in/out animations are the base ones.
    /// </summary>
    public override float hitRadius { get { return 33.75f; } }
    public override bool isBound { get { return false; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 0; } }
    public override bool isHitAreaCenterFoot { get { return false; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.BLACKHOLE; } }
    public override float dispScale { get { return 1.0f; } }
    public override bool isSortDisp { get { return true; } }
    public override bool isShotStartHit { get { return true; } }
}

//カウンター
public class ExtendTrapDataCounter : EnemyTrapTypeParam {
    /// <summary>
    /// Counter only sets its type, so every other value is a base default (radius 1, no bounce,
    /// base animations).
    /// </summary>
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Counter;
        }
    }
}

//マキビシ
public class ExtendTrapDataMakibishi : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Makibishi;
        }
    }
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    /// <summary>
    /// Makibishi: radius 36 and durability 1.
    /// </summary>
    public override float hitRadius { get { return 36.0f; } }
    public override bool isBound { get { return false; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 1; } }
    public override bool isHitAreaCenterFoot { get { return false; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.MAKIBISHI; } }
    public override float dispScale { get { return 1.0f; } }
    public override bool isSortDisp { get { return true; } }
    public override bool isShotStartHit { get { return true; } }

    /// <summary>
    /// Uses the Makibishi-specific entry animation, which takes no duration argument, instead of
    /// the shared 0.75 one.
    /// </summary>
    public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
        RingExObjManager.GetExObj( _objId ).G_ObjLifeTime = _turn;
        RingExObjManager.GetExObj( _objId ).G_ObjLifeFlag = true;
        RingExObjManager.GetExObj( _objId ).SetAnimeMakibishiIn( _stpos, _edpos );
    }
    /// <summary>
    /// Exit takes 0.5 instead of the base 0.75.
    /// </summary>
    public override void SetAnimeOUT(int _objId) {
        RingExObjManager.GetExObj( _objId ).SetAnimeMakibishiOUT( 0.5f );
    }
    public override void SetAnimeAnti(RingExObj _tmpObj, int _chrId) {
        SeqBattle.Instance._ExeAntiMakibishi( _tmpObj, _chrId );
    }
    /// <summary>
    /// Fetches the object once into a local and, unlike the base, also turns its shadow on after
    /// placing it.
    /// </summary>
    public override void SetNoAnimeIN(int _objId, Vector2 _edpos, int _turn) {
        RingExObj tmpRozo = RingExObjManager.GetExObj( _objId );
        tmpRozo.G_ObjLifeTime = _turn;
        tmpRozo.G_ObjLifeFlag = true;
        tmpRozo.SetNoAnimeCommonIN( _edpos );
        tmpRozo.ShadowOn();
    }
}

//クモの巣
public class ExtendTrapDataKumoNoSu : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.KumoNoSu;
        }
    }
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    public override float hitRadius { get { return 25.0f; } }
    public override bool isBound { get { return false; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 0; } }
    public override bool isHitAreaCenterFoot { get { return false; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.SPIDERWEB; } }
    public override float dispScale { get { return 1.0f; } }
    public override bool isSortDisp { get { return false; } }
    public override bool isShotStartHit { get { return true; } }

    /// <summary>
    /// Spider-web entry takes 0.375.
    /// </summary>
    public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
        RingExObjManager.GetExObj( _objId ).G_ObjLifeTime = _turn;
        RingExObjManager.GetExObj( _objId ).G_ObjLifeFlag = true;
        RingExObjManager.GetExObj( _objId ).SetAnimeKumoNoSuIN( _stpos, _edpos, 0.375f );
    }
}


//ワックス
public class ExtendTrapDataWax : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Wax;
        }
    }
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    public override float hitRadius { get { return 25.0f; } }
    public override bool isBound { get { return false; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 0; } }
    public override bool isHitAreaCenterFoot { get { return false; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.WAX; } }
    public override float dispScale { get { return 1.0f; } }
    public override bool isSortDisp { get { return false; } }
    public override bool isShotStartHit { get { return true; } }

    /// <summary>
    /// Reuses the spider-web entry animation with the same 0.375 duration; only animeId (WAX) sets
    /// this type apart visually.
    /// </summary>
    public override void SetAnimeIN(int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
        RingExObjManager.GetExObj( _objId ).G_ObjLifeTime = _turn;
        RingExObjManager.GetExObj( _objId ).G_ObjLifeFlag = true;
        RingExObjManager.GetExObj( _objId ).SetAnimeKumoNoSuIN( _stpos, _edpos, 0.375f );
    }
}


//コンボ
public class ExtendTrapDataCombo : EnemyTrapTypeParam {
    /// <summary>
    /// Combo only sets its type and keeps all base defaults.
    /// </summary>
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Combo;
        }
    }
}

//サモン
public class ExtendTrapDataSummon : EnemyTrapTypeParam {
    /// <summary>
    /// Summon only sets its type and keeps all base defaults.
    /// </summary>
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.Summon;
        }
    }
}

//パーフェクトチェックオブジェクト
public class ExtendTrapDataPanishmentX : EnemyTrapTypeParam {
    public override EnemyTrapData.Type type {
        get {
            return EnemyTrapData.Type.PanishmentX;
        }
    }
    public override EnemyTrapData.Type baseTrapType {
        get {
            return type;
        }
    }

    /// <summary>
    /// Radius, bounce and depth sorting match Tatumaki, but the hit area is not centred on the foot
    /// and the scale stays 1.
    /// </summary>
    public override float hitRadius { get { return 45.0f; } }
    public override bool enableSortDepth { get { return true; } }
    public override bool isBound { get { return true; } }
    public override bool canBreak { get { return false; } }
    public override int durability { get { return 0; } }
    public override bool isHitAreaCenterFoot { get { return false; } }
    public override RingExObj.EXOBJANMID animeId { get { return RingExObj.EXOBJANMID.PANI_X; } }
    public override float dispScale { get { return 1.0f; } }
    public override bool isSortDisp { get { return true; } }
    public override bool isShotStartHit { get { return true; } }

    /// <summary>
    /// Uses its own exit animation of 0.5; entry stays the base one.
    /// </summary>
    public override void SetAnimeOUT(int _objId) {
        RingExObjManager.GetExObj( _objId ).SetAnimePaniXOUT( 0.5f );
    }
}
