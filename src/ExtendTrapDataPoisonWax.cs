/*
 * Describes the poison wax trap, a variant of Wax, as fixed parameter overrides. It has an
 * additional effect with an extend value of 35. Its entry reuses the KumoNoSu entry animation on
 * the enemy-side manager. SetExtendDamage works out a poison strength and applies poison to the
 * character that was hit.
 */
using UnityEngine;
using Niku.Models.Data;
public class ExtendTrapDataPoisonWax : EnemyTrapTypeParam
{
	public override EnemyTrapData.Type type {
		get {
			return EnemyTrapData.Type.PoisonWax;
		}
	}

	public override EnemyTrapData.Type baseTrapType {
		get {
			return EnemyTrapData.Type.Wax;
		}
	}

	public override float hitRadius {
		get {
			return 25.0f;
		}
	}
	
	public override bool isBound {
		get {
			return false;
		}
	}

	public override bool canBreak {
		get {
			return false;
		}
	}

	public override int durability {
		get {
			return 0;
		}
	}

	public override bool isHitAreaCenterFoot {
		get {
			return false;
		}
	}

	public override RingExObj.EXOBJANMID animeId {
		get {
			return  RingExObj.EXOBJANMID.POISONWAX;
		}
	}

	public override float dispScale {
		get {
			return 1.0f;
		}
	}

	public override bool isSortDisp {
		get {
			return false;
		}
	}

	public override bool isShotStartHit {
		get {
			return true;
		}
	}

	public override bool hasAdditionalEffect {
		get {
			return true;
		}
	}

	public override float extendValue {
		get {
			return 35f;
		}
	}

	public override void SetAnimeIN (int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
		RingExObjManager.GetExObj (_objId).G_ObjLifeTime = _turn;
		RingExObjManager.GetExObj (_objId).G_ObjLifeFlag = true;
		// The KumoNoSu entry animation is given 0.375 as its third argument, after the life time
		// and life flag are set.
		RingExObjManager.GetExObj (_objId).SetAnimeKumoNoSuIN (_stpos, _edpos, 0.375f);
	}
	public override void SetExtendDamage(RingExObj _tmpObj, int _chrId) {
		int power;
		// Power comes from the first source that applies. A positive pop-no-enemy gimmick turn
		// count uses the object's own stored value. Otherwise a PvP battle reads the gimmick value
		// for the linked slot, truncated to int. Otherwise the stage's special-ability value is
		// used, for the slot, the object type and that slot's break state.
		if (_tmpObj.G_PopNoEnemyGimmickTurn > 0) {
			power = _tmpObj.GetPopNoEnemyGimmickValue;
		} else {
			if (SeqBattle.GetBattleMode () == SeqBattle.SessionMode.PVP) {// PvP
				power = (int)RingGimicPvP.Instance.GetGimicValue (_tmpObj.G_LinkSlotID);
			} else { 											// Normal	
				power = StageDataManager.Instance.GetSpecialAbilityValue (_tmpObj.G_LinkSlotID, _tmpObj.G_ObjType, SeqBattle.GetChrStatus (_tmpObj.G_LinkSlotID).isBreakOn);
			}
		}
		// Poison is set on the hit character's ball with 4 and the chosen power.
		SeqBattle.GetChrBall (_chrId).SetBatStatusEffect (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 4, power, false, _chrId, -1);
	}
}
