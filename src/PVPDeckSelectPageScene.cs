/*
 * Lets the player choose the active coliseum tag deck by flicking through PVPDeckPanel pages.
 * InitAsyncExecute waits for PageContainer to build its pages, wires each panel's name submit and
 * fills the panels with deck data. It then jumps to the remembered deck. Tapping a hero opens
 * PVPDeckHeroSelectPageScene at that slot. On leaving, the shown deck is remembered and, if it
 * differs from the player's current coliseum deck, it is selected on the server before base
 * termination.
 */
using Niku.Models.Data;
using Niku.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PVPDeckSelectPageScene : AbstractEditDeckSelectPageScene
{
	private List<PVPDeckPanel> pvpDeckPanelList = new List<PVPDeckPanel>();

	[SerializeField]
	private PageContainer pageContainer;

	[SerializeField]
	private GameObject deckHeroSelectButton;

	[SerializeField]
	private GameObject backButton;

	[SerializeField]
	private GameObject heroSelectObject;

	[SerializeField]
	private GameObject backObject;

	public override string pageCode
	{
		get { return "ptg-a001"; }
	}

	public override Type defaultGroupScene
	{
		get { return ColiseumDeckHelper.deckSelectPageDefaultGroupScene; }
	}

	public override Type defaultTransitionSource
	{
		get { return ColiseumDeckHelper.deckSelectPageDefaultTransitionSource; }
	}

	public override string pageTitle
	{
		get { return "コロシアム編成"; }
	}

	public override string pageSubTitle
	{
		get { return "タッグ"; }
	}

	private PVPDeckPanel currentPvpDeckPanel
	{
		// Indexed by page index, which in looping mode counts an extra leading page.
		get { return pvpDeckPanelList[pageContainer.currentPageIndex]; }
	}

	public override void InitAsync(Action onComplete)
	{
		StartCoroutine(InitAsyncExecute(onComplete));
	}

	private IEnumerator InitAsyncExecute(Action onComplete)
	{
		pvpDeckPanelList.Clear();
		// The panels exist only after the page-generation coroutine finishes.
		yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
		foreach (GameObject aPageObject in pageContainer.pageList)
		{
			PVPDeckPanel panel = aPageObject.GetComponent<PVPDeckPanel>();
			EventDelegate.Add(panel.uiInput.onSubmit, OnSubmit);
			pvpDeckPanelList.Add(panel);
		}
		SetDeckData();
		
		// A negative remembered number means none was stored, so the saved currentDeckIndex is
		// used instead.
		int currentDeckIndex = (ColiseumDeckHelper.currentSelectedDeckNumber >= 0)
			? ColiseumDeckHelper.currentSelectedDeckNumber
			: PlayerColiseumTagDeckData.currentDeckIndex;
		// A looping container has one page before the first deck, so deck 0 sits at page 1.
		int actualDeckPanelIndex = (pageContainer.IsFlickableLoop)
			? currentDeckIndex + 1
			: currentDeckIndex;
		pageContainer.SetCurrentPage(pvpDeckPanelList[actualDeckPanelIndex].gameObject, false);
		
		base.InitAsync(onComplete);
	}

	protected override void SetDeckData()
	{
		var playerDeckDataList = PlayerColiseumTagDeckData.GetPlayerDeckDataList();
		for (int i = 0; i < pvpDeckPanelList.Count; ++i)
		{
			// In loop mode each page shows deck (i − 1) passed through CustomModulo with the deck
			// count, e.g. page 1 shows deck 0 and page 2 shows deck 1; otherwise pages and decks
			// match one to one.
			int dataIndex =
				(pageContainer.IsFlickableLoop)
					? (i - 1).CustomModulo(playerDeckDataList.Count)
					: i;
			
			var deckPanel = pvpDeckPanelList[i];
			var playerDeckData = playerDeckDataList[dataIndex];
			deckPanel.onClickHeroIcon = OnClickHeroIcon;
			deckPanel.SetPlayerDeckData(playerDeckData);
		}
	}

	public override void TermAsync(Action onComplete)
	{
		// Remembered so that InitAsyncExecute lands on the same deck when the page is entered
		// again.
		ColiseumDeckHelper.currentSelectedDeckNumber = currentPvpDeckPanel.playerDeckData.deckIndex;

		var playerDeckDataId = currentPvpDeckPanel.playerDeckData.id;
		if (playerDeckDataId != SceneRoot.playerDataManager.playerData.currentColiseumDeckID)
		{
			// Only a success callback is passed here, and the server request is skipped when the
			// deck is already current.
			DeckServiceGenerated.New().ColiseumDeckSelect(playerDeckDataId, response => base.TermAsync(onComplete));
		}
		else
		{
			base.TermAsync(onComplete);
		}
	}

	public override void BackPageScene()
	{
		// The back destination depends on whether deck editing was entered from the PvP menu.
		if (ColiseumDeckHelper.isFromPvpMenu)
		{
			ChangePageSceneWithBlackOut<PVPMenuPageScene>();
		}
		else
		{
			SceneRoot.sceneManager.JumpPageSceneWithBlackOut<HeroMenuPageScene>();
		}
	}

	public override void StartScene()
	{
		base.StartScene();
		Debug.Log(name + " - StartTutorialSequence");

		if(ColiseumDeckHelper.isFromPvpMenu)
			StartCoroutine(StartTutorialSequence());
	}

	public override void Format()
	{
		SceneRoot.shieldManager.HideClearBoxSpotShield();
		heroSelectObject.SetActive(false);
		backObject.SetActive(false);
		base.Format();
	}

	/// <summary>
	/// Hides the tutorial hero-select highlight before leaving; index is -1 when no particular slot
	/// was tapped.
	/// </summary>
	private void ToPvPDeckEditPage(int index = -1)
	{
		heroSelectObject.SetActive(false);
		PVPDeckHeroSelectPageScene.initialSelectedIndex = index;
		ChangePageSceneWithSlideFade<PVPDeckHeroSelectPageScene>();
	}

	private IEnumerator StartTutorialSequence()
	{
		yield return null;

		TutorialData.Code nextTag = PvPTutorialManager.instance.GetNextTutorialCode (false);

		if (nextTag != TutorialData.Code.None)
		{
			// The Formation1 highlight appears only on forward entry, and the Formation2
			// back-button highlight only when returning, e.g. from the hero select page.
			if (nextTag == TutorialData.Code.OnColloseumTagFormation1 && isForward == true)
			{
				SceneRoot.shieldManager.ShowClearBoxSpotShield(null, deckHeroSelectButton);
				heroSelectObject.SetActive (true);
			}
			else if (nextTag == TutorialData.Code.OnColloseumTagFormation2 && isForward == false)
			{
				SceneRoot.shieldManager.ShowClearBoxSpotShield(null, backButton);
				backObject.SetActive (true);
			}
		}
	}

	private void OnClickHeroIcon(int index)
	{
		ToPvPDeckEditPage(index);
	}

	public void OnClickSingleButton()
	{
		// Stores the shown deck before switching to the solo deck page.
		ColiseumDeckHelper.currentSelectedDeckNumber = currentPvpDeckPanel.playerDeckData.deckIndex;
		ChangePageSceneWithBlackOut<PVPSoloDeckSelectPageScene>();
	}

	public override void OnSubmit()
	{
		// Once the name request completes, SetDeckData refreshes every panel so the new name
		// shows.
		base.EditDeckNameRequest(currentPvpDeckPanel, AbstractEditDeckSelectPageScene.EditDeckType.Coliseum, delegate
		{
			SetDeckData();
		});
	}
}
