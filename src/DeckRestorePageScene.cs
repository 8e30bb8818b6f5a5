/*
 * Shows the player's regular decks in a page container, plus a separate panel holding the deck to
 * restore for the current stage. InitAsync takes the restore deck from the
 * QuestClearDeckApiManager cache for the stage, or fetches it with QuestClearDeck and caches it; a
 * coroutine then fills the pages. The OK button checks the restore deck, selects the current
 * page's deck on the server, and then updates it with the restore deck's heroes, unless they
 * already match, before going back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using UnityEngine;

public class DeckRestorePageScene : PageSceneRoot
{
	private const string UpdateDeckErrorMessageTitle = "エラー";
	private const string UpdateDeckErrorMessageBody = "前回使用デッキに含まれる超人を\n所有していません。";

	public class SceneParams : WindowSceneRoot.SceneParamsBase
	{
		public PlayerQuestData playerQuestData;
	}

	[SerializeField]
	private PageContainer pageContainer;
	[SerializeField]
	private EditDeckRestoreDeckPanel deckRestorePanel;

	private const string ButtonSpriteName = "btn_red_l_bg";
	private const string GrayoutButtonSpriteName = "btn_bgOff";
	[SerializeField]
	private UISprite okButtonSprite;
	[SerializeField]
	private UIButton okButton;
	[SerializeField]
	private ButtonAnimationSwitch okButtonAnimationSwitch;

	private PlayerQuestData playerQuestData;
	private PlayerStageData playerStageData;
	private DeckRestoreResponse deckRestoreResponse;
	private List<EditDeckRestoreDeckPanel> playerDeckPanelList = new List<EditDeckRestoreDeckPanel>();
	private List<PlayerHeroData> playerHeroDatas = new List<PlayerHeroData>();

	public enum TitleDeckImageType
	{
		None,
		lastDeck,
		clearDeck,
	}

	private const string UseLastDeckBattleDeckSpriteName = "btn_oldDeck";
	private const string UseClearDeckBattleDeckSpriteName = "btn_clearDeck";
	private const string UseLastDeckRestoreSpriteName = "ttl_lastDeck";
	private const string UseClearDeckRestoreSpriteName = "ttl_clrDeck";

	public override string pageCode { get { return "dck-a002"; } }
	public override System.Type defaultGroupScene { get { return typeof(HeroGroupScene); } }
	public override System.Type defaultTransitionSource { get { return typeof(HeroMenuPageScene); } }
	public override string pageTitle { get { return "デッキ復元"; } }
	/// <summary>
	/// The panel at the container's current page index. It is valid only after InitAsyncExecute has
	/// filled playerDeckPanelList.
	/// </summary>
	private EditDeckRestoreDeckPanel currentBattleDeckPanel { get { return playerDeckPanelList[pageContainer.currentPageIndex]; } }
	private QuestClearDeckApiManager questClearDeckApiManager { get { return QuestClearDeckApiManager.instance; } }

	/// <summary>
	/// Reads the battle section data and returns None if the quest or stage is missing. For a Wars
	/// tower quest it gives lastDeck while the stage clear flag is unset; otherwise it gives
	/// lastDeck until the quest is all cleared. In every other case it gives clearDeck.
	/// </summary>
	private static TitleDeckImageType GetDeckSpriteType()
	{
		PlayerQuestData playerQuestData = SceneRoot.sectionDataManager.battleSectionData.playerQuestData;
		PlayerStageData playerStageData = SceneRoot.sectionDataManager.battleSectionData.playerStageData;

		if(playerQuestData == null || playerStageData == null)
		{
			return TitleDeckImageType.None;
		}

		TitleDeckImageType spriteType = TitleDeckImageType.clearDeck;

		if(playerQuestData.isWarsTower)
		{
			if( ! playerStageData.GetStageIdInClearFlag()){
				spriteType = TitleDeckImageType.lastDeck;
			}
		}
		else
		{
			if( ! playerQuestData.isSigleQuestAllClear){
				spriteType = TitleDeckImageType.lastDeck;
			}
		}

		return spriteType;
	}

	/// <summary>
	/// true returns the restore-page title names and false returns the battle deck button names. A
	/// None type returns an empty string.
	/// </summary>
	public static string GetRestoreSpriteName(bool isDeckRestorePageScene) {
		string lastDeckName  = isDeckRestorePageScene? UseLastDeckRestoreSpriteName : UseLastDeckBattleDeckSpriteName;
		string clearDeckName = isDeckRestorePageScene? UseClearDeckRestoreSpriteName : UseClearDeckBattleDeckSpriteName;

		switch(GetDeckSpriteType())
		{
		case TitleDeckImageType.clearDeck:
			return clearDeckName;
		case TitleDeckImageType.lastDeck:
			return lastDeckName;
		}

		return string.Empty;

	}

	public override void InitAsync(System.Action onComplete)
	{
		playerQuestData = SceneRoot.sectionDataManager.battleSectionData.playerQuestData;
		playerStageData = SceneRoot.sectionDataManager.battleSectionData.playerStageData;

		// The cached response is keyed by stage id, so returning to the same stage skips the
		// server call.
		deckRestoreResponse = QuestClearDeckApiManager.instance.GetResponseData (playerStageData.stageId);

		if (deckRestoreResponse == null) {
			DeckServiceGenerated.New ().QuestClearDeck (playerStageData.stageId, delegate(DeckRestoreResponse response) {
				deckRestoreResponse = response;
				playerHeroDatas = response.questDeck.playerHeroList;
				QuestClearDeckApiManager.instance.SaveApiCallInfomation(playerStageData.stageId, response);
				StartCoroutine (InitAsyncExecute (onComplete));
			});
		} else {
			playerHeroDatas = deckRestoreResponse.questDeck.playerHeroList;
			StartCoroutine (InitAsyncExecute (onComplete));
		}
	}

	private IEnumerator InitAsyncExecute(System.Action onComplete)
	{
		playerDeckPanelList.Clear();

		// Page objects exist only after generation completes, so pageList is read after this wait.
		yield return StartCoroutine(pageContainer.WaitForGeneratePageComplete());

		foreach(GameObject page in pageContainer.pageList)
		{
			playerDeckPanelList.Add(page.GetComponent<EditDeckRestoreDeckPanel>());
		}

		List<PlayerDeckData> regularPlayerDeckDataList = PlayerRegularDeckData.GetPlayerDeckDataList();

		// 各ページの構成
		{
			for(int i = 0; i < playerDeckPanelList.Count; i++)
			{
				// In a looping container, page i shows deck i-1 wrapped by CustomModulo, and
				// currentPageIndex below is shifted by +1 to match. Example: current deck index 0
				// maps to page 1.
				int correspondIndex = pageContainer.IsFlickableLoop ? (i - 1).CustomModulo (regularPlayerDeckDataList.Count) : i;
				EditDeckRestoreDeckPanel deckRestorePanel = playerDeckPanelList[i];
				PlayerDeckData playerDeckData = regularPlayerDeckDataList[correspondIndex];
				deckRestorePanel.SetPlayerDeckData(playerDeckData);
			}
		}

		int currentDeckIndex = PlayerRegularDeckData.currentDeckIndex;
		int currentPageIndex = pageContainer.IsFlickableLoop ? currentDeckIndex + 1 : currentDeckIndex;

		// The restore panel is filled only when the response lists heroes. Its deck id is taken
		// from the panel at the container's index at this moment.
		if (playerHeroDatas.Count != 0) {
			PlayerDeckData playerDeckData = new PlayerDeckData ();
			playerDeckData.id = currentBattleDeckPanel.playerDeckData.deckId;
			playerDeckData.playerHeroIds = new List<long> (playerHeroDatas.Select(p => p.id));
			// true makes the panel show the title sprite instead of a deck name.
			deckRestorePanel.SetPlayerDeckData (playerDeckData, true);
		}

		pageContainer.SetCurrentPage(playerDeckPanelList[currentPageIndex].gameObject, false);

		UpdateStartButton ();

		base.InitAsync(onComplete);
	}

	public void OnClickOkButton()
	{
		// Captured before the asynchronous DeckSelect, so the callback uses the deck that was
		// current when OK was pressed.
		PlayerDeckData playerDeckData = currentBattleDeckPanel.playerDeckData;

		//このデッキのデータがクリアデッキ ではない時デッキ復元updateApiがエラーとなるのでチェック
		if (!questClearDeckApiManager.CanUpdateDeck (deckRestorePanel.playerDeckData.playerHeroIds)) {
			MessageWindowScene.Open (UpdateDeckErrorMessageTitle, UpdateDeckErrorMessageBody, new Button.Params ("OK"));
			return;
		}

		DeckServiceGenerated.New().DeckSelect(playerDeckData.deckId, (Niku.Models.Data.Response.DeckSelectResponse response) => {
			CallDeckUpdate(playerDeckData);
		});
	}

	private void CallDeckUpdate(PlayerDeckData playerDeckData)
	{
		if (questClearDeckApiManager.CanUpdateDeck (playerDeckData.playerHeroIds))
		{
			// The restore deck takes the id of the selected page deck, so the update is written to
			// that deck.
			deckRestorePanel.playerDeckData.id = playerDeckData.id;

			List<long> currentListA = playerDeckData.playerHeroIds;

			// When the restore heroes equal the page deck's, no update is sent and the page simply
			// goes back.
			if (questClearDeckApiManager.IsEqual (deckRestorePanel.playerDeckData.playerHeroIds, currentListA)) {
				BackPageScene ();
			} else {
				DeckServiceGenerated.New ().DeckUpdate (deckRestorePanel.playerDeckData.GetJson(), delegate(DeckUpdateResponse res) {
					Debug.Log ("<color=red>------------------------</color>update api call<color=red>------------------------</color>");
					BackPageScene ();
				});
			}
		}
	}

	//==============================================
	private void UpdateStartButton()
	{
		// When the check fails, the button is greyed and its animation switched off, and its scale
		// is set back to one so it stays at its resting size.
		if (questClearDeckApiManager.CanUpdateDeck (deckRestorePanel.playerDeckData.playerHeroIds)) {
			okButtonSprite.spriteName = ButtonSpriteName;
			okButtonAnimationSwitch.enabled = true;
		} else {
			okButtonSprite.spriteName = GrayoutButtonSpriteName;
			okButtonAnimationSwitch.enabled = false;
			okButton.gameObject.transform.localScale = Vector3.one;
		}
	}
}
