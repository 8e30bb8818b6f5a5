/*
 * Describes the heart makibishi trap as fixed parameter values that override EnemyTrapTypeParam,
 * with Makibishi reported as its base type. Its entry, exit, anti and activation hooks all act on
 * objects looked up in RingPlayerExObjManager, the player-side manager, while the other trap
 * variants use RingExObjManager.
 */
using UnityEngine;
using System.Collections;
using Niku.Models.Data;
public class ExtendTrapDataHeartMakibishi : EnemyTrapTypeParam
{
	public override EnemyTrapData.Type type {
		get {
			return EnemyTrapData.Type.HeartMakibishi;
		}
	}

	public override EnemyTrapData.Type baseTrapType {
		get {
			return EnemyTrapData.Type.Makibishi;
		}
	}

	public override float hitRadius {
		get {
			return 36.0f;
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
			return 1;
		}
	}

	public override bool isHitAreaCenterFoot {
		get {
			return false;
		}
	}

	public override RingExObj.EXOBJANMID animeId {
		get {
			return  RingExObj.EXOBJANMID.HEARTMAKIBISHI;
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

	/// <summary>
	/// The object is looked up three times by id. Its life time is set to the turn count and its
	/// life flag is raised before the entry animation from _stpos to _edpos starts.
	/// </summary>
	public override void SetAnimeIN (int _objId, Vector2 _stpos, Vector2 _edpos, int _turn) {
		RingPlayerExObjManager.GetExObj (_objId).G_ObjLifeTime = _turn;
		RingPlayerExObjManager.GetExObj (_objId).G_ObjLifeFlag = true;
		RingPlayerExObjManager.GetExObj (_objId).SetAnimeHeartMakibishiIn (_stpos, _edpos);
	}

	public override void SetAnimeOUT(int _objId) {
		// The animated exit passes 0.5 to the heart makibishi exit animation. SetNoAnimeOUT uses
		// the common anti exit instead.
		RingPlayerExObjManager.GetExObj (_objId).SetAnimeHeartMakibishiOUT (0.5f);
	}

	public override void SetNoAnimeOUT(int _objId) {
		RingPlayerExObjManager.GetExObj (_objId).SetAntiCommonOut ();
	}
	public override void SetAnimeAnti(RingExObj _tmpObj, int _chrId) {
		SeqBattle.Instance._ExeAntiMakibishi (_tmpObj, _chrId);
	}
	/// <summary>
	/// Each transition coroutine waits one fixed-update step before switching the object's state,
	/// so the change happens on the next physics step rather than inside the caller's step.
	/// </summary>
	public override IEnumerator ChangeToActive (RingPlayerExObj _obj) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_obj.HeartMakibishiToActive ();
	}
	public override IEnumerator ChangeToInActive (RingPlayerExObj _obj) {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_obj.HeartMakibishiToInActive ();
	}
}
