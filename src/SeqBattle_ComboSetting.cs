/*
 * Defines one ComboSetting subclass per combo kind, each answering the battle code with fixed
 * values: its ComboData.Type tag, a hit length, whether a boss weak hit applies, the boss KO type,
 * whether an attack pose is used and a hit count. Most classes return a constant hit length of -1
 * for every rank; the rest look one up in a four-entry table, clamping the rank to 0..3 first.
 * Starting a combo is delegated: isComboStart forwards the player id and the class's own type to a
 * start method on the SeqBattle singleton and returns that method's bool, and many classes also
 * override isEnemyComboStart to forward an enemy id. Several classes share one SeqBattle start
 * method and are told apart only by the type they pass, so the type property must match the class.
 * Every field is readonly and set at construction, and a few classes override debug-named members
 * with fixed numbers.
 */
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Uses the 64..102 length table and starts through ComboVerticalTackleAttackStart, the only class
/// here that calls it.
/// </summary>
public class CoPuppetDoll : ComboSetting {
    /// <summary>
    /// One hit length per rank, indexed 0..3; GetComboHitLen clamps the rank, so the array needs
    /// exactly four entries, and a shorter one would throw for ranks that clamp to the missing
    /// index.
    /// </summary>
    readonly float[] _HitLenList = {
        64,
        77,
        90,
        102
    };
    /// <summary>
    /// Returned unchanged by GetComboHitNum; only CoPowerup and CoSpeedup set this to 0 instead of
    /// 1.
    /// </summary>
    readonly shielded_int _comboHitNum = 1;
    public CoPuppetDoll() {}
    /// <summary>
    /// This tag is what gets handed to SeqBattle, so it has to stay the matching ComboData.Type.
    /// </summary>
    public override ComboData.Type type { get { return ComboData.Type.PuppetDoll; } }
    public override float GetComboHitLen(int _rank) {
        // Out-of-range ranks are pinned to the ends rather than rejected: rank 5 clamps to 3 and
        // returns 102, rank -1 clamps to 0 and returns 64, rank 2 returns 90.
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    /// <summary>
    /// Paired with the BLOW KO type below; the two booleans and the KO type vary independently
    /// across the classes in this file.
    /// </summary>
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    /// <summary>
    /// True here and in the three bound-attack classes; every other class in this file returns
    /// false.
    /// </summary>
    public override bool isAttackPose { get { return true; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Returns whatever SeqBattle reports, so a false result from that method is passed
        // straight back to the caller of isComboStart.
        return SeqBattle.Instance.ComboVerticalTackleAttackStart(_myid, type);
    }
}
public class CoFlyingAttack : ComboSetting {
    /// <summary>
    /// A single value returned for every rank; no clamping or table lookup happens in this class.
    /// </summary>
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoFlyingAttack() {}
    public override ComboData.Type type { get { return ComboData.Type.FlyingAttack; } }
    /// <summary>
    /// The rank argument is ignored, so rank 0 and rank 3 both give -1.
    /// </summary>
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // ComboFlyingAttackStart also serves CoFlyingAttackB, CoAztecaRush and
        // CoPoisonNeedleFlyingElbow; the type argument is the only thing that tells them apart.
        return SeqBattle.Instance.ComboFlyingAttackStart(_myid, type);
    }
    
    /// <summary>
    /// Overrides the base aura choice with Trail; the four classes that start through
    /// ComboFlyingAttackStart all return this value.
    /// </summary>
    public override BackAuraEffectType GetBackAuraEffectType { get { return BackAuraEffectType.Trail; } }
}
/// <summary>
/// Same values as CoFlyingAttack in every member; only the type tag differs, so any difference in
/// play comes from how SeqBattle handles FlyingAttackB.
/// </summary>
public class CoFlyingAttackB : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoFlyingAttackB() {}
    public override ComboData.Type type { get { return ComboData.Type.FlyingAttackB; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Same start method as CoFlyingAttack, distinguished only by passing FlyingAttackB.
        return SeqBattle.Instance.ComboFlyingAttackStart(_myid, type);
    }
    
    public override BackAuraEffectType GetBackAuraEffectType { get { return BackAuraEffectType.Trail; } }
}
/// <summary>
/// Shares the flying-attack start path and Trail aura, but turns off the boss weak hit and uses the
/// DOWN KO type instead of BLOW.
/// </summary>
public class CoAztecaRush : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoAztecaRush() {}
    public override ComboData.Type type { get { return ComboData.Type.AztecaRush; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Routed through ComboFlyingAttackStart with the AztecaRush type.
        return SeqBattle.Instance.ComboFlyingAttackStart(_myid, type);
    }
    
    public override BackAuraEffectType GetBackAuraEffectType { get { return BackAuraEffectType.Trail; } }
}
/// <summary>
/// Matches CoAztecaRush in its values and adds an enemy-side start, the only flying-attack class
/// here that has one.
/// </summary>
public class CoPoisonNeedleFlyingElbow : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoPoisonNeedleFlyingElbow() {}
    public override ComboData.Type type { get { return ComboData.Type.PoisonNeedleFlyingElbow; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboFlyingAttackStart(_myid, type);
    }
    /// <summary>
    /// Unlike isComboStart, this returns nothing, so the caller gets no success flag back from the
    /// enemy start.
    /// </summary>
    public override void isEnemyComboStart(int _enemyId) {
        // Passes the type, as the DoubleHoming, SwingObject, LionMane and this flying path do;
        // other enemy starts in this file pass only the enemy id.
        SeqBattle.Instance.EnemyComboFlyingAttackStart(_enemyId, type);
    }
    
    public override BackAuraEffectType GetBackAuraEffectType { get { return BackAuraEffectType.Trail; } }
}
/// <summary>
/// Same length table and values as CoPuppetDoll, but starts through ComboBoundAttackStart, which it
/// shares with CoBoundAttackB and CoFiveBoundAttack.
/// </summary>
public class CoBoundAttack : ComboSetting {
    /// <summary>
    /// Same four entries as CoPuppetDoll; each class keeps its own array, so editing one does not
    /// change the others.
    /// </summary>
    readonly float[] _HitLenList = {
        64,
        77,
        90,
        102
    };
    readonly shielded_int _comboHitNum = 1;
    public CoBoundAttack() {}
    public override ComboData.Type type { get { return ComboData.Type.BoundAttack; } }
    /// <summary>
    /// Clamped lookup, so rank 1 gives 77 and any rank above 3 gives 102.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return true; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboBoundAttackStart(_myid, type);
    }
}
/// <summary>
/// Identical to CoBoundAttack apart from the type tag it reports and passes on.
/// </summary>
public class CoBoundAttackB : ComboSetting {
    readonly float[] _HitLenList = {
        64,
        77,
        90,
        102
    };
    readonly shielded_int _comboHitNum = 1;
    public CoBoundAttackB() {}
    public override ComboData.Type type { get { return ComboData.Type.BoundAttackB; } }
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return true; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Shares the bound-attack start method; the BoundAttackB type is what SeqBattle receives.
        return SeqBattle.Instance.ComboBoundAttackStart(_myid, type);
    }
}
/// <summary>
/// The one bound-attack class that uses the DOWN KO type instead of BLOW; everything else matches
/// CoBoundAttack.
/// </summary>
public class CoFiveBoundAttack : ComboSetting {
    readonly float[] _HitLenList = {
        64,
        77,
        90,
        102
    };
    readonly shielded_int _comboHitNum = 1;
    public CoFiveBoundAttack() {}
    public override ComboData.Type type { get { return ComboData.Type.FiveBoundAttack; } }
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return true; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Same shared start method, passing the FiveBoundAttack type.
        return SeqBattle.Instance.ComboBoundAttackStart(_myid, type);
    }
}
/// <summary>
/// Constant -1 length with a boss weak hit and DOWN KO; it also overrides debugAssetIdCount.
/// </summary>
public class CoSpreadAttack : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoSpreadAttack() {}
    public override ComboData.Type type { get { return ComboData.Type.SpreadAttack; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Player start passes the type, while the enemy start below passes only the id.
        return SeqBattle.Instance.ComboSpreadAttackStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // No type argument here, so this enemy path cannot be shared with another combo type the
        // way the typed starts are.
        SeqBattle.Instance.EnemyComboSpreadAttackStart(_enemyId);
    }
    /// <summary>
    /// Overrides the base count with a fixed 9; each override in this file returns its own
    /// constant.
    /// </summary>
    protected override int debugAssetIdCount {
        get {
            return 9;
        }
    }
}
/// <summary>
/// One of two classes whose hit count is 0 and the only pair whose start call also receives the hit
/// id.
/// </summary>
public class CoPowerup : ComboSetting {
    readonly shielded_float _HitLen = -1;
    /// <summary>
    /// Zero rather than the 1 used elsewhere, and GetComboHitNum reports it as is.
    /// </summary>
    readonly shielded_int _comboHitNum = 0;
    public CoPowerup() {}
    public override ComboData.Type type { get { return ComboData.Type.Powerup; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Forwards _hitid as well as the player id, so SeqBattle gets both ids for this combo.
        return SeqBattle.Instance.ComboPowerupStart(_myid, _hitid, type);
    }
}
/// <summary>
/// Same shape as CoPowerup, with its own start method and the Speedup type.
/// </summary>
public class CoSpeedup : ComboSetting {
    readonly shielded_float _HitLen = -1;
    /// <summary>
    /// Zero, matching CoPowerup.
    /// </summary>
    readonly shielded_int _comboHitNum = 0;
    public CoSpeedup() {}
    public override ComboData.Type type { get { return ComboData.Type.Speedup; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Like CoPowerup, this passes both ids and the type.
        return SeqBattle.Instance.ComboSpeedupStart(_myid, _hitid, type);
    }
}
/// <summary>
/// Constant -1 length, no boss weak hit, DOWN KO, with player and enemy start paths and a debug
/// asset count of 12.
/// </summary>
public class CoShoot : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoShoot() {}
    public override ComboData.Type type { get { return ComboData.Type.Shoot; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboShootStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // Enemy start passes only the id.
        SeqBattle.Instance.EnemyComboShootStart(_enemyId);
    }
    /// <summary>
    /// Returns 12 in place of the base value.
    /// </summary>
    protected override int debugAssetIdCount {
        get {
            return 12;
        }
    }
}
/// <summary>
/// Uses a larger table whose entries are each 1.2 times the 64, 77, 90, 102 table: 64×1.2=76.8,
/// 77×1.2=92.4, 90×1.2=108, 102×1.2=122.4.
/// </summary>
public class CoDiamondDust : ComboSetting {
    readonly float[] _HitLenList = {
        76.80f,
        92.40f,
        108,
        122.40f
    };
    readonly shielded_int _comboHitNum = 1;
    public CoDiamondDust() {}
    public override ComboData.Type type { get { return ComboData.Type.DiamondDust; } }
    /// <summary>
    /// Rank 0 returns 76.8, rank 3 or above returns 122.4.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Player-only start; this class does not override isEnemyComboStart.
        return SeqBattle.Instance.ComboDiamondDustStart(_myid, type);
    }
	/// <summary>
	/// Returns 4 in place of the base value.
	/// </summary>
	protected override int debugAssetIdCount {
		get {
			return 4;
		}
	}
}
/// <summary>
/// Uses the 170..215 table, 15 apart per rank, and shares its start methods with CoPiranianBress.
/// </summary>
public class CoSwingObjectAttack : ComboSetting {
    readonly float[] _HitLenList = {
        170,
        185,
        200,
        215
    };
    readonly shielded_int _comboHitNum = 1;
    public CoSwingObjectAttack() {}
    public override ComboData.Type type { get { return ComboData.Type.SwingObjectAttack; } }
    /// <summary>
    /// Rank 2 returns 200; any rank of 3 or more returns 215.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // ComboSwingObjectAttackStart is also called by CoPiranianBress; the passed type separates
        // them.
        return SeqBattle.Instance.ComboSwingObjectAttackStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // Enemy start passes the type, as its player start does.
        SeqBattle.Instance.EnemyComboSwingObjectAttackStart(_enemyId, type);
    }
}
/// <summary>
/// Same table and start methods as CoSwingObjectAttack, differing in the DOWN KO type and its own
/// type tag.
/// </summary>
public class CoPiranianBress : ComboSetting {
    readonly float[] _HitLenList = {
        170,
        185,
        200,
        215
    };
    readonly shielded_int _comboHitNum = 1;
    public CoPiranianBress() {}
    public override ComboData.Type type { get { return ComboData.Type.PiranianBress; } }
    /// <summary>
    /// Clamped lookup into the 170..215 table.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Reuses the swing-object start method with the PiranianBress type.
        return SeqBattle.Instance.ComboSwingObjectAttackStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboSwingObjectAttackStart(_enemyId, type);
    }
}
/// <summary>
/// Constant -1 length, no weak hit, DOWN KO; shares both start methods with CoQuadrupleHoming.
/// </summary>
public class CoDoubleHoming : ComboSetting { // 二重ロックオン
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoDoubleHoming() {}
    public override ComboData.Type type { get { return ComboData.Type.DoubleHoming; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // ComboDoubleHomingStart also serves CoQuadrupleHoming, so the type passed is the only
        // difference SeqBattle sees.
        return SeqBattle.Instance.ComboDoubleHomingStart(_myid, type);
    }
    
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboDoubleHomingStart(_enemyId, type);
    }
}
/// <summary>
/// Same values as CoDoubleHoming apart from the type tag.
/// </summary>
public class CoQuadrupleHoming : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoQuadrupleHoming() {}
    public override ComboData.Type type { get { return ComboData.Type.QuadrupleHoming; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Calls the DoubleHoming start methods, not separate quadruple ones, passing
        // QuadrupleHoming as the type.
        return SeqBattle.Instance.ComboDoubleHomingStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboDoubleHomingStart(_enemyId, type);
    }
}
/// <summary>
/// The only constant-length class here that pairs no boss weak hit with the BLOW KO type.
/// </summary>
public class CoLineShot : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoLineShot() {}
    public override ComboData.Type type { get { return ComboData.Type.LineShot; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.BLOW; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Typed player start paired with an untyped enemy start.
        return SeqBattle.Instance.ComboLineShotStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboLineShotStart(_enemyId);
    }
}
/// <summary>
/// Constant -1 length, no boss weak hit, DOWN KO, and its own start methods.
/// </summary>
public class CoTeslaPower : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoTeslaPower() {}
    public override ComboData.Type type { get { return ComboData.Type.TeslaPower; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboTeslaPowerStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // Enemy start passes only the id.
        SeqBattle.Instance.EnemyComboTeslaPowerStart(_enemyId);
    }
}
/// <summary>
/// Constant -1 length but with the boss weak hit enabled, unlike most other constant-length
/// classes.
/// </summary>
public class CoBigTusk : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoBigTusk() {}
    public override ComboData.Type type { get { return ComboData.Type.BigTusk; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Its own start method, passing the BigTusk type.
        return SeqBattle.Instance.ComboBigTuskStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboBigTuskStart(_enemyId);
    }
}
/// <summary>
/// Uses the 170..215 table with DOWN KO and boss weak hit, with its own typed player and enemy
/// starts.
/// </summary>
public class CoLionMane : ComboSetting {
    readonly float[] _HitLenList = {
        170,
        185,
        200,
        215
    };
    readonly shielded_int _comboHitNum = 1;
    public CoLionMane() {}
    public override ComboData.Type type { get { return ComboData.Type.LionMane; } }
    /// <summary>
    /// Clamped lookup: rank 0 gives 170, rank 1 gives 185.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboLionManeStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboLionManeStart(_enemyId, type);
    }
}
/// <summary>
/// Uses the same 1.2-scaled table as CoDiamondDust and adds an enemy start.
/// </summary>
public class CoMagnetPower : ComboSetting {
    readonly float[] _HitLenList = {
        76.80f,
        92.40f,
        108,
        122.40f
    };
    readonly shielded_int _comboHitNum = 1;
    public CoMagnetPower() {}
    public override ComboData.Type type { get { return ComboData.Type.MagnetPower; } }
    /// <summary>
    /// Rank 1 returns 92.4; negative ranks return 76.8.
    /// </summary>
    public override float GetComboHitLen(int _rank) {
        return _HitLenList[Mathf.Clamp(_rank, 0, 3)];
    }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        return SeqBattle.Instance.ComboMagnetPowerStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // Enemy start passes only the id.
        SeqBattle.Instance.EnemyComboMagnetPowerStart(_enemyId);
    }
}
/// <summary>
/// Constant -1 length with the boss weak hit enabled and DOWN KO.
/// </summary>
public class CoMagnetTurn : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoMagnetTurn() {}
    public override ComboData.Type type { get { return ComboData.Type.MagnetTurn; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Its own start method, passing the MagnetTurn type.
        return SeqBattle.Instance.ComboMagnetTurnStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboMagnetTurnStart(_enemyId);
    }
}
/// <summary>
/// The only class here that does not override GetComboHitLen, so its hit length is whatever
/// ComboSetting's own implementation returns.
/// </summary>
public class CoLaQuebrada : ComboSetting {
    readonly shielded_int _comboHitNum = 1;
    public CoLaQuebrada() {}
    public override ComboData.Type type { get { return ComboData.Type.LaQuebrada; } }
    public override bool isBossWeakHit { get { return true; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Player start passes the type; the enemy start below does not.
        return SeqBattle.Instance.ComboLaQuebradaStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboLaQuebradaStart(_enemyId);
    }
}
/// <summary>
/// Constant -1 length, no weak hit, DOWN KO, with its own player and enemy starts.
/// </summary>
public class CoRemoteControlCap : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoRemoteControlCap() {}
    public override ComboData.Type type { get { return ComboData.Type.RemoteControlCap; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Its own start method, passing the RemoteControlCap type.
        return SeqBattle.Instance.ComboRemoteControlCapStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboRemoteControlCapStart(_enemyId);
    }
}
/// <summary>
/// Constant -1 length with player and enemy starts, plus three debug overrides that describe an
/// added status.
/// </summary>
public class CoVampirism : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoVampirism() {}
    public override ComboData.Type type { get { return ComboData.Type.Vampirism; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Its own start method, passing the Vampirism type.
        return SeqBattle.Instance.ComboVampirismStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        SeqBattle.Instance.EnemyComboVampirismStart(_enemyId);
    }
    /// <summary>
    /// Overrides the base added-status type with LifeRecovery; the turn and value below go with it.
    /// </summary>
    public override AddStatusType debugAddStatusType {
        get {
            return AddStatusType.LifeRecovery;
        }
    }

    /// <summary>
    /// Overrides the base turn count with 0.
    /// </summary>
    public override int debugAddStatusTurn {
        get {
            return 0;
        }
    }

    /// <summary>
    /// Overrides the base value with 5000.
    /// </summary>
    public override int debugAddStatusValue {
        get {
            return 5000;
        }
    }
}
/// <summary>
/// Constant -1 length, no weak hit, DOWN KO, with its own typed player start and untyped enemy
/// start.
/// </summary>
public class CoDummyBubble : ComboSetting {
    readonly shielded_float _HitLen = -1;
    readonly shielded_int _comboHitNum = 1;
    public CoDummyBubble() {}
    public override ComboData.Type type { get { return ComboData.Type.DummyBubble; } }
    public override float GetComboHitLen(int _rank) { return _HitLen; }
    public override bool isBossWeakHit { get { return false; } }
    public override NIKU_ENUMS.BOSS_KO_TYPE GetBossKoType { get { return NIKU_ENUMS.BOSS_KO_TYPE.DOWN; } }

    public override bool isAttackPose { get { return false; } }
    public override int GetComboHitNum { get { return _comboHitNum; } }
    
    // 1ヒット目コンボ開始
    public override bool isComboStart(int _myid, int _hitid) {
        // Its own start method, passing the DummyBubble type.
        return SeqBattle.Instance.ComboDummyBubbleStart(_myid, type);
    }
    public override void isEnemyComboStart(int _enemyId) {
        // Enemy start passes only the id, and like every enemy start here returns nothing.
        SeqBattle.Instance.EnemyComboDummyBubbleStart(_enemyId);
    }
}
