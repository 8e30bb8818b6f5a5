/*
 * Page where the player edits the current regular deck beside a grid of owned heroes. On forward
 * entry it loads the current deck into the deck panel and preselects the slot given beforehand in
 * initialSelectedIndex. Taps on grid or deck icons go to the panel, followed by RefreshDisplay.
 * Each grid icon is masked, picked or flashing according to the panel's state and the active
 * quest's limits. On leaving, an edited deck is sent to the server as JSON, and the page exits
 * only after that reply.
 */
using System;
using Beltelio;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;

public class DeckEditPageScene : AbstractHeroGridPageScene
{
    [SerializeField]
    private DeckEditDeckPanel deckEditDeckPanel;

    private PlayerDeckData editingDeckData;

    public override string pageCode
    {
        get
        {
            return "dck-b002";
        }
    }

    public override string pageTitle
    {
        get
        {
            return "デッキ編成";
        }
    }

    /// <summary>
    /// Static so the previous page can set it before switching; the deck selection page passes -1
    /// when its edit button, not a hero icon, was used.
    /// </summary>
    public static int initialSelectedIndex { get; set; }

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
        editingDeckData = PlayerRegularDeckData.GetCurrentDeckData();
        // Panel data is reset only on forward entry, so returning to this page leaves the panel's
        // current contents in place.
        if (isForward)
        {
            deckEditDeckPanel.SetPlayerDeckData(editingDeckData);
            deckEditDeckPanel.InitSelectIcon(initialSelectedIndex);
        }
        StartCoroutine(WaitForSkipFrame(delegate
        {
            base.InitAsync(onComplete);
        }, 2));
    }

    public override void SetScrollBar()
    {
        // The scroll position is stored under a key built from the current page's title, so each
        // page restores its own position.
        ScrollBarHelper.GlobalKey = Singleton<SceneManager>.Instance.currentPageScene.pageTitle + " デッキ編成";
        SetScrollBarByContainer();
        if (Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null)
        {
            UIScrollView sceneScrollView = Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView;
            sceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
            sceneScrollView.OnScrollBar();
        }
    }

    public override void TermAsync(Action onComplete)
    {
        // An unedited deck skips the update request; otherwise the base teardown waits for the
        // server callback, so the page does not leave before the save returns.
        if (deckEditDeckPanel.isEdited)
        {
            string json = deckEditDeckPanel.GetEditedDeckData().GetJson();
            DeckServiceGenerated.New().DeckUpdate(json, delegate
            {
                base.TermAsync(onComplete);
            });
        }
        else
        {
            base.TermAsync(onComplete);
        }
    }

    protected override void OnSortParameterChange()
    {
        base.OnSortParameterChange();
        // Changing the sort clears the hero picked in the deck panel, then restores the scroll
        // bar.
        deckEditDeckPanel.pickedPlayerHeroData = null;
        SetScrollBar();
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
        // isOverRarity marks a hero above the quest's rarity cap and isWrongAttribute a hero of the wrong attribute;
        // a quest value of zero means no limit.
        bool isOverRarity = false;
        bool isWrongAttribute = false;
        if (!SceneRoot.sectionDataManager.battleSectionData.playerQuestData.isNull)
        {
            PlayerQuestData playerQuestData = SceneRoot.sectionDataManager.battleSectionData.playerQuestData;
            isOverRarity = playerQuestData.maxRarity != 0 && playerHeroData.rarity > playerQuestData.maxRarity;
            isWrongAttribute = (playerQuestData.allowedHeroAttribute != 0 && playerQuestData.allowedHeroAttribute != playerHeroData.heroAttribute);
        }
        // Masking takes priority: a hero already in the deck, not addable, or outside the quest
        // limits is heavily masked even if picked. Otherwise a picked hero shows as picked, and
        // only unpicked heroes with a tag partner flash.
        if (isInDeck || !playerHeroData.canAddDeck || isOverRarity || isWrongAttribute)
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
