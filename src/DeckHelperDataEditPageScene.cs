/*
 * Lets the player pick which hero is used as the deck helper. InitWithParam takes the starting
 * hero from SceneParams, remembers its id and shows it in DeckHelperDataPanel. Clicks in the
 * inherited hero grid or in the panel change the panel's selected icon. When the page is left by
 * going back or by termination, an update request is sent only if the panel's hero id differs from
 * the remembered one. When six-star mode is off, rarity-6 heroes are masked and clicks on them are
 * ignored.
 */
using UnityEngine;
using Niku.Service;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using System;
using Holoville.HOTween;
using Beltelio;

public class DeckHelperDataEditPageScene :AbstractHeroGridPageScene {
	/// <summary>
	/// Built by the caller; the field initializer is always overwritten by the constructor.
	/// </summary>
	public class SceneParams {
		public PlayerHeroData playerHeroData;
		public bool isSixStarHelperEditMode = true; 
		public SceneParams(PlayerHeroData playerHeroData,bool isSixStarHelperEditMode) {
			this.playerHeroData = playerHeroData;
			this.isSixStarHelperEditMode = isSixStarHelperEditMode;
		}
	}
	[SerializeField]
	private DeckHelperDataPanel deckHelperDataPanel;
	private PlayerHeroData playerHeroData;
	private bool isSixStarHelperEditMode;
	/// <summary>
	/// Hero id captured in InitWithParam and compared with currentDeckId to decide whether an
	/// update request is needed.
	/// </summary>
	private long beforePlayerHeroId;
	public override string pageCode {
		get {
			return "spt-c001";
		}
	}
	public override string pageTitle {
		get {
			return "デッキ編成";
		}
	}

	/// <value><c>true</c> if is edited; otherwise, <c>false</c>.</value>
	bool isEdited {
		get {
			// Example: start at 100 and pick 200, and this is true; pick 100 again, and it is
			// false and no request is sent.
			return beforePlayerHeroId != currentDeckId;
		}
	}

	long currentDeckId {
		// Read from the panel's icon, so it follows every SelectIcon call on the panel.
		get { return deckHelperDataPanel.playerHeroGridIcon.playerHeroData.id; }
	}
	public override void SlideIn(Action onComplete = null) {
		base.SlideIn(onComplete);
		// The scroll bar is shown only while the page is on screen, and is hidden before the base
		// slide-out runs.
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
	}
	public override void SlideOut(Action onComplete = null) {
		heroGridContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
		base.SlideOut(onComplete);
	}
	public override void Awake() {
		base.Awake();
		// Clicks on the panel's own icon go to OnClickDeckHeroIcon, which skips the IsIgnore
		// check.
		deckHelperDataPanel.SetOnClickIcon(OnClickDeckHeroIcon);
	}
	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);
		// An `as` cast: a parameter of another type gives null, and the next line then throws
		// NullReferenceException.
		var param = sceneParam as SceneParams;
		this.playerHeroData = param.playerHeroData;
		this.isSixStarHelperEditMode = param.isSixStarHelperEditMode;
		beforePlayerHeroId = playerHeroData.id;

        deckHelperDataPanel.SetPlayerDeckData(playerHeroData);
	}
	public override void BackPageScene() {
		if (!isEdited) {
			base.BackPageScene();
		} else {
			// Navigation is passed as the callback, so leaving waits for the request to return,
			// whether it succeeds or fails.
			CallDeckHelperUpdateApi(base.BackPageScene);
		}
	}
	public override void TermAsync(Action onComplete) {
		if (isEdited) {
			// On termination the request is fired with no callback, and TermAsync goes on without
			// waiting for it.
			CallDeckHelperUpdateApi(null);
		}
		base.TermAsync(onComplete);
	}
	protected override void OnSortParameterChange() {
		base.OnSortParameterChange();
		// Sorting drops the picked hero, then reapplies the saved scroll position.
		deckHelperDataPanel.pickedPlayerHeroData = null;
		SetScrollBar();
	}
	protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon) {
		// Heroes excluded by IsIgnore do not respond to clicks.
		if (IsIgnore(playerHeroGridIcon.playerHeroData)) {
			return;
		}
		base.OnClickHeroIcon(playerHeroGridIcon); 
		deckHelperDataPanel.SelectIcon(playerHeroGridIcon);
		playerHeroData = playerHeroGridIcon.playerHeroData;
		RefreshDisplay();
	}
	protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon) {
		base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);
		var player = playerHeroGridIcon.playerHeroData;
		var isInDeck = deckHelperDataPanel.IsInDeck(player);

		playerHeroGridIcon.SetUsing(isInDeck);
		playerHeroGridIcon.SetFriend(false);		//非表示になるように変更
		
		// Heroes already in the deck, not addable, or ignored are masked heavily. Otherwise the
		// panel's picked hero is marked Picked. Any other icon keeps the state set by the base
		// class.
		if(isInDeck || !player.canAddDeck || IsIgnore(player)) {
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);
		} else if(deckHelperDataPanel.IsPickedPlayerHero(playerHeroGridIcon.playerHeroData)) {
			playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Picked);
		}
	}
	
	public override void SetScrollBar() {
		// The key joins the current page's title with a fixed suffix, so the scroll position is
		// stored per page in ScrollBarHelper's dictionary.
		ScrollBarHelper.GlobalKey = Singleton<SceneManager>.Instance.currentPageScene.pageTitle + " フレンド使用超人編成";
		SetScrollBarByContainer();
		if (Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null) {
			var scrollView = Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView;
			scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
			scrollView.OnScrollBar();
		}
	}

	private bool IsIgnore(PlayerHeroData playerHeroData) {
		// Excludes rarity 6 only when six-star mode is off.
		return !isSixStarHelperEditMode && playerHeroData.rarity == 6;
	}

	void CallDeckHelperUpdateApi(Action callback = null) {
        // The current id goes into the second argument position with 0 in the first. Six-star mode
        // swaps them: for id 200, that is (0, 200) versus (200, 0).
        var deckData = deckHelperDataPanel.GetEditedHelperDeckData(0, currentDeckId);
        string jsonString = deckData.GetJson();
		if (isSixStarHelperEditMode) {
            deckData = deckHelperDataPanel.GetEditedHelperDeckData(currentDeckId, 0L);
            jsonString = deckData.GetJson();
		}
		// Both the success and failure handlers run the same callback, so the caller goes on
		// whatever the result.
		DeckServiceGenerated.New().DeckHelperUpdate(jsonString,
			/*OnSuccess=*/(DeckHelperUpdateResponse _) => {
			callback.Call();
		},
		/* OnFailure */(ErrorData _) => {
			callback.Call();
		});
	}
    
	void OnClickDeckHeroIcon(PlayerHeroGridIcon playerHeroGridIcon) {	
		// Unlike a grid click, this leaves the playerHeroData field unchanged.
		deckHelperDataPanel.SelectIcon(playerHeroGridIcon);
		RefreshDisplay();
	}
}
