/*
 * Shows a turn banner at each turn change and then tells the battle sequence which side starts.
 * StartTurn records the side and arms a step machine, and FixedUpdate advances that machine. In
 * INIT it shows the side's banner and, for non-player sides, starts a wait-turn counter on
 * TurnNextCnt. In EXEC_WAIT it hides the banner once the animation ends. In FINISH it waits for
 * the counter's callback, then sends StartPlayerTurn or StartEnemyTurn. The banners are cloned
 * from four prefabs, and initialization is retried each step until all four exist.
 */
using UnityEngine;
/// <summary>
/// Turn
/// バトル画面のターン切り替わり時挙動クラス
/// </summary>
public class Turn : MonoBehaviour {

	#region const Param Structure
	private enum TURN_MOVE_POS_STEP	{	// 変位移動作中の演出フロー
		NONE = 0,
		INIT,
		EXEC_WAIT,
		FINISH,
		CNT,
	}

	/// <summary>
	//  出現演出の判定用のコマンド番号
	/// </summary>
	public enum TURN_SIDE_CHECK	{
		/// <summary>
		/// PLAYER through ENEMY_FIRST double as indexes 0 to 3 into TurnObjects and
		/// TurnAnimObjects, and CNT sizes TurnAnimObjects. NONE is the reset value set in Start.
		/// </summary>
		NONE = -1,
		PLAYER = 0,
		ENEMY,
		COOP_PLAYER,
		ENEMY_FIRST,
		CNT,
	}
	#endregion

	#region object plamater
	/// <summary>
	// back of obj
	/// </summary>
	[SerializeField] GameObject[] TurnObjects;
	GameObject[] TurnAnimObjects = new GameObject[(int)TURN_SIDE_CHECK.CNT];

	// Animation
	TurnTextAnimation		PlayerTurnAnim;
	TurnTextAnimation		CoopPlayerTurnAnim;
	EnemyTurnTextAnimation	EnemyTurnAnim;
	EnemyFirstTurnTextAnimation	EnemyFirstTurnAnim;
	#endregion

	#region  System Plamater
	private bool			G_Initialized = false;
	public	bool			TurnInitialize {
		get {	return G_Initialized; 	}
	}
	/// <summary>
	/// The next turn disp flag.
	/// </summary>
	bool					NextTurnDispF = false;
	/// <summary>
	/// Set to SeqBattle's GameObject by Initialize. Send falls back to this object's own GameObject
	/// while it is still null.
	/// </summary>
	GameObject				EventReceiver		= null;
	TURN_MOVE_POS_STEP		TurnStep			= TURN_MOVE_POS_STEP.NONE;
	TURN_SIDE_CHECK 		SideCheck			= TURN_SIDE_CHECK.NONE;
	Transform				_Transform			= null;
	#endregion

	#region singleton
	private static Turn _instance = null;
	public static Turn Instance {
		get {
			return _instance;
		}
	}
	#endregion

	#region Initialize & Start
	/// <summary>
	/// Succeeds only if all four prefab slots are filled. The checks run in this order and stop at
	/// the first null slot.
	/// </summary>
	private bool Initialize() {
		if (!PlayerInit()) 			return false;
		if (!EnemyInit()) 				return false;

		if (!CoopPlayerInit()) 		return false;
		if (!EnemyFirstInit()) 		return false;

		EventReceiver = SeqBattle.Instance.gameObject;
		return true;
	}
	// initialize Player turn clip.
	bool PlayerInit() {
		if(TurnObjects[0] != null){
			// Each Init method clones its prefab under this transform at zero local position and
			// unit scale. It caches the animation component and hides the clone until StartTurn
			// selects that side.
			TurnAnimObjects[0] = (GameObject)GameObject.Instantiate(TurnObjects[0]);
			TurnAnimObjects[0].name = "MyTurnText";
			TurnAnimObjects[0].transform.parent = _Transform;
			TurnAnimObjects[0].transform.localPosition = Vector3.zero;
			TurnAnimObjects[0].transform.localScale = Vector3.one;
			PlayerTurnAnim = TurnAnimObjects[0].GetComponent<TurnTextAnimation>();
			TurnAnimObjects[0].SetActive(false);
			return true;
		}
		return false;
	}

	// Initialize CoopPlayer Move Animation
	bool CoopPlayerInit() {
		if(TurnObjects[2] != null){
			TurnAnimObjects[2] = (GameObject)GameObject.Instantiate(TurnObjects[2]);
			TurnAnimObjects[2].name = "MyTeamTurnText";
			TurnAnimObjects[2].transform.parent = _Transform;
			TurnAnimObjects[2].transform.localPosition = Vector3.zero;
			TurnAnimObjects[2].transform.localScale = Vector3.one;
			CoopPlayerTurnAnim = TurnAnimObjects[2].GetComponent<TurnTextAnimation>();
			TurnAnimObjects[2].SetActive(false);
			return true;
		}
		return false;
	}

	// Initialize Enemy Turn clip
	bool EnemyInit() {
		if(TurnObjects[1] != null){
			TurnAnimObjects[1] = (GameObject)GameObject.Instantiate(TurnObjects[1]);
			TurnAnimObjects[1].name = "EnemyTurnText";
			TurnAnimObjects[1].transform.parent = _Transform;
			TurnAnimObjects[1].transform.localPosition = Vector3.zero;
			TurnAnimObjects[1].transform.localScale = Vector3.one;
			EnemyTurnAnim = TurnAnimObjects[1].GetComponent<EnemyTurnTextAnimation>();
			TurnAnimObjects[1].SetActive(false);
			return true;
		}
		return false;
	}
	// Initialize initial Enemy Turn clip
	bool EnemyFirstInit() {
		if(TurnObjects[3] != null){
			TurnAnimObjects[3] = (GameObject)GameObject.Instantiate(TurnObjects[3]);
			TurnAnimObjects[3].name = "EnemyFirstTurnText";
			TurnAnimObjects[3].transform.parent = _Transform;
			TurnAnimObjects[3].transform.localPosition = Vector3.zero;
			TurnAnimObjects[3].transform.localScale = Vector3.one;
			EnemyFirstTurnAnim = TurnAnimObjects[3].GetComponent<EnemyFirstTurnTextAnimation>();
			TurnAnimObjects[3].SetActive(false);
			return true;
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Awake publishes the singleton and caches the transform before Start runs, so the Init
	/// methods can parent the clones to _Transform.
	/// </summary>
	void Awake() {
		_instance = this;
		_Transform = transform;
	}

	void Start () {
		TurnStep = TURN_MOVE_POS_STEP.NONE;
		SideCheck = TURN_SIDE_CHECK.NONE;
		G_Initialized = Initialize ();
	}
	void FixedUpdate() {
		// 初期化チェック(未完了時、現在のフレームは実行しない)
		if (!G_Initialized) {
			// Until Initialize succeeds, the step machine does not advance and any requested step
			// stays pending.
			if (!(G_Initialized = Initialize ())) {
				return;
			}
		}
		switch (TurnStep) {
		// ----------------------------------------------------
		// 準備
		// ----------------------------------------------------
		case TURN_MOVE_POS_STEP.INIT:
			switch (SideCheck) {
			case TURN_SIDE_CHECK.PLAYER:
				TurnAnimObjects[0].SetActive(true);
				PlayerTurnAnim.AnimStart();
				break;
			case TURN_SIDE_CHECK.ENEMY:
				TurnAnimObjects[1].SetActive(true);
				EnemyTurnAnim.AnimStart();
				break;
			case TURN_SIDE_CHECK.COOP_PLAYER:
				TurnAnimObjects[2].SetActive(true);
				CoopPlayerTurnAnim.AnimStart();
				break;
			case TURN_SIDE_CHECK.ENEMY_FIRST:
				TurnAnimObjects[3].SetActive(true);
				EnemyFirstTurnAnim.AnimStart();
				break;
			}
			// Only non-player sides start the wait-turn counter, so the PLAYER path starts no
			// counter here.
			if (SideCheck != TURN_SIDE_CHECK.PLAYER) {
				CheckNextTurnStart ();
			}
			TurnStep = TURN_MOVE_POS_STEP.EXEC_WAIT;
			break;
		// ----------------------------------------------------
		// 実行完了待ち
		// ----------------------------------------------------
		case TURN_MOVE_POS_STEP.EXEC_WAIT:
			switch (SideCheck) {
			case TURN_SIDE_CHECK.PLAYER:
				// Each side waits until its animation clears _AnimationFlg, then hides its banner
				// and moves to FINISH.
				if (!PlayerTurnAnim._AnimationFlg) {
					TurnAnimObjects[0].SetActive(false);
					TurnStep = TURN_MOVE_POS_STEP.FINISH;
				}
				break;					
			case TURN_SIDE_CHECK.ENEMY:
				if (!EnemyTurnAnim._AnimationFlg) {
					TurnAnimObjects[1].SetActive(false);
					TurnStep = TURN_MOVE_POS_STEP.FINISH;
				}
				break;
			case TURN_SIDE_CHECK.COOP_PLAYER:
				if (!CoopPlayerTurnAnim._AnimationFlg) {
					TurnAnimObjects[2].SetActive(false);
					TurnStep = TURN_MOVE_POS_STEP.FINISH;
				}
				break;
			case TURN_SIDE_CHECK.ENEMY_FIRST:
				if (!EnemyFirstTurnAnim._AnimationFlg) {
					TurnAnimObjects[3].SetActive(false);
					TurnStep = TURN_MOVE_POS_STEP.FINISH;
				}
				break;
			}
			break;

		// ----------------------------------------------------
		// 完了
		// ----------------------------------------------------
		case TURN_MOVE_POS_STEP.FINISH:
			// FINISH is repeated each step while a counter animation is running.
			// FinishedNextTurnDisp clears the flag, and the following step sends the message.
			if (NextTurnDispF) break;
			TurnStep = TURN_MOVE_POS_STEP.NONE;

			// Player and coop-player banners both lead to StartPlayerTurn. Enemy and first-enemy
			// banners both lead to StartEnemyTurn.
			switch (SideCheck) {
			case TURN_SIDE_CHECK.PLAYER:
			case TURN_SIDE_CHECK.COOP_PLAYER:
				FinishedPlayerTurnAnim ();
				break;
			case TURN_SIDE_CHECK.ENEMY:
			case TURN_SIDE_CHECK.ENEMY_FIRST:
				FinishedEnemyTurnAnim ();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// TurnNextCnt wait check
	/// </summary>
	void CheckNextTurnStart() {
		int waitturn = 0;
		// Outside PvP and coop the wait count stays 0. In either mode, a count above 3 is logged
		// as an error and reset to 0, so 5 becomes 0 and no counter is shown.
		if(SeqBattle.isPvpMode == true){// PvP
			// PvPの場合
			waitturn =  SeqBattle.Instance.GetNextMyTurnPvP ();
			if (waitturn > 3) {
				Debug.LogError ("予期せぬ待ちターン指定 CNT:" + waitturn);
				waitturn = 0;
			}
		} else if (SeqBattle.GetBattleMode() == SeqBattle.SessionMode.COOP) {
			// CoopBattleの場合
			waitturn =  SeqBattle.Instance.GetNextMyTurnPC ();
			if (waitturn > 3) {
				Debug.LogError ("予期せぬ待ちターン指定 CNT:" + waitturn);
				waitturn = 0;
			}
		}

		// StartWaitTurn returns true only for a count above 0. So a count of 2 raises
		// NextTurnDispF until FinishedNextTurnDisp runs, while 0 leaves it false and FINISH does
		// not wait.
		NextTurnDispF = TurnNextCnt.Instance.StartWaitTurn (waitturn, FinishedNextTurnDisp);
	}

	/// <summary>
	/// ターン開始
	/// </summary>
	/// <param name="_side">Side.</param>
	public void StartTurn (TURN_SIDE_CHECK _side) {
		SideCheck = _side;
		// Before initialization no banner can be shown, so the step jumps to FINISH. The start
		// message is sent in the first FixedUpdate whose retry of Initialize succeeds.
		if (!G_Initialized) {
			TurnStep = TURN_MOVE_POS_STEP.FINISH;
		} else {
			TurnStep = TURN_MOVE_POS_STEP.INIT;
		}
	}

	/// <summary>
	/// Finisheds the player turn anim.
	/// </summary>
	void FinishedPlayerTurnAnim() {
		// プレイヤーターン開始
		Send("StartPlayerTurn");
	}
	/// <summary>
	/// Finisheds the enemy turn anim.
	/// </summary>
	void FinishedEnemyTurnAnim() {
		// エネミーターン開始
		Send("StartEnemyTurn");
	}

	/// <summary>
	/// Finisheds the next turn disp.
	/// </summary>
	void FinishedNextTurnDisp() {
		NextTurnDispF = false;
	}
	#region Util
	/// <summary>
	/// Send the specified functionName.
	/// </summary>
	/// <param name="functionName">Function name.</param>
	void Send(string functionName) {
		// Nothing is sent while this component is disabled. DontRequireReceiver keeps SendMessage
		// from raising an error if the receiver has no method of that name, and this GameObject is
		// passed as the argument.
		if (!enabled) return;
		if (string.IsNullOrEmpty(functionName)) return;
		if (EventReceiver == null) EventReceiver = gameObject;
		EventReceiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
	#endregion 
}
