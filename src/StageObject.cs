/*
 * Drives the battle stage HUD. It finds the round label, item counters, menu button and turn
 * counter under its own transform, then redraws them as the battle sequence and stage data change.
 * FixedUpdate keeps calling Initialize until every lookup succeeds, and the drawing methods use
 * the references it fills in. Four item counts live in static fields shared with the static
 * properties. They are drawn as per-digit sprites through CountNumSet, and SaveState and LoadState
 * write and read them in a fixed order. In PvP mode the round label and item counters are not set
 * up, and their update methods return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageObject : MonoBehaviour
{
	/// <summary>
	/// Returns the transform that holds the turn-counter digits; the scale animation in
	/// SetSpeedAttackCntAnimation reads it and writes it back through this pair.
	/// </summary>
	public Transform GetSpeedCountTrans(){ return SpeedCountTrans;}
	public void SetSpeedCountTrans( Transform _speedTrans){ SpeedCountTrans = _speedTrans;}

	#region Flag
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened StageObject.
	/// </summary>
	private static StageObject _instance = null;
	public static StageObject Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Becomes true only once Initialize has found every required child; until then FixedUpdate
	/// retries.
	/// </summary>
	private bool G_Initialized = false;
	public bool StageInitialize
	{
		get{ return G_Initialized;}
	}
	#endregion


	#region Initialize
	/// <summary>
	/// Finds each HUD child by a path built from SeqBattle's prefab paths and returns false at the
	/// first missing piece, so FixedUpdate retries on the next step. Fields already found stay set
	/// and are skipped on a retry. It returns false straight away until SeqBattle reports its
	/// prefabs loaded.
	/// </summary>
	private bool Initialize()
	{
		if(!SeqBattle.Instance.SeqBattlePrefabsLoaded)
		{
			return false;
		}
		// The round label, item icons, pickup effects and item digits are looked up only outside
		// PvP.
		if(SeqBattle.isNotPvpMode)
		{
			if(RoundNumTrans == null)
			{
				RoundNumTrans = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ROUND)).GetComponent<Transform>();
				if(RoundNumTrans == null)
				{
					return false;
				}
			}

			if(RoundNum == null)
			{
				RoundNum = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ROUND) + "/base").GetComponent<UISprite>();
				if(RoundNum == null)
				{
					return false;
				}
			}

			if(CapsuleBattleTrs == null)
			{
				CapsuleBattleTrs = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item2/icon").GetComponent<Transform>();
				if(CapsuleBattleTrs == null)
				{
					return false;
				}
			}

			if(CapsuleNonBattleTrs == null)
			{
				CapsuleNonBattleTrs = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item1/icon").GetComponent<Transform>();
				if(CapsuleNonBattleTrs == null)
				{
					return false;
				}
			}

			if(AwakeTrs == null)
			{
				AwakeTrs = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item3/icon").GetComponent<Transform>();
				if(AwakeTrs == null)
				{
					return false;
				}
			}

			if(MoneyTrs == null)
			{
				MoneyTrs = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Money/icon").GetComponent<Transform>();
				if(MoneyTrs == null)
				{
					return false;
				}
			}

			if(CapsuleBattleEffectObj == null)
			{
				CapsuleBattleEffectObj = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item2/ItemGetSmokeEffect").gameObject;
				if(CapsuleBattleEffectObj == null)
				{
					return false;
				}
				else
				{
					// Pickup smoke starts hidden; ItemCntAnim switches it on briefly.
					CapsuleBattleEffectObj.SetActive(false);
				}
			}

			if(CapsuleEffectObj == null)
			{
				CapsuleEffectObj = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item1/ItemGetSmokeEffect").gameObject;
				if(CapsuleEffectObj == null)
				{
					return false;
				}
				else
				{
					CapsuleEffectObj.SetActive(false);
				}
			}

			if(AwakeEffectObj == null)
			{
				AwakeEffectObj = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item3/ItemGetSmokeEffect").gameObject;
				if(AwakeEffectObj == null)
				{
					return false;
				}
				else
				{
					AwakeEffectObj.SetActive(false);
				}
			}

			if(MoneyEffectObj == null)
			{
				MoneyEffectObj = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Money/ItemGetSmokeEffect").gameObject;
				if(MoneyEffectObj == null)
				{
					return false;
				}
				else
				{
					MoneyEffectObj.SetActive(false);
				}
			}
		}

		if(BaseButtonSprite == null)
		{
			BaseButtonSprite = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MENU) + "/Base").GetComponent<UISprite>();
			if(BaseButtonSprite == null)
			{
				return false;
			}
		}

		if(MenuButtonObj == null)
		{
			MenuButtonObj = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MENU)).gameObject;
			if(MenuButtonObj == null)
			{
				return false;
			}
		}
		
		if(MenuBaseButton == null)
		{
			MenuBaseButton = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MENU)).GetComponent<BaseButton>();
			if(MenuBaseButton == null)
			{
				return false;
			}
			// Points the button at SeqBattle's game object and gives it the names of the click,
			// press and release handlers to call there.
			MenuBaseButton.TargetGameObj = SeqBattle.Instance.gameObject;
			MenuBaseButton.onClickFunctionName = "OnClickMenuButton";
			MenuBaseButton.onPressFunctionName = "OnPressButtonNo";
			MenuBaseButton.onReleaseFunctionName = "OnReleaseButtonNo";
		}
		
		if(SpeedCountTrans == null)
		{
			SpeedCountTrans = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.SPEED) + "/Num").GetComponent<Transform>();
			if(SpeedCountTrans == null)
			{
				return false;
			}
		}
		
		if(SpeedBaseSpr == null)
		{
			SpeedBaseSpr = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.SPEED)+ "/icon").GetComponent<UISprite>();
			if(SpeedBaseSpr == null)
			{
				return false;
			}
			// The counter frame sprite depends on the mode: a turn frame in PvP, a speed frame
			// otherwise.
			if(SeqBattle.isPvpMode)
			{
				SpeedBaseSpr.spriteName = "img_turnCounterFrame";
			}
			else
			{
				SpeedBaseSpr.spriteName = "img_speedCounterFrame";
			}
			
			SpeedBaseSpr.MakePixelPerfect();
		}
		
		for(int i = 0; i < SPEED_CNT_NUM; ++i)
		{
			if(SpeedCountSpr[i] == null)
			{
				SpeedCountSpr[i] = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.SPEED) + "/Num/num" + i).GetComponent<UISprite>();
				if(SpeedCountSpr[i] == null)
				{
					return false;
				}
				// Every digit starts on the zero sprite until SetSpeedAttackCnt redraws it.
				SpeedCountSpr[i].spriteName = "num_ternCount_0";
				SpeedCountSpr[i].MakePixelPerfect();
				
				// Resting positions are saved once, when the digits are first found, so
				// SetSpeedAttackCntCentering can put them back after centering.
				SpeedCountSprInitialPos[i] = SpeedCountSpr[i].transform.localPosition;
			}
		}

		// This lookup has no null guard in front of it, so it runs again on every attempt until
		// Initialize succeeds.
		SpeedCountShutterSprite = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.SPEED) + "/shutter").GetComponent<UISprite>();
		if(SpeedCountShutterSprite == null)
		{
			return false;
		}

		if(SeqBattle.isNotPvpMode)
		{
			for(int i = 0; i < CAPSULEBATTLE_MAX_PLACE; ++i)
			{
				if(CapsuleBattleNumSpr[i] == null)
				{
					CapsuleBattleNumSpr[i] = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item2/num" + i).GetComponent<UISprite>();
					
					if(CapsuleBattleNumSpr[i] == null)
					{
						return false;
					}
					// Each digit shows the default sprite until the first Set call redraws it.
					CapsuleBattleNumSpr[i].spriteName = CAPSULEBATTLE_DEFAULT;
					CapsuleBattleNumSpr[i].MakePixelPerfect();
				}
			}
			
			for(int i = 0; i < CAPSULENONBATTLE_MAX_PLACE; ++i)
			{
				if(CapsuleNonBattleNumSpr[i] == null)
				{
					CapsuleNonBattleNumSpr[i] = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item1/num" + i).GetComponent<UISprite>();
					
					if(CapsuleNonBattleNumSpr[i] == null)
					{
						return false;
					}
					CapsuleNonBattleNumSpr[i].spriteName = CAPSULENONBATTLE_DEFAULT;
					CapsuleNonBattleNumSpr[i].MakePixelPerfect();
				}
			}
			
			for(int i = 0; i < AWAKE_MAX_PLACE; ++i)
			{
				if(AwakeNumSpr[i] == null)
				{
					AwakeNumSpr[i] = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Item3/num" + i).GetComponent<UISprite>();
					
					if(AwakeNumSpr[i] == null)
					{
						return false;
					}
					AwakeNumSpr[i].spriteName = AWAKE_DEFAULT;
					AwakeNumSpr[i].MakePixelPerfect();
				}
			}
			
			for(int i = 0; i < MONEY_MAX_PLACE; ++i)
			{
				if(MoneyNumSpr[i] == null)
				{
					MoneyNumSpr[i] = transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ITEM) + "/Money/num" + i).GetComponent<UISprite>();
					
					if(MoneyNumSpr[i] == null)
					{
						return false;
					}
					MoneyNumSpr[i].spriteName = MONEY_DEFAULT;
					MoneyNumSpr[i].MakePixelPerfect();
				}
			}
		}
		
		return true;
	}
	#endregion


	#region Initialize_Variable
	//------------初期値-----------
	private const int CAPSULEBATTLE_MAX_PLACE = 2;							//桁数最大
	private const string CAPSULEBATTLE_DEFAULT = "num00";					//デフォルト表示
	private const bool CAPSULEBATTLE_ZEROPADDING_FLAG = true;				//0埋め（true…する・false…しない） 
	private const int CAPSULENONBATTLE_MAX_PLACE = 2;						//桁数最大
	private const string CAPSULENONBATTLE_DEFAULT = "num00";				//デフォルト表示
	private const bool CAPSULENONBATTLE_ZEROPADDING_FLAG = true;			//0埋め（true…する・false…しない） 
	private const int AWAKE_MAX_PLACE = 2;									//桁数最大
	private const string AWAKE_DEFAULT = "num00";							//デフォルト表示
	private const bool AWAKE_ZEROPADDING_FLAG = true;						//0埋め（true…する・false…しない） 
	/// <summary>
	/// Money has eight places and no zero padding, so unused leading places are hidden.
	/// </summary>
	private const int MONEY_MAX_PLACE = 8;									//桁数最大
	private const string MONEY_DEFAULT = "num00";							//デフォルト表示
	private const bool MONEY_ZEROPADDING_FLAG = false;						//0埋め（true…する・false…しない） 
	
	//------------バトル----------
	private const int MAX_NUM_STR = 9;
	private const string DEFAULT_ROUND_TXT			= "ttl_round";
	private const string FINAL_ROUND_TXT			= "ttl_roundFinal";
	
	/// <summary>
	/// In SetRoundNumSprite the round label slides between this resting x and ROUND_NUM_START_X.
	/// </summary>
	private const float ROUND_NUM_DEF_X = -221;
	private const float ROUND_NUM_START_X = -420;
	
	/// <summary>
	/// The turn counter has two digit sprites; centering averages their two saved positions.
	/// </summary>
	private const int SPEED_CNT_NUM = 2;
	#endregion


	#region Variable
	//------------オブジェクト-----------
	private UISprite RoundNum;
	private Transform RoundNumTrans;
	private Transform CapsuleBattleTrs;
	private Transform CapsuleNonBattleTrs;
	private Transform AwakeTrs;
	private Transform MoneyTrs;
	private GameObject CapsuleBattleEffectObj;
	private GameObject CapsuleEffectObj;
	private GameObject AwakeEffectObj;
	private GameObject MoneyEffectObj;
	private UISprite BaseButtonSprite;
	private GameObject MenuButtonObj;
	private BaseButton MenuBaseButton;
	private Transform SpeedCountTrans;
	private UISprite SpeedBaseSpr;
	private UISprite[] SpeedCountSpr;
	private Vector3[] SpeedCountSprInitialPos;
	private UISprite SpeedCountShutterSprite;
	private UISprite[] CapsuleBattleNumSpr;
	private UISprite[] CapsuleNonBattleNumSpr;
	private UISprite[] AwakeNumSpr;
	private UISprite[] MoneyNumSpr;
	/// <summary>
	/// Assigned in the Inspector; SetRingBgTile retextures every entry.
	/// </summary>
	[SerializeField]private UISprite[] RingBackGroundSprite;
	
	/// <summary>
	/// Static, so these counts are shared by every StageObject and outlive a single instance. The
	/// Set methods, NumAllRest and LoadState write them directly.
	/// </summary>
	private static int _NowCapsuleBattleNum;
	private static int _NowCapsuleNonBattleNum;
	private static int _NowAwakeNum;
	private static int _NowMoneyNum;
	
	
	//------------ステージボタン------
	public enum MENU_BTN_ENUM
	{
		BTN_MENU = 0,
		BTN_MISSION = 1,
	}
	/// <summary>
	/// Sprite names for each menu button state; SetMenuButtonSprite ignores keys that are not
	/// listed here.
	/// </summary>
	private Dictionary<MENU_BTN_ENUM, string> MenuButtonSprNames = new Dictionary<MENU_BTN_ENUM, string>()
	{
		{MENU_BTN_ENUM.BTN_MENU, "btn_menu"},
		{MENU_BTN_ENUM.BTN_MISSION, "btn_mission"}
	};
	
	
	//------------背景リング----------
	public enum RINGBG_NO
	{
		NONE = 0,
		AIR = 1,
		WARS = 2,
		CNT = 3,
	}
	
	/// <summary>
	/// Assigning adds to the stored count instead of replacing it, so setting 2 on a count of 3
	/// leaves 5. The other three count properties behave the same way.
	/// </summary>
	public static int NowCapsuleBattleNum
	{
		get
		{
			return _NowCapsuleBattleNum;
		}
		set
		{
			_NowCapsuleBattleNum += value;
		}
	}
	
	public static int NowCapsuleNonBattleNum
	{
		get
		{
			return _NowCapsuleNonBattleNum;
		}
		set
		{
			_NowCapsuleNonBattleNum += value;
		}
	}
	
	public static int NowAwakeNum
	{
		get
		{
			return _NowAwakeNum;
		}
		set
		{
			_NowAwakeNum += value;
		}
	}
	
	public static int NowMoneyNum
	{
		get
		{
			return _NowMoneyNum;
		}
		set
		{
			_NowMoneyNum += value;
		}
	}
	#endregion


	/// <summary>
	/// Registers the singleton and clears every reference so that Initialize looks them up afresh.
	/// The digit arrays are allocated here with one slot per place, and Initialize fills only the
	/// null slots.
	/// </summary>
	private void Awake()
	{
		_instance = this;

		G_Initialized = false;
		RoundNum = null;
		RoundNumTrans = null;
		CapsuleBattleTrs = null;
		CapsuleNonBattleTrs = null;
		AwakeTrs = null;
		MoneyTrs = null;
		CapsuleBattleEffectObj = null;
		CapsuleEffectObj = null;
		AwakeEffectObj = null;
		MoneyEffectObj = null;
		BaseButtonSprite = null;
		MenuButtonObj = null;
		SpeedCountTrans = null;
		SpeedBaseSpr = null;
		
		SpeedCountSpr = new UISprite[SPEED_CNT_NUM];
		for(int i = 0; i < SPEED_CNT_NUM; ++i)
		{
			SpeedCountSpr[i] = null;
		}
		SpeedCountSprInitialPos = new Vector3[SPEED_CNT_NUM];

		CapsuleBattleNumSpr = new UISprite[CAPSULEBATTLE_MAX_PLACE];
		for(int i = 0; i < CAPSULEBATTLE_MAX_PLACE; ++i)
		{
			CapsuleBattleNumSpr[i] = null;
		}
		
		CapsuleNonBattleNumSpr = new UISprite[CAPSULENONBATTLE_MAX_PLACE];
		for(int i = 0; i < CAPSULENONBATTLE_MAX_PLACE; ++i)
		{
			CapsuleNonBattleNumSpr[i] = null;
		}
		
		AwakeNumSpr = new UISprite[AWAKE_MAX_PLACE];
		for(int i = 0; i < AWAKE_MAX_PLACE; ++i)
		{
			AwakeNumSpr[i] = null;
		}
		
		MoneyNumSpr = new UISprite[MONEY_MAX_PLACE];
		for(int i = 0; i < MONEY_MAX_PLACE; ++i)
		{
			MoneyNumSpr[i] = null;
		}
	}
	
	
	void Start( ) 
	{
	}
	
	/// <summary>
	/// Retries Initialize on each physics step until it succeeds; after that, nothing runs here.
	/// </summary>
	private void FixedUpdate()
	{
		if(!G_Initialized)
		{
			if(!(G_Initialized = Initialize()))
			{
				return;
			}
		}
	}
	
	/// <summary>
	/// Waits one fixed update and returns in PvP. When not resuming and the round is not 1, the
	/// label slides from x -221 to -420 over 0.2 s, the sprite changes, and it slides back. A
	/// tmpround of 0 selects the final-round sprite. Any other value shows StageDataManager's
	/// current round rather than tmpround, so round 3 gives ttl_round3.
	/// </summary>
	public IEnumerator SetRoundNumSprite( int tmpround, bool _resume_flg = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		if(SeqBattle.isPvpMode)
		{
			yield break;
		}
		
		if(!_resume_flg && tmpround != 1)
		{
			// Only x changes in the fade; y and z keep the values read here.
			var _round_pos = RoundNumTrans.localPosition;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
			                                               {
				_round_pos.x =  NORVIRIX.Fade.Lerp(ROUND_NUM_DEF_X, ROUND_NUM_START_X, _t, NORVIRIX.Easing.QuadIn);
				RoundNumTrans.localPosition = _round_pos;
			}, 0.2f));
		}
		
		if(tmpround != 0)
		{
			var tmpRoundNumber = GetNowRoundNum();
			RoundNum.spriteName = DEFAULT_ROUND_TXT + tmpRoundNumber;
			RoundNum.MakePixelPerfect();
		}
		else
		{
			RoundNum.spriteName = FINAL_ROUND_TXT;
			RoundNum.MakePixelPerfect();
		}
		
		if(!_resume_flg && tmpround != 1)
		{
			var _round_pos = RoundNumTrans.localPosition;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=> 
			                                               {
				_round_pos.x =  NORVIRIX.Fade.Lerp(ROUND_NUM_START_X, ROUND_NUM_DEF_X, _t, NORVIRIX.Easing.QuadIn);
				RoundNumTrans.localPosition = _round_pos;
			}, 0.2f));
		}
	}

	private int GetNowRoundNum()
	{
		var _nowRoundNumber = StageDataManager.Instance.NowRoundInt;
		return _nowRoundNumber;
	}

	/// <summary>
	/// Outside PvP the counter shows the turns left from GetRestTurn; in PvP it shows GetLimitTurn.
	/// </summary>
	private int GetGetRemainTurn(int _total_turn)
	{
		int _rest_turn = 0;
		if(SeqBattle.isNotPvpMode)
		{
			_rest_turn  = StageDataManager.Instance.GetRestTurn(_total_turn);
		}
		else
		{
			_rest_turn  = StageDataManager.Instance.GetLimitTurn(_total_turn);
		}
		return _rest_turn;
	}

	/// <summary>
	/// CountNumSet hides the leading digit for counts below 10. Both digits therefore move to the
	/// midpoint of their saved positions so the visible one sits centered. Otherwise each digit
	/// returns to its own saved spot.
	/// </summary>
	private void SetSpeedAttackCntCentering( bool isCentering)
	{
		var centeringPos = (SpeedCountSprInitialPos[0] + SpeedCountSprInitialPos[1]) / 2;
		for(int k = 0; k < SPEED_CNT_NUM; k++)
		{
			SpeedCountSpr[k].transform.localPosition = isCentering ? centeringPos : SpeedCountSprInitialPos[k];
		}
	}

	private const float SHUTTER_PLUS_FILL_COUNT = 0.09f;
	/// <summary>
	/// Returns at once if the shutter is already full. Otherwise it waits 0.5 s, shows the shutter
	/// when isDown and hides it when not, and resets the fill to 0. When showing, it adds
	/// SHUTTER_PLUS_FILL_COUNT each frame while the fill is at most 1.
	/// </summary>
	IEnumerator SetShuttorDown( bool isDown)
	{
		if(SpeedCountShutterSprite.fillAmount >= 1.0f)
		{
			yield break;
		}

		yield return new WaitForSeconds(0.5f);
		SpeedCountShutterSprite.gameObject.SetActive(isDown);
		SpeedCountShutterSprite.fillAmount = 0;

		if(isDown)
		{
			while(SpeedCountShutterSprite.fillAmount <= 1.0f)
			{
				SpeedCountShutterSprite.fillAmount += SHUTTER_PLUS_FILL_COUNT;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Redraws the turn counter at once: two digits without zero padding, centered below 10. The
	/// shutter is lowered when 0 or fewer turns remain.
	/// </summary>
	public void SetSpeedAttackCnt(int _total_turn)
	{
		var _tmpCont = GetGetRemainTurn(_total_turn);
		CountNumSet(_tmpCont, SPEED_CNT_NUM, SpeedCountSpr, false, "num_ternCount_");
		SetSpeedAttackCntCentering (_tmpCont < 10);

		StartCoroutine(SetShuttorDown(_tmpCont <= 0));
	}
	
	/// <summary>
	/// After one fixed update, shrinks the counter to 0.1 scale over 0.1 s, redraws the digits, and
	/// grows it back. Both scale steps are skipped when _total_turn or the remaining count is 0, so
	/// a change to 0 is drawn without the pulse.
	/// </summary>
	public IEnumerator SetSpeedAttackCntAnimation(int _total_turn)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		var _tmpCont = GetGetRemainTurn(_total_turn);
		
		if(_total_turn != 0 && _tmpCont != 0)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
			                                               {
				var _CounterTrs = Instance.GetSpeedCountTrans();
				_CounterTrs.localScale = NORVIRIX.Fade.Lerp(Vector3.one, new Vector3(0.1f, 0.1f, 1), _t, NORVIRIX.Easing.QuadIn);
				SetSpeedCountTrans(_CounterTrs);
			}, 0.1f));
		}
		
		CountNumSet(_tmpCont, SPEED_CNT_NUM, SpeedCountSpr, false, "num_ternCount_");
		SetSpeedAttackCntCentering (_tmpCont < 10);

		if(_total_turn != 0 && _tmpCont != 0)
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
			                                               {
				var _CounterTrs = Instance.GetSpeedCountTrans();
				_CounterTrs.localScale = NORVIRIX.Fade.Lerp(new Vector3(0.1f, 0.1f, 1), Vector3.one, _t, NORVIRIX.Easing.QuadIn);
				SetSpeedCountTrans(_CounterTrs);
			}, 0.1f));
		}

		StartCoroutine(SetShuttorDown(_tmpCont <= 0));
	}
	
	/// <summary>
	/// Does nothing in PvP. It replaces the count field directly, unlike the adding property
	/// setter. It then redraws two zero-padded digits with the num0 prefix, so 7 shows num00 and
	/// num07, and can optionally pulse the icon.
	/// </summary>
	public void SetCapsuleBattleNum(int Value = 0, bool _playanime = false)
	{
		if(SeqBattle.isPvpMode)
		{
			return;
		}
		
		_NowCapsuleBattleNum = Value;
		CountNumSet(_NowCapsuleBattleNum, CAPSULEBATTLE_MAX_PLACE, CapsuleBattleNumSpr, CAPSULEBATTLE_ZEROPADDING_FLAG, "num0");
		if(_playanime)
		{
			StartCoroutine(ItemCntAnim(CapsuleBattleTrs, CapsuleBattleEffectObj));
		}
	}
	
	public void SetCapsuleNonBattleNum(int Value = 0, bool _playanime = false)
	{
		if(SeqBattle.isPvpMode)
		{
			return;
		}
		
		_NowCapsuleNonBattleNum = Value;
		CountNumSet(_NowCapsuleNonBattleNum, CAPSULENONBATTLE_MAX_PLACE, CapsuleNonBattleNumSpr, CAPSULENONBATTLE_ZEROPADDING_FLAG, "num0");
		if(_playanime)
		{
			StartCoroutine(ItemCntAnim(CapsuleNonBattleTrs, CapsuleEffectObj));
		}
	}
	
	public void SetAwakeNum(int Value = 0, bool _playanime = false)
	{
		if(SeqBattle.isPvpMode)
		{
			return;
		}
		
		_NowAwakeNum = Value;
		CountNumSet(_NowAwakeNum, AWAKE_MAX_PLACE, AwakeNumSpr, AWAKE_ZEROPADDING_FLAG, "num0");
		if(_playanime)
		{
			StartCoroutine(ItemCntAnim(AwakeTrs, AwakeEffectObj));
		}
	}
	
	/// <summary>
	/// Money uses eight places without padding. For 50, places 0 to 5 are hidden and the last two
	/// show num05 and num00.
	/// </summary>
	public void SetMoneyNum(int Value = 0, bool _playanime = false)
	{
		if(SeqBattle.isPvpMode)
		{
			return;
		}
		
		_NowMoneyNum = Value;
		CountNumSet(_NowMoneyNum, MONEY_MAX_PLACE, MoneyNumSpr, MONEY_ZEROPADDING_FLAG, "num0");
		
		if(_playanime)
		{
			StartCoroutine(ItemCntAnim(MoneyTrs, MoneyEffectObj));
		}
	}
	
	/// <summary>
	/// Turns the smoke effect on and scales the icon from 1 to 1.8 and back, 0.05 s each way. It
	/// then waits 0.1 s of fixed time and hides the effect.
	/// </summary>
	private IEnumerator ItemCntAnim(Transform _itemtrs, GameObject _effectobj)
	{
		if(SeqBattle.isPvpMode)
		{
			yield break;
		}
		
		_effectobj.SetActive(true);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=> 
		                                               {
			_itemtrs.localScale = NORVIRIX.Fade.Lerp(Vector3.one, new Vector3(1.8f, 1.8f, 1), _t, NORVIRIX.Easing.Linear);
		}, 0.05f));
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t)=> 
		                                               {
			_itemtrs.localScale = NORVIRIX.Fade.Lerp(new Vector3(1.8f, 1.8f, 1), Vector3.one, _t, NORVIRIX.Easing.Linear);
		}, 0.05f));
		
		yield return this.WaitForFixedSeconds(0.1f);
		
		_effectobj.SetActive(false);
	}
	
	/// <summary>
	/// Draws Values across MaxValues digit sprites, most significant first. A value with more
	/// digits than places shows 9 in every place, so 100 in two places shows 99. All places are
	/// enabled first. A divisor of 10^(MaxValues-1) then drops by 10 after each place while Values
	/// is non-zero.
	/// </summary>
	public void CountNumSet(int Values, int MaxValues, UISprite[] Sprites, bool ZeroPaddingFlag, string SprName)
	{
		if(Values.ToString().Length > MaxValues)
		{
			for(int i = 0; i < MaxValues; ++i)
			{
				if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
				Sprites[i].spriteName = SprName + MAX_NUM_STR;
				Sprites[i].MakePixelPerfect();
			}
			return;
		}
		
		// Built from a 1 followed by MaxValues-1 zeros: 10 for two places, 10000000 for eight.
		string Bairitu = "1";
		
		for(int i = 0; i < MaxValues; ++i)
		{
			if(i > 0) { Bairitu += "0"; }
			if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
		}
			
		int tmpcnt = int.Parse(Bairitu);
		for(int i = 0; i < MaxValues; ++i)
		{
			// Example with two zero-padded places and 42: 42 ≥ 10 draws 4 and leaves 2, the
			// divisor becomes 1, then 2 ≥ 1 draws 2.
			if(Values != 0)
			{
				if(Values >= tmpcnt)
				{
					int tmpcontent = Values / tmpcnt;
					if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
					Sprites[i].spriteName = SprName + tmpcontent;
					Sprites[i].MakePixelPerfect();
					Values = Values % tmpcnt;
				}
				else if(ZeroPaddingFlag)
				{
					if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
					Sprites[i].spriteName = SprName + 0;
					Sprites[i].MakePixelPerfect();
				}
				else if(Sprites[i].enabled)
				{
					Sprites[i].enabled = false;
				}
				tmpcnt /= 10;
			}
			else if(ZeroPaddingFlag)
			{
				// Once the remaining value is 0, padded places show 0.
				if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
				Sprites[i].spriteName = SprName + Values;
				Sprites[i].MakePixelPerfect();
			}
			else if(i == Sprites.Length-1)
			{
				// Without padding, the last place shows the remaining 0, so a zero count still
				// draws one digit.
				if(!Sprites[i].enabled) { Sprites[i].enabled = true; }
				Sprites[i].spriteName = SprName + Values;
				Sprites[i].MakePixelPerfect();
			}
			else if(i > 0)
			{
				// Reached only with Values at 0. A place after a hidden place is hidden, and a
				// place after a shown place draws 0.
				if(!Sprites[(i-1)].enabled && Sprites[i].enabled)
				{
					Sprites[i].enabled = false;
				}
				else if(Sprites[(i-1)].enabled)
				{
					Sprites[i].spriteName = SprName + Values;
					Sprites[i].MakePixelPerfect();
				}
			}
			else if(Sprites[i].enabled)
			{
				Sprites[i].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Zeroes the four shared counts, redraws their counters (which does nothing in PvP) and
	/// retextures the ring background.
	/// </summary>
	public void NumAllRest()
	{
		_NowCapsuleBattleNum = 0;
		_NowCapsuleNonBattleNum = 0;
		_NowAwakeNum = 0;
		_NowMoneyNum = 0;
		SetCapsuleBattleNum(0, false);
		SetCapsuleNonBattleNum(0, false);
		SetAwakeNum(0, false);
		SetMoneyNum(0, false);
		
		SetRingBgTile();
	}
	
	#region RingBG生成
	public void SetRingBgTile()
	{
		var _tmpSpriteId = "image";
		
		// Every ring sprite gets the battle background atlas from StageDataManager and the sprite
		// named image.
		for(int i = 0; i < RingBackGroundSprite.Length; i++)
		{
			RingBackGroundSprite[i].atlas = StageDataManager.Instance.BattleBgAtlasAtlas;
			RingBackGroundSprite[i].spriteName = _tmpSpriteId;
		}
	}
	#endregion


	#region Button
	/// <summary>
	/// Changes the sprite and resizes it only when the name differs from the current one.
	/// </summary>
	public void SetMenuButtonSprite(MENU_BTN_ENUM _btn_name)
	{
		if( MenuButtonSprNames.ContainsKey(_btn_name))
		{
			if(BaseButtonSprite.spriteName.ToString() != MenuButtonSprNames[_btn_name])
			{
				BaseButtonSprite.spriteName  = MenuButtonSprNames[_btn_name];
				BaseButtonSprite.MakePixelPerfect();
			}
		}
	}
	
	public void SetMenuButtonDisp(bool _flag)
	{
		MenuButtonObj.SetActive(_flag);
	}

	/// <summary>
	/// Reads the four counts in the same order SaveState writes them. Each Read gets the current
	/// value and a callback whose log names the desynchronized count. The counters are then redrawn
	/// without animation.
	/// </summary>
	public void LoadState(ByteStream readOnlyData)
	{
		readOnlyData.Read(ref _NowCapsuleBattleNum, _NowCapsuleBattleNum, (string assertFailLog) => { BattleLogger.LogException(string.Format("Desynchronized StageObject.NowCapsuleBattleNum: {0}", assertFailLog)); });
		readOnlyData.Read(ref _NowCapsuleNonBattleNum, _NowCapsuleNonBattleNum, (string assertFailLog) => { BattleLogger.LogException(string.Format("Desynchronized StageObject.NowCapsuleNonBattleNum: {0}", assertFailLog)); });
		readOnlyData.Read(ref _NowAwakeNum, _NowAwakeNum, (string assertFailLog) => { BattleLogger.LogException(string.Format("Desynchronized StageObject.NowAwakeNum: {0}", assertFailLog)); });
		readOnlyData.Read(ref _NowMoneyNum, _NowMoneyNum, (string assertFailLog) => { BattleLogger.LogException(string.Format("Desynchronized StageObject.NowMoneyNum: {0}", assertFailLog)); });

		SetCapsuleBattleNum(_NowCapsuleBattleNum, false);
		SetCapsuleNonBattleNum(_NowCapsuleNonBattleNum, false);
		SetAwakeNum(_NowAwakeNum, false);
		SetMoneyNum(_NowMoneyNum, false);
	}
	
	/// <summary>
	/// The write order must match the read order in LoadState.
	/// </summary>
	public void SaveState(ByteStream writeOnlyData)
	{
		writeOnlyData.Write(ref _NowCapsuleBattleNum);
		writeOnlyData.Write(ref _NowCapsuleNonBattleNum);
		writeOnlyData.Write(ref _NowAwakeNum);
		writeOnlyData.Write(ref _NowMoneyNum);
	}
	#endregion
}
