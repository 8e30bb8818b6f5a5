/*
 * A bulk-sale confirm window that shows one toggleable icon per selected hero. Icons are pooled:
 * ResetStack hides the active icons and moves them to stackList, and GetSalePlayerHeroIcon reuses
 * a pooled icon or instantiates a new one under the table. On Yes, only the heroes still marked as
 * selected are handed to the page data, and then the caller's callback runs. If none are marked,
 * the window simply closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;

public class SaleBulkConfirmWindowScene : WindowSceneRoot
{
	[SerializeField]
	private UITable saleHeroIconTable;
	[SerializeField]
	private GameObject salePlayerHeroIconObj;
	[SerializeField]
	private UIScrollView scrollView;

	SaleHeroPageData saleHeroPageData;
	/// <summary>
	/// Icons in use for the current list.
	/// </summary>
	List<SalePlayerHeroIcon> salePlayerHeroIconList = new List<SalePlayerHeroIcon>();
	/// <summary>
	/// Hidden icons kept for reuse, so reopening does not create new objects.
	/// </summary>
	List<SalePlayerHeroIcon> stackList = new List<SalePlayerHeroIcon>();

	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public SaleHeroPageData saleHeroPageData;
		public List<Niku.Models.Data.PlayerHeroData> selectedPlayerHeroDataList;
		public Action onClickYesButton;
	}

	SceneParams sceneParams{ get{ return (SceneParams)_sceneParamsBase; } set{ _sceneParamsBase = value; } }

	//==================================================
	//BackKey

	protected override void BackKeyAction()
	{
		Close();
	}
	
	//==================================================
	//Init
	
	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;

		saleHeroPageData = this.sceneParams.saleHeroPageData;

		//初期化
		ResetStack();

		//表示
		foreach (Niku.Models.Data.PlayerHeroData playerHeroData in this.sceneParams.selectedPlayerHeroDataList)
		{
			SalePlayerHeroIcon salePlayerHeroIcon = GetSalePlayerHeroIcon();
			salePlayerHeroIcon.gameObject.SetActive(true);
			salePlayerHeroIcon.SetPlayerHeroData(playerHeroData);
			// Every icon starts out selected, so by default all the passed heroes will be sold.
			salePlayerHeroIcon.ResetItem();
		}
		saleHeroIconTable.Reposition();

		// The scroll position is reset to the top for each new list.
		scrollView.verticalScrollBar.value = 0f;
		scrollView.ResetPosition();
	}

	public override void Close()
	{		
		base.Close();
		// The icons go back to the pool after the base close runs.
		ResetStack();
	}

	void ResetStack()
	{
		//初期化
		if (0 != salePlayerHeroIconList.Count)
		{
			foreach (SalePlayerHeroIcon salePlayerHeroIcon in salePlayerHeroIconList)
			{
				stackList.Push(salePlayerHeroIcon);
				salePlayerHeroIcon.gameObject.SetActive(false);
			}
		}
		salePlayerHeroIconList.Clear();
	}

	SalePlayerHeroIcon GetSalePlayerHeroIcon()
	{
		SalePlayerHeroIcon salePlayerHeroIcon = null;

		if (0 == stackList.Count)
		{
			// A new icon is created only when the pool is empty. It is parented to the table so
			// that Reposition lays it out.
			GameObject spawn = GameObject.Instantiate(salePlayerHeroIconObj.gameObject) as GameObject;
			spawn.transform.parent = saleHeroIconTable.transform;
			spawn.transform.localPosition = Vector2.zero;
			spawn.transform.localScale = Vector2.one;

			salePlayerHeroIcon = spawn.GetComponent<SalePlayerHeroIcon>();
		}
		else
		{
			salePlayerHeroIcon = stackList.Pop();
		}

		salePlayerHeroIconList.Push(salePlayerHeroIcon);

		return salePlayerHeroIcon;
	}

	//==================================================
	//Event

//		ボタン　販売確認画面

	public static void Open(SaleHeroPageData saleHeroPageData, List<Niku.Models.Data.PlayerHeroData> selectedPlayerHeroDataList, Action onClickYesButton = null, bool isDelayButtonEvent = false)
	{
		var sceneParams = new SceneParams();
		sceneParams.saleHeroPageData = saleHeroPageData;
		sceneParams.selectedPlayerHeroDataList = selectedPlayerHeroDataList;
		sceneParams.onClickYesButton = onClickYesButton;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;
		
		sceneManager.AddScene<SaleBulkConfirmWindowScene>(null, sceneParams);
	}

	//====
	//Button

	public void OnClickYesButton()
	{
		// A deferred query over the active icons. Count and Reverse each run it again.
		var SaleList = from f in salePlayerHeroIconList where f.isSelectedItem select f.playerHeroData;

		//選択されたものだけ
		if (0 == SaleList.Count())
		{
			Close();
			return;
		}

		// The page data receives the selected heroes in the reverse order of
		// salePlayerHeroIconList.
		saleHeroPageData.SetBulkItemList(SaleList.Reverse());

		//処理
		sceneParams.onClickYesButton();

		// The callback runs before the icons are pooled. The ResetStack inside Close then finds an
		// empty list.
		ResetStack();
		Close();
	}
}
