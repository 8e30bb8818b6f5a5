/*
 * Describes the white jelly body, a variant of SoltemexBody, as a bound, breakable trap with depth
 * sorting enabled. Its animated entry, its exit and its no-animation entry all use the
 * SoltemexBody animations on the enemy-side manager.
 */
using UnityEngine;
using Niku.Models.Data;
public class ExtendTrapDataWhiteSoltemexBody : EnemyTrapTypeParam
{
	public override EnemyTrapData.Type type {
		get {
			return EnemyTrapData.Type.WhiteJellyBody;
		}
	}

	public override EnemyTrapData.Type baseTrapType {
		get {
			return EnemyTrapData.Type.SoltemexBody;
		}
	}

	public override float hitRadius {
		get {
			return 35.0f;
		}
	}

	public override bool enableSortDepth {
		get {
			return true;
		}
	}

	public override bool isBound {
		get {
			return true;
		}
	}

	public override bool canBreak {
		get {
			return true;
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
			return  RingExObj.EXOBJANMID.WHITEJELLYBODY;
		}
	}

	public override float dispScale {
		get {
			return 1.0f;
		}
	}

	public override bool isSortDisp {
		get {
			return true;
		}
	}

	public override bool isShotStartHit {
		get {
			return true;
		}
	}
	public override void SetAnimeIN (int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
		// The turn argument is stored as the hit count, not a life time. SetNoAnimeIN does the
		// same, so either entry path leaves the same count.
		RingExObjManager.GetExObj (_objId).G_HitCount = _turn;
		RingExObjManager.GetExObj (_objId).SetAnimeSoltemexBodyIN (_stpos, _edpos, 0.5f);
	}
	public override void SetAnimeOUT (int _objId) {
		RingExObjManager.GetExObj (_objId).SetAnimeSoltemexBodyOUT (0.5f);
	}
	public override void SetNoAnimeIN (int _objId, Vector2 _edpos, int _turn) {
		RingExObjManager.GetExObj (_objId).G_HitCount = _turn;
		RingExObjManager.GetExObj (_objId).SetNoAnimeSoltemexBodyIN (_edpos);
	}
}
