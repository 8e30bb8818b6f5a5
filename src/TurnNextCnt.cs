/*
 * Plays the "turns left" count animation and calls back when it ends. One child is cloned for each
 * prefab in TurnNextCntObjects, and its TurnNumberLeftAnimation component is cached.
 * Initialization is retried every fixed step until all clones and components exist. StartWaitTurn
 * picks the clone for a count, runs its animation in a coroutine and then invokes the callback
 * passed in, which Turn uses to release its FINISH step.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// TurnNextCnt
/// 残りターンカウント演出動作クラス
/// </summary>
public class TurnNextCnt : MonoBehaviour {
	// object
	[SerializeField] GameObject[] TurnNextCntObjects;

	// System Param
	private bool			G_Initialized		= false;
	private Transform		myTransform			= null;
	GameObject[]			TurnNumObjects		= null;
	TurnNumberLeftAnimation[] TurnNumAnimation	= null;

	// Callback typedef
	public delegate void finishTurnNextAnime();
	/// <summary>
	/// Holds one callback at a time. StartWaitTurn assigns it with =, so a new call replaces any
	/// earlier subscriber.
	/// </summary>
	public event finishTurnNextAnime OnFinishTurnNextAnimeDelegate = null;

	#region singleton
	private static TurnNextCnt _instance = null;
	public static TurnNextCnt Instance {
		get {
			return _instance;
		}
	}
	#endregion

	#region init
	/// <summary>
	/// Gets the turn initialize.
	/// </summary>
	/// <value><c>true</c> if turn initialize; otherwise, <c>false</c>.</value>
	public bool TurnInitialize {
		get {	return G_Initialized; 	}
	}

	void Awake() {
		_instance = this;
		myTransform = transform;
	}
	
	void Start () {
		G_Initialized = Initialize ();
	}
	
	bool Initialize() {
		if(!WaitTurnCntInit()) return false;
		return true;
	}
	bool WaitTurnCntInit() {
		var objectCount = TurnNextCntObjects.Length;
		// The arrays are sized to the prefab list on first use and kept across retries. Only null
		// slots are filled, so a retry after a failure resumes at the slot that failed.
		if(TurnNumObjects == null || TurnNumAnimation == null) {
			TurnNumObjects = new GameObject[objectCount];
			TurnNumAnimation = new TurnNumberLeftAnimation[objectCount];
		}
		for (var ix = 0; ix < objectCount; ix ++) {
			if (TurnNumObjects[ix] == null) {
				TurnNumObjects[ix] = (GameObject)GameObject.Instantiate(TurnNextCntObjects[ix]);
				if(TurnNumObjects[ix] == null)	return false;
				// Clones are numbered from 1, so index 0 becomes 1TurnLeft.
				TurnNumObjects[ix].name = (1 + ix) + "TurnLeft";
				TurnNumObjects[ix].transform.parent = myTransform;
				TurnNumObjects[ix].transform.localPosition = Vector3.zero;
				TurnNumObjects[ix].transform.localScale = Vector3.one;
			}
			if(TurnNumAnimation[ix] == null) {
				TurnNumAnimation[ix] = TurnNumObjects[ix].GetComponent<TurnNumberLeftAnimation>();
				if(TurnNumAnimation[ix] == null)  return false;
			}

		}
		return true;
	}
	#endregion

	void FixedUpdate() {
		if (!G_Initialized) {
			if (!(G_Initialized = Initialize ())) {
				return;
			}
		}
	}

	/// <summary>
	/// 指定ターン数分のカウントアニメーション対応クラス呼び出し
	/// </summary>
	/// <returns><c>true</c>, if wait turn was started, <c>false</c> otherwise.</returns>
	/// <param name="_turncnt">Turncnt.</param>
	/// <param name="_endproc">Endproc.</param>
	public bool StartWaitTurn(int _turncnt, finishTurnNextAnime _endproc) {
		// A count of 0 or less returns false without starting anything. A count n plays the
		// animation at index n - 1, so 3 plays the 3TurnLeft clone.
		if (_turncnt > 0) {
			OnFinishTurnNextAnimeDelegate = _endproc;
			StartCoroutine(WaitTurnDispCorutine(_turncnt - 1)); 
			return true;
		}
		return false;
	}

	/// <summary>
	/// ターンアニメーションコルーチン
	/// </summary>
	/// <returns>The turn disp corutine.</returns>
	/// <param name="_turnanimeIX">Turnanime I.</param>
	IEnumerator WaitTurnDispCorutine (int _turnanimeIX) {
		// Waits one fixed step, runs the chosen animation's coroutine to its end, then invokes the
		// stored callback.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(TurnNumAnimation[_turnanimeIX].AnimateForwardCoroutine());
		OnFinishTurnNextAnimeDelegate();
	}


}
