/*
 * Hero selection page for editing the current coliseum tag deck, with a hero grid beside a
 * DeckEditDeckPanel that holds the deck. A click on a grid icon or a deck icon goes through
 * DeckEditDeckPanel.SelectIcon and then RefreshDisplay, which restyles the grid icons through
 * UpdatePlayerHeroGridIcon. On leaving, edits are sent with ColiseumDeckUpdate before the base
 * termination. During the PvP tutorial, a spot shield highlights tutorialControllableWindow.
 */
using Niku.Models.Data;
using Niku.Service;
using System;
using System.Collections;
using UnityEngine;

public class PVPDeckHeroSelectPageScene : AbstractHeroGridPageScene
{
	[SerializeField]
	private DeckEditDeckPanel deckEditDeckPanel;

	[SerializeField] 
	private GameObject tutorialControllableWindow;

	private PlayerDeckData editingDeckData;
	
	/// <summary>
	/// Static value set by PVPDeckSelectPageScene before it navigates here; it picks the initially
	/// selected deck slot and is -1 when no slot was chosen.
	/// </summary>
	public static int initialSelectedIndex { get; set; }

	public override string pageCode
	{
		get { return "ptg-a002"; }
	}

	public override string pageTitle
	{
		get { return "コロシアム編成"; }
	}

	public override string pageSubTitle
	{
		get { return "タッグ"; }
	}

	public override void SlideIn(Action onComplete = null)
	{
		base.SlideIn(onComplete);
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}

	public override void SlideOut(Action onComplete = null)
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
		editingDeckData = PlayerColiseumTagDeckData.GetCurrentDeckData();
		
		// The deck panel is loaded only on forward navigation, so returning from a later page
		// keeps the in-progress edit.
		if (isForward)
		{
			deckEditDeckPanel.SetPlayerDeckData(editingDeckData);
			deckEditDeckPanel.InitSelectIcon(initialSelectedIndex);
		}

		base.InitAsync(onComplete);
	}
	
	public override void TermAsync(Action onComplete)
	{
		var playerDeckData = deckEditDeckPanel.GetEditedDeckData();

		if (deckEditDeckPanel.isEdited)
		{
			var deckJsonString = playerDeckData.GetJson();

			// The success and error callbacks both continue to base.TermAsync, so the page is left
			// even if the update fails.
			DeckServiceGenerated.New().ColiseumDeckUpdate(deckJsonString,
														   response => base.TermAsync(onComplete),
														   response => base.TermAsync(onComplete));
		}
		else
		{
			base.TermAsync(onComplete);
		}
	}

	public override void StartScene()
	{
		base.StartScene();

		if (ColiseumDeckHelper.isFromPvpMenu)
			StartCoroutine(StartTutorialSequence());
	}

	public override void Format()
	{
		// Removes any tutorial shield left by StartTutorialSequence.
		SceneRoot.shieldManager.HideClearBoxSpotShield();
		base.Format();
	}

	protected override void OnSortParameterChange()
	{
		base.OnSortParameterChange();
		// A change of sort order drops the currently picked hero.
		deckEditDeckPanel.pickedPlayerHeroData = null;
	}

	private IEnumerator StartTutorialSequence()
	{
		// Waits one frame before asking the tutorial manager for the next step.
		yield return null;

		TutorialData.Code nextTag = PvPTutorialManager.instance.GetNextTutorialCode (false);

		if (nextTag != TutorialData.Code.None)
		{
			// The Formation1 tutorial is played to the end, then the next code is requested
			// relative to it, so Formation2 can follow in the same visit.
			if (nextTag == TutorialData.Code.OnColloseumTagFormation1)
			{
				yield return StartCoroutine(PvPTutorialManager.instance.ShowTutorialIfNeededCo(nextTag));
				nextTag = PvPTutorialManager.instance.GetNextTutorialCode (false, nextTag);
			}

			if (nextTag == TutorialData.Code.OnColloseumTagFormation2)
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

		var playerHeroData = playerHeroGridIcon.playerHeroData;
		var isUsing = deckEditDeckPanel.IsInDeck(playerHeroData);

		playerHeroGridIcon.SetUsing(isUsing);
		playerHeroGridIcon.SetFriend(false);
		playerHeroGridIcon.SetFlashing(false);

		// Order of precedence: heroes already in the deck, or barred from decks or from PvP decks,
		// are heavily masked; otherwise the picked hero is marked; otherwise a hero with a tag
		// partner flashes.
		if (isUsing || !playerHeroData.canAddDeck || !playerHeroData.canAddPvpDeck)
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
		deckEditDeckPanel.SelectIcon(playerHeroGridIcon);
		RefreshDisplay();
	}
}
