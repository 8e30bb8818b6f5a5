/*
 * Hero picking page for editing the current single-coliseum deck. It pairs the base class's grid
 * of owned heroes with a deck panel. A click in either area selects or swaps through the deck
 * panel, then the grid is redrawn so each icon shows whether its hero is in the deck, picked or
 * unusable. On leaving, an edited deck is saved through the deck service before the base
 * termination runs. When the player arrives from the PvP menu, a tutorial step may play and then
 * spotlight a window.
 */
using System;
using System.Collections;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class PVPSoloDeckHeroSelectPageScene : AbstractHeroGridPageScene
{
	[SerializeField]
	private DeckEditDeckPanel deckEditDeckPanel;

	[SerializeField]
	private GameObject tutorialControllableWindow;

	private PlayerDeckData editingDeckData;

	/// <summary>
	/// Static hand-off set by the deck select page before navigating here: the slot to pre-select,
	/// or -1 by default.
	/// </summary>
	public static int initialSelectedIndex
	{
		get;
		set;
	}

	public override string pageCode
	{
		get
		{
			return "ptg-b002";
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

	public override void SlideIn(System.Action onComplete = null)
	{
		base.SlideIn(onComplete);
		// The grid's scroll bar is shown only while the page is on screen and is hidden again
		// before sliding out.
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}

	public override void SlideOut(System.Action onComplete = null)
	{
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
		base.SlideOut(onComplete);
	}

	public override void Awake()
	{
		base.Awake();
		deckEditDeckPanel.SetOnClickIcon(OnClickDeckHeroIcon);
	}

	public override void InitAsync(Action onComplete)
	{
		editingDeckData = PlayerColiseumSingleDeckData.GetCurrentDeckData();
		// Only forward navigation reloads the panel from the current deck and applies the initial
		// selection.
		if (isForward)
		{
			deckEditDeckPanel.SetPlayerDeckData(editingDeckData);
			deckEditDeckPanel.InitSelectIcon(initialSelectedIndex);
		}
		base.InitAsync(onComplete);
	}

	public override void TermAsync(Action onComplete)
	{
		PlayerDeckData editedDeckData = deckEditDeckPanel.GetEditedDeckData();
		if (deckEditDeckPanel.isEdited)
		{
			// Edited decks that contain any hero with id 0 are not sent, and termination continues
			// without saving.
			if (!editedDeckData.playerHeroList.Exists((PlayerHeroData aPlayerHeroData) => aPlayerHeroData.id == 0L))
			{
				string json = editedDeckData.GetJson();
				// Success and failure both continue termination, so leaving the page never stalls
				// on a failed save.
				DeckServiceGenerated.New().SoloColiseumDeckUpdate(json, delegate
				{
					base.TermAsync(onComplete);
				}, delegate
				{
					base.TermAsync(onComplete);
				});
				return;
			}
		}
		base.TermAsync(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();
		if (ColiseumDeckHelper.isFromPvpMenu)
		{
			StartCoroutine(StartTutorialSequence());
		}
	}

	public override void Format()
	{
		// Removes any tutorial spotlight left by StartTutorialSequence before the base format
		// runs.
		SceneRoot.shieldManager.HideClearBoxSpotShield();
		base.Format();
	}

	protected override void OnSortParameterChange()
	{
		base.OnSortParameterChange();
		// A sort change clears the picked hero so the selection does not carry over to the
		// reordered grid.
		deckEditDeckPanel.pickedPlayerHeroData = null;
	}

	private IEnumerator StartTutorialSequence()
	{
		// Waits one frame before querying the tutorial state.
		yield return null;
		TutorialData.Code nextTutorial = PvPTutorialManager.instance.GetNextTutorialCode(true);
		if (nextTutorial != 0)
		{
			if (nextTutorial == TutorialData.Code.OnSoloColloseumTagFormation1)
			{
				// After the first formation tutorial finishes, the next code is queried again so
				// the second step can follow straight away.
				yield return StartCoroutine(PvPTutorialManager.instance.ShowTutorialIfNeededCo(nextTutorial));
				nextTutorial = PvPTutorialManager.instance.GetNextTutorialCode(true, nextTutorial);
			}
			if (nextTutorial == TutorialData.Code.OnSoloColloseumTagFormation2)
			{
				SceneRoot.shieldManager.ShowClearBoxSpotShield(null, tutorialControllableWindow);
			}
		}
	}

	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.OnClickHeroIcon(playerHeroGridIcon);
		deckEditDeckPanel.SelectIcon(playerHeroGridIcon);
		RefreshDisplay();
	}

	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
		PlayerHeroData playerHeroData = playerHeroGridIcon.playerHeroData;
		bool isInDeck = deckEditDeckPanel.IsInDeck(playerHeroData);
		playerHeroGridIcon.SetUsing(isInDeck);
		playerHeroGridIcon.SetFriend(false);
		playerHeroGridIcon.SetFlashing(false);
		// Precedence is: heroes already in the deck or not allowed in a deck or PvP deck are
		// heavily masked, otherwise the picked hero is marked, otherwise a hero whose tag partner
		// exists flashes.
		if (isInDeck || !playerHeroData.canAddDeck || !playerHeroData.canAddPvpDeck)
		{
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
		}
		else if (deckEditDeckPanel.IsPickedPlayerHero(playerHeroData))
		{
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Picked);
		}
		else if (deckEditDeckPanel.IsTagPartnerExists(playerHeroData))
		{
			playerHeroGridIcon.SetFlashing(true);
		}
	}

	private void OnClickDeckHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
	{
		// Clicks on deck slots use the same selection path as grid clicks but skip the base grid
		// handling.
		deckEditDeckPanel.SelectIcon(playerHeroGridIcon);
		RefreshDisplay();
	}
}
