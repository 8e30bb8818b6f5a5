/*
 * Singleton that owns the battle speech bubbles, one per player slot, and the menu used to pick
 * one. Battle bubbles are started through Show, which may instead play a separate animation once a
 * counter reaches a threshold. The menu is driven by a press-drag-release sequence: ShowMenu
 * records the start position, TempSelectMenuSerif highlights the entry the drag points at, and
 * CloseMenu commits the choice and hides every entry. The static menuStartPos and isShowingMenu
 * carry state between those calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public class BattleSerifEffectManager : Beltelio.Singleton<BattleSerifEffectManager>
{
	[SerializeField]
	List<BattleSerifController> battleSerifControllers;
	[SerializeField]
	List<BattleSerifController> menuSerifControllers;
	[SerializeField]
	GameObject menuSerifBase;

	const float battleSerifControllerX = -256f;
	const float battleSerifControllerY = -415f;
	const float battleSerifControllerOffsetX = 121f;

	public static Vector3 menuStartPos = Vector3.zero;
	public static bool isShowingMenu = false;

	public int damarankaSuguruCounter { get; set; }

	/// <summary>
	/// Number of active battle bubbles, passed as the depth of a new one so it draws above those
	/// already showing.
	/// </summary>
	int depthCount
	{
		get
		{
			return battleSerifControllers
				.Where(b => b.gameObject.activeSelf)
				.Count();
		}
	}

	public static void Show(int battleSerifId, int playerNumber)
	{
		if (Instance != null) {
			Instance.ShowInner(battleSerifId, playerNumber);
		}
	}

	public static void HideAll()
	{
		if (Instance != null)
		{
			Instance.battleSerifControllers.ForEach((serif) => {
				serif.HideAnimation();
			});
			// -1 matches no menu index, so every entry hides unselected.
			CloseMenuAnim(-1);
		}
	}

	public static void Reset()
	{
		if (Instance != null)
		{
			Instance.InitSetting();
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			HideAll();
		}
	}
	
	static void CloseMenuAnim (int selectedSerifIndex)
	{
		if (Instance != null)
		{
			isShowingMenu = false;
			
			foreach(var serif in Instance.menuSerifControllers.Select((v ,i) => new {v, i}))
			{
				serif.v.HideMenu(serif.i == selectedSerifIndex);
			}
		}
	}

	public static void ShowMenu(Vector3 pos)
	{
		if (Instance != null)
		{
			// ゲージGUI表示中はセリフメニューを開かないようにする
			if(GameObject.Find("NIKUGaugeWindow") && GameObject.Find("NIKUGaugeWindow").activeInHierarchy){
				return;
			}

			isShowingMenu = true;
			Debug.Log("BattleSerifEffectManager#ShowMenu pos=" + pos);
			menuStartPos = pos;
			Instance.menuSerifBase.transform.localPosition = menuStartPos;
			//menuを表示
			for (int i=0; i<Instance.menuSerifControllers.Count; i++)
			{
				BattleSerifController serifController = Instance.menuSerifControllers[i];
				// Requires SettingBattleSerifIds to hold at least as many ids as there are menu
				// controllers.
				var id = PlayerBattleSerifData.SettingBattleSerifIds[i];
				bool isPlaySe = i == 0;
				serifController.ShowMenuAnimation(id, 0, isPlaySe);
			}
		}
	}
	
	public static void TempSelectMenuSerif(Vector3 pos)
	{
		if (Instance != null)
		{
			//セリフを仮選択する
			Debug.Log("BattleSerifEffectManager#TmpSelectMenuSerif pos=" + pos);
			var moveVec = pos - menuStartPos;
			if (InputProviderHelper.CanShowSerif() && isShowingMenu)
			{
				// An index of -1 leaves every entry untinted.
				int selectedSerifIndex = GetSelectedSerifIndex(pos);
				for (int i=0; i<Instance.menuSerifControllers.Count; i++)
				{
					BattleSerifController serifController = Instance.menuSerifControllers[i];
					serifController.TempSelectMenu(i == selectedSerifIndex);
				}
			}
		}
	}

	private static int GetSelectedSerifIndex(Vector3 pos)
	{
		var moveVec = pos - menuStartPos;
		int serifIndex = -1;
		//一定以上の位置なら、向きで判定
		if (InputProviderHelper.CanShowSerif() && isShowingMenu && moveVec.magnitude > 30)
		{
			if (Mathf.Abs(moveVec.x) > Mathf.Abs(moveVec.y))
			{
				//左右
				serifIndex = moveVec.x > 0 ? 2 : 0;
			}
			else
			{
				//上下
				serifIndex = moveVec.y > 0 ? 1 : 3;
			}
		}

		return serifIndex;
	}
	
	public static void CloseMenu(Vector3 pos)
	{
		if (Instance != null)
		{
			//メニューを解除して終了
			Debug.Log("BattleSerifEffectManager#CloseMenu pos=" + pos);
			
			var moveVec = pos - menuStartPos;
			int serifIndex = -1;
			//一定以上の位置なら、向きで判定
			if (InputProviderHelper.CanShowSerif() && isShowingMenu && moveVec.magnitude > 30)
			{
				serifIndex = GetSelectedSerifIndex(pos);
				PlayerBattleSerifData.SetTempBattleSerifIndex(serifIndex);
				SeqBattle.Instance.CallChatMethod();
			}
			CloseMenuAnim(serifIndex);
		}
	}

	public override void Awake()
	{
		base.Awake();
		for(int i = 0; i < battleSerifControllers.Count; i++)
		{
			battleSerifControllers[i].gameObject.SetActive(false);
			// Spaces each bubble's parent 121 units apart starting at -256, so slot 2 sits at -14.
			battleSerifControllers[i].transform.parent.localPosition = new Vector2(battleSerifControllerX + battleSerifControllerOffsetX * i, 0);
		}

		menuSerifControllers.ForEach((aSerif) => {
			aSerif.gameObject.SetActive(false);
		});
	}
	
	public void ClearSerifCountIfNeeded()
	{
		Debug.Log("ClearSerifCountIfNeeded -in-");
		damarankaSuguruCounter = 0;
 	}

	void InitSetting()
	{
		battleSerifControllers.ForEach((aSerif) => {
			aSerif.ResetFlag();
		});
		menuSerifControllers.ForEach((aSerif) => {
			aSerif.ResetFlag();
		});
		isShowingMenu = false;
	}

	void ShowInner(int battleSerifId, int playerNumber)
	{
		// Equality is checked before the increment, so the other animation plays once at the
		// threshold. After that the counter stays above the threshold until
		// ClearSerifCountIfNeeded sets it to zero. Otherwise the counter rises only when a bubble
		// really starts, in the controller's StartAnimation.
		if (damarankaSuguruCounter == BattleValueData.damarankaSuguruNum)
		{
			IncDamarankaSuguruCounter();
			OverAtaru.Instance.StartAnimation();
			return;
		}
		
		battleSerifControllers[playerNumber].StartAnimation(battleSerifId, depthCount);
	}

	public void DebugShow(int battleSerifId, int playerNumber)
	{
		ShowInner(battleSerifId, playerNumber);
	}

	public void IncDamarankaSuguruCounter()
	{
		damarankaSuguruCounter++;
		DebugScreen.Log("DamarankaSuguruCount=" + damarankaSuguruCounter, false);
	}
}
