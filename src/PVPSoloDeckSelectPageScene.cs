/*
 * Page for choosing among the player's single-coliseum decks, with one panel per page in a
 * flickable container. InitAsync waits for the container to generate its pages, hooks each panel's
 * name input, fills the decks and jumps to the remembered or current deck. TermAsync remembers the
 * deck on display and tells the server when it differs from the active deck before finishing.
 * Clicking a hero slot opens the hero select page with that slot pre-selected. A visit from the
 * PvP menu may spotlight a tutorial target, depending on the direction of navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class PVPSoloDeckSelectPageScene : AbstractEditDeckSelectPageScene
{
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

	/// <summary>
	/// Panels in page order, filled in InitAsyncExecute and indexed by the container's current
	/// page.
	/// </summary>
	private List<PVPSoloDeckPanel> pvpSoloDeckPanelList = new List<PVPSoloDeckPanel>();

	public override string pageCode
	{
		get
		{
			return "ptg-b001";
		}
	}

	public override Type defaultGroupScene
	{
		get
		{
			return ColiseumDeckHelper.deckSelectPageDefaultGroupScene;
		}
	}

	public override Type defaultTransitionSource
	{
		get
		{
			return ColiseumDeckHelper.deckSelectPageDefaultTransitionSource;
		}
	}

	public override string pageTitle
	{
		get
		{
			return "コロシアム編成";
		}
	}

	public override string pageSubTitle
	{
		get
		{
			return "シングル";
		}
	}

	private PVPSoloDeckPanel currentPvpSoloDeckPanel
	{
		get
		{
			return pvpSoloDeckPanelList[pageContainer.currentPageIndex];
		}
	}

	public override void InitAsync(Action onComplete)
	{
		StartCoroutine(InitAsyncExecute(onComplete));
	}

	private IEnumerator InitAsyncExecute(Action onComplete)
	{
		// Cleared first so that running initialisation again does not append duplicate panels.
		pvpSoloDeckPanelList.Clear();
		yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());
		foreach (GameObject aPageObject in pageContainer.pageList)
		{
			PVPSoloDeckPanel panel = aPageObject.GetComponent<PVPSoloDeckPanel>();
			EventDelegate.Add(panel.uiInput.onSubmit, OnSubmit);
			pvpSoloDeckPanelList.Add(aPageObject.GetComponent<PVPSoloDeckPanel>());
		}
		SetDeckData();
		// A stored selection of 0 or more takes priority; a negative value falls back to the saved
		// current deck index.
		int currentDeckIndex = (ColiseumDeckHelper.currentSelectedDeckNumber >= 0) ? ColiseumDeckHelper.currentSelectedDeckNumber : PlayerColiseumSingleDeckData.currentDeckIndex;
		// In loop mode panel i shows deck i-1 (see SetDeckData), so deck 0 sits at panel 1.
		int actualDeckPanelIndex = pageContainer.IsFlickableLoop ? (currentDeckIndex + 1) : currentDeckIndex;
		pageContainer.SetCurrentPage(pvpSoloDeckPanelList[actualDeckPanelIndex].gameObject, false);
		base.InitAsync(onComplete);
	}

	protected override void SetDeckData()
	{
		List<PlayerDeckData> playerDeckDataList = PlayerColiseumSingleDeckData.GetPlayerDeckDataList();
		for (int i = 0; i < pvpSoloDeckPanelList.Count; i++)
		{
			// In loop mode panel 0 wraps to the last deck; with 3 decks, panel 0 shows deck 2,
			// panel 1 shows deck 0 and panel 2 shows deck 1.
			int index = pageContainer.IsFlickableLoop ? (i - 1).CustomModulo(playerDeckDataList.Count) : i;
			PVPSoloDeckPanel pVPSoloDeckPanel = pvpSoloDeckPanelList[i];
			PlayerDeckData playerDeckData = playerDeckDataList[index];
			pVPSoloDeckPanel.onClickHeroIcon = OnClickHeroIcon;
			pVPSoloDeckPanel.SetPlayerDeckData(playerDeckData);
		}
	}

	public override void TermAsync(Action onComplete)
	{
		// Remembered so that coming back to this page, for example from hero select, lands on the
		// same deck.
		ColiseumDeckHelper.currentSelectedDeckNumber = currentPvpSoloDeckPanel.playerDeckData.deckIndex;
		int playerDeckId = currentPvpSoloDeckPanel.playerDeckData.id;
		// The select call is made only when the displayed deck differs from the active one, and
		// termination waits for its success callback.
		if (playerDeckId != SceneRoot.playerDataManager.playerData.currentSoloColiseumDeckID)
		{
			DeckServiceGenerated.New().SoloColiseumDeckSelect(playerDeckId, delegate
			{
				base.TermAsync(onComplete);
			});
		}
		else
		{
			base.TermAsync(onComplete);
		}
	}

	public override void BackPageScene()
	{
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
		Debug.Log(base.name + " - StartTutorialSequence");
		if (ColiseumDeckHelper.isFromPvpMenu)
		{
			StartCoroutine(StartTutorialSequence());
		}
	}

	public override void Format()
	{
		SceneRoot.shieldManager.HideClearBoxSpotShield();
		// Tutorial helper objects are hidden on format, and StartTutorialSequence turns on
		// whichever one the current step needs.
		heroSelectObject.SetActive(false);
		backObject.SetActive(false);
		base.Format();
	}

	private void ToPvPSoloDeckEditPage(int index = -1)
	{
		// Read by the hero select page's InitAsync on forward entry.
		PVPSoloDeckHeroSelectPageScene.initialSelectedIndex = index;
		ChangePageSceneWithSlideFade<PVPSoloDeckHeroSelectPageScene>();
	}

	private IEnumerator StartTutorialSequence()
	{
		yield return null;
		TutorialData.Code nextTutorial = PvPTutorialManager.instance.GetNextTutorialCode(true);
		if (nextTutorial != 0)
		{
			// The first formation step points at the hero select button only on forward arrival;
			// the second points at the back button only on backward arrival.
			if (nextTutorial == TutorialData.Code.OnSoloColloseumTagFormation1 && isForward)
			{
				SceneRoot.shieldManager.ShowClearBoxSpotShield(null, deckHeroSelectButton);
				heroSelectObject.SetActive(true);
			}
			else if (nextTutorial == TutorialData.Code.OnSoloColloseumTagFormation2 && !isForward)
			{
				SceneRoot.shieldManager.ShowClearBoxSpotShield(null, backButton);
				backObject.SetActive(true);
			}
		}
	}

	private void OnClickHeroIcon(int index)
	{
		ToPvPSoloDeckEditPage(index);
	}

	public void OnClickTagDeck()
	{
		// Records the displayed deck before switching to the tag deck page.
		ColiseumDeckHelper.currentSelectedDeckNumber = currentPvpSoloDeckPanel.playerDeckData.deckIndex;
		ChangePageSceneWithBlackOut<PVPDeckSelectPageScene>();
	}

	public override void OnSubmit()
	{
		EditDeckNameRequest(currentPvpSoloDeckPanel, AbstractEditDeckSelectPageScene.EditDeckType.SoloColiseum, delegate
		{
			// Panels are refilled in the request's callback so the renamed deck appears.
			SetDeckData();
		});
	}
}
