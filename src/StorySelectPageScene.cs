/*
 * Shows comics of the current episode type four per shelf in bookListContainer. Clicking a book
 * opens its shelf through containerHelper and fills stageListContainer with that comic's stages.
 * selectedComicId and selectedColumnIndex are -1 while nothing is open, and
 * containerHelper.isLockDisplay tells whether a shelf is open. Scroll positions live in
 * ScrollBarHelper under GlobalKey: the page title for the shelf list, and title plus 漫画 plus comic
 * id for a stage list. ChangeGlobalKey must therefore run before SaveScroll or LoadScroll.
 * Choosing a stage hands off to BattleSelectHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Niku;
using Niku.Models.Data;
using UnityEngine;
using Beltelio.Scene;


public class StorySelectPageScene : PageSceneRoot {

	/// <summary>
	/// 本棚群
	/// </summary>
	[SerializeField]
	ListContainer bookListContainer;

	/// <summary>
	/// ステージリスト かならずbookListContainerの下に配置すること!!!!!
	/// </summary>
	[SerializeField]
	ListContainer stageListContainer;

	/// <summary>
	/// 本棚ContainerのHelperScript
	/// </summary>
	[SerializeField]
	BookListContainerHelper containerHelper;

	/// <summary>
	/// キャンペーン名を表示するLabel
	/// </summary>
	[SerializeField]
	UILabel campaignLabel;

	/// <summary>
	/// 背景画像
	/// </summary>
	[SerializeField]
	UISprite backgroundSprite;

	/// <summary>
	/// 表示を変更した際に再生するSequence
	/// </summary>
	Sequence campaignSequence;

	/// <summary>
	/// 演出実行中かどうか
	/// </summary>
	bool isAnimating = false;

	/// <summary>
	/// Shelves in row order; each index equals that shelf's columnIndex.
	/// </summary>
	List<BookShelfListItem> bookShelfListItems = new List<BookShelfListItem>();

	List<BookItem> bookListItems = new List<BookItem>();

	/// <summary>
	/// -1 means no book is selected and no shelf is open.
	/// </summary>
	int selectedComicId = -1;
	int selectedColumnIndex = -1;

	#region 基底クラスPageSceneの抽象メソッド




	public override string pageCode {
		get {
			return "qst-a001";
		}
	}

	public override Type defaultGroupScene {
		get {
			return typeof(BattleGroupScene);
		}
	}

	public override Type defaultTransitionSource {
		get {
			return typeof(BattleMenuPageScene);
		}
	}

	public override string pageTitle {
		get {
			return battleSectionData.episodeType.GetName();
		}
	}

	public override List<string> requierdAssetBundleNames {
		get {
			// The HashSet drops duplicate header names across episodes.
			var assetNames = new HashSet<string>();
			var playerEpisodeData = PlayerEpisodeData.GetDataListByType(battleSectionData.episodeType);

			playerEpisodeData.ForEach(aData => {
				assetNames.Add(AssetNameHelper.GetEpisodeHeaderName(aData.episodeId));
			});

			return assetNames.ToList();
		}
	}

	#endregion

	#region Local properties
	BattleSectionData battleSectionData {
		get { return SceneRoot.sectionDataManager.battleSectionData; }
	}

	bool isKinnikumanFirst {
		get {
			var sectionData = SceneRoot.sectionDataManager.battleSectionData;
			return sectionData.episodeType == EpisodeData.Type.KinnikuMan;
		}
	}

	bool isKinnikumanSecond {
		get {
			var sectionData = SceneRoot.sectionDataManager.battleSectionData;
			return sectionData.episodeType == EpisodeData.Type.KinnikuMan2nd;
		}
	}

	/// <summary>
	/// Rebuilt on each access. Any episode type other than the first series selects the
	/// second-series comics.
	/// </summary>
	List<ComicData> comicData {
		get {
			return ComicData.GetDataList().FindAll(aData => {
				return (isKinnikumanFirst) ? aData.isKinnikumanFirst : aData.isKinnikumanSecond;
			});
		}
	}
	#endregion

	public override void InitWithParam(object sceneParam) {
		Debug.Log(this.name + " sceneParam=" + sceneParam);

		BattleSelectHelper.InitSceneParam(sceneParam);

		base.InitWithParam(sceneParam);
	}

	public override void StartScene() {
		base.StartScene();

		// Returning from a later page keeps the current layout and only makes the stage widget
		// visible.
		if (!isForward) {
			containerHelper.alpha = 1;
			return;
		}

		// Forward entry starts closed with no selection before the shelves are rebuilt.
		selectedComicId = -1;
		selectedColumnIndex = -1;
		containerHelper.SetRealPosition();

		var isAutoSelectComicData = battleSectionData.currentComicData != null;//ステージクリア後自動選択する場合true

		// SetScrollBar runs after any auto-select, so the stage key uses the selected comic id.
		UpdateBookDisplay(autoSelect : isAutoSelectComicData, onComplete: () => {
			SetScrollBar();
		});
	}

	public override void OnDestroy() {
		SceneRoot.shieldManager.HideClearSuperShield();

		base.OnDestroy();

		if (campaignSequence != null) {
			HOTween.Kill(campaignSequence);
		}
	}

	public override void OnPressBackKey() {
		// An open shelf is closed before the base handling runs.
		if (containerHelper.isLockDisplay) {
			containerHelper.MoveToTargetObject();
		}

		base.OnPressBackKey();
	}







	/// <summary>
	/// 本棚の一覧を更新する
	/// 書籍データを追加して、listContainer.AddでListItemを作りなおしている
	/// </summary>
	void UpdateBookDisplay(bool autoSelect = false, System.Action onComplete = null) {
		bookListContainer.Clear();

		var comicDataList = comicData;

		int bookShelfCounter = 0;
		int bookCounter = 0;
		int bookMaxCount = comicDataList.Count;

		bookShelfListItems = new List<BookShelfListItem>(); 

		List<ComicData> aComicDataList = new List<ComicData>();

		// i advances only inside the inner loop, and each pass fills one shelf with up to four
		// comics. If the remaining comics are all skipped, the pass still adds a shelf with no
		// books.
		for (int i = 0; i < comicDataList.Count; ) {
			aComicDataList = new List<ComicData>();
			for (int j = 0; j < 4 && i < comicDataList.Count; j++) {
				// Closed comics, or comics without stages, are skipped without using a slot,
				// because j-- cancels the loop's j++. For example, A, B (closed), C, D, E gives
				// the first shelf A, C, D, E.
				if ( !comicDataList [i].IsOpen () || comicDataList [i].playerStageDataList.Count == 0) {
					j--;
					i++;
					continue;
				}
				bookCounter++;
				aComicDataList.Add(comicDataList[i++]);
			}

			bool showDefaultComic = false;
			// bookMaxCount also counts skipped comics, so empty slots are hidden only once every
			// comic has been placed. With 6 open comics, the second shelf holds 2 and hides its
			// last 2 slots. If any comic was skipped, empty slots show default comics instead.
			if (bookCounter >= bookMaxCount) {
				showDefaultComic = true;
			}

			List<BookShelfListItem> upperBookShelf = new List<BookShelfListItem>();
			// bookShelfCounter equals the shelf count here, so this collects the last one to three
			// shelves, nearest first. Adding shelf 5 gives shelves 4, 3, 2.
			if (bookShelfListItems.Count == 1) {
				upperBookShelf.Add(bookShelfListItems[0]);
			} else if (bookShelfListItems.Count == 2) {
				upperBookShelf.Add(bookShelfListItems[bookShelfCounter - 1]);
				upperBookShelf.Add(bookShelfListItems[bookShelfCounter - 2]);
			} else if (bookShelfListItems.Count > 2) {
				upperBookShelf.Add(bookShelfListItems[bookShelfCounter - 1]);
				upperBookShelf.Add(bookShelfListItems[bookShelfCounter - 2]);
				upperBookShelf.Add(bookShelfListItems[bookShelfCounter - 3]);
			}

			var itemParam = new BookShelfListItem.ItemParam(
				                aComicDataList,
				                bookShelfCounter++,
				                OnClickListItem,
				                showDefaultComic,
				                upperBookShelf
			                );

			var listItemParam = new ListItemParam(itemParam);
			bookShelfListItems.Add(bookListContainer.Add<BookShelfListItem>(listItemParam));
		}

		//上3つに満たない場合はデフォルトのコミックを追加する
		for (int i = bookShelfCounter; i < 3; i++) {

			aComicDataList = new List<ComicData>();
			// Padding shelves carry no comics and no upper shelves.
			var itemParam = new BookShelfListItem.ItemParam(
				                aComicDataList,
				                i,
				                OnClickListItem,
				                false,
				                null
			                );
			var listItemParam = new ListItemParam(itemParam);
			bookShelfListItems.Add(bookListContainer.Add<BookShelfListItem>(listItemParam));
		}

		// Reopens the shelf holding battleSectionData.currentComicData by simulating a click;
		// nothing happens if no shelf holds it.
		if (autoSelect) {
			var comicId = battleSectionData.currentComicData.id;
			var autoSelectShelf = bookShelfListItems.Find(anItem => anItem.isExistsComicId(comicId));
			if (autoSelectShelf != null) {
				var bookItem = autoSelectShelf.GetBookItemByComicId(comicId);
				OnClickListItem(autoSelectShelf, bookItem);
			}
		}

		SetBackground(bookShelfListItems.Count);

		onComplete.Call();
	}


	/// <summary>
	/// キャンペーンの表示・ステージの一覧を更新する
	/// </summary>
	IEnumerator UpdateStageDisplay(ComicData comicData) {
		// Blocks book clicks and back navigation until the fade-in completes.
		isAnimating = true;

		campaignLabel.text = this.GetCampaignLabel(comicData);

		//ステージ一覧をフェードアウトさせる
		yield return HOTween.To(stageListContainer.panel, SlideInOutDuration, new TweenParms().Prop ("alpha", 0)).WaitForCompletion();

		stageListContainer.Clear();
		yield return YieldInstructionCache.WaitForEndOfFrame;

		//ステージ一覧を再生成する
		foreach (var playerStageData in comicData.playerStageDataList) {
			var listItemParam = new ListItemParam(playerStageData, OnClickStageListItem);
			listItemParam.onClickButton1 = BattleSelectHelper.OnClickStageListItemRewardButton;
			stageListContainer.Add<StageListItem>(listItemParam);
		}

		// The list starts scrolled to the top and invisible, then fades in.
		stageListContainer.scrollView.ResetPosition();
		stageListContainer.panel.alpha = 0;

		HOTween.To(stageListContainer.panel, SlideInOutDuration, new TweenParms().Prop ("alpha", 1).OnComplete(() => {
			isAnimating = false;
		}));

		// Scroll is restored as soon as the fade-in starts, not after it ends.
		ChangeGlobalKey(containerHelper.isLockDisplay);
		LoadScroll(containerHelper.isLockDisplay);
	}

	/// <summary>
	/// 開催されているキャンペーンの名前を取得する
	/// </summary>
	string GetCampaignLabel(ComicData comicData) {
		string campaignLabel = string.Empty;
		var questSubEventDataList = comicData.GetQuestSubEventDataList();

		// Each label is prefixed with a space. An empty result keeps the campaign label hidden in
		// OnClickListItem.
		questSubEventDataList.ForEach(aData => {
			campaignLabel += " " + aData.labelText;
		});

		return campaignLabel;
	}

	/// <summary>
	/// 背景のサイズを指定する
	/// </summary>
	void SetBackground(int bookShelfCount = 3) {
		// 上下分
		var offset = Screen.height * 2;
		// Fewer than 3 shelves count as 3. With screen height 1136 and 5 shelves: offset is 2272,
		// base is 1125, height is 5669, and the sprite is raised by 2272.
		var baseHeight = Mathf.Max(3, bookShelfCount) * 225;//画面上半分余裕を持たせる・なお、本棚間隔は225 x 巻数

		var height = baseHeight + (offset * 2);

		backgroundSprite.SetDimensions(780, height);
		backgroundSprite.transform.localPosition = new Vector3(0, offset, 0);
	}


	#region スクロールバーのロード・セーブやDifine処理
	/// <summary>
	/// スクロールバーを保存する
	/// </summary>
	void SaveScroll (bool isLockDisplay){
		// Uses the stage list's view while a shelf is open and the page's view otherwise, under
		// whatever GlobalKey is current.
		UIScrollView scrollView = isLockDisplay ? stageListContainer.scrollView : SceneScrollView;
		ScrollBarHelper.Instance.SaveScrollToDict (ScrollBarHelper.GlobalKey , scrollView.verticalScrollBar.value  );
	}

	/// <summary>
	/// スクロールバーをロードする
	/// </summary>
	void LoadScroll (bool isLockDisplay){
		UIScrollView scrollView = isLockDisplay ? stageListContainer.scrollView : SceneScrollView;
		// OnScrollBar applies the bar value to the view's position.
		scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue( ScrollBarHelper.GlobalKey );
		scrollView.OnScrollBar ();
	}

	/// <summary>
	/// GlobalKeyを変更する
	/// </summary>
	void ChangeGlobalKey(bool isLockDisplay) {
		if (isLockDisplay) {
			ScrollBarHelper.GlobalKey = SceneManager.Instance.currentPageScene.pageTitle + "漫画" + selectedComicId;//指定の本棚からコミック番号を指定
		} else {
			ScrollBarHelper.GlobalKey = SceneManager.Instance.currentPageScene.pageTitle;//エピソード名指定の本棚一覧からコミック番号を指定
		}
	}

	/// <summary>
	/// GlobalKeyから記録されているスクロールバーのポジション情報を取得する
	/// </summary>
	public override void SetScrollBar() {
		//メモリにSave・Loadする
		ScrollBarHelper.GlobalKey = SceneManager.Instance.currentPageScene.pageTitle;
		// Restores both views from their keys. The stage key uses selectedComicId as it is now,
		// which is -1 when nothing is selected.
		UIScrollView scrollView = SceneManager.Instance.currentPageScene.SceneScrollView;
		scrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue( SceneManager.Instance.currentPageScene.pageTitle );

		scrollView.OnScrollBar ();

		//指定コミックのステージ一覧
		UIScrollView stageScrollView = stageListContainer.scrollView;
		stageScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue( SceneManager.Instance.currentPageScene.pageTitle + "漫画" +  selectedComicId );
		stageScrollView.OnScrollBar ();
	}
	#endregion




	#region 汎用メソッド
	/// <summary>
	/// 戻る
	/// </summary>
	public override void BackPageScene() {
		// Ignored while the stage list is fading.
		if (isAnimating) {
			return;
		}

		// With a shelf open, back closes it by clicking the selected book again instead of leaving
		// the page.
		if (selectedColumnIndex != -1 && selectedComicId != -1) {
			var bookShelf = bookShelfListItems [selectedColumnIndex];
			var bookItem = bookShelf.GetBookItemByComicId (selectedComicId);
			OnClickListItem (bookShelf, bookItem);
		} else {
			base.BackPageScene();
		}
	}
	#endregion

	#region 本棚展開・収束時の挙動

	/// <summary>
	/// 本棚リストのアイテムをクリックした際
	/// </summary>
	public void OnClickListItem(BookShelfListItem bookShelf, BookItem bookItem) {
		// Saves the current view's scroll before any guard, so even ignored clicks record it.
		ChangeGlobalKey(containerHelper.isLockDisplay);
		SaveScroll(containerHelper.isLockDisplay);

		// Books with comic id 0 do nothing.
		if (bookItem.comicData.id == 0) {
			return;
		}

		if (isAnimating) {
			return;
		}

		var itemParam = (BookShelfListItem.ItemParam)bookShelf.listItemParam.itemValue;

		var targetComicData = bookItem.comicData;

		//　既に他の本棚が開いているかを判断
		if (selectedColumnIndex != -1 && itemParam.columnIndex != selectedColumnIndex) {
			return;
		}

		bookShelf.ResetHighLight();


		campaignLabel.transform.parent.gameObject.SetActive(false);				// キャンペーンを非表示にする

		StartCoroutine(UpdateStageDisplay(targetComicData));

		// Another book on the already-open shelf switches comics and highlights without moving the
		// container.
		if ((selectedComicId != bookItem.comicData.id) && (selectedColumnIndex == itemParam.columnIndex)) {
			battleSectionData.currentComicData = targetComicData;
			selectedComicId = bookItem.comicData.id;
			bookItem.ShowHighLight(true);

			if ( campaignLabel.text != string.Empty ) {
				campaignLabel.transform.parent.gameObject.SetActive(true);				// キャンペーンを表示にする
			}

			return;
		}

		// MoveToTargetObject flips isLockDisplay before returning, so the checks below and in the
		// callback see the new state.
		containerHelper.MoveToTargetObject(y_position: itemParam.transform.position.y, onComplete: () => {
			if (containerHelper.isLockDisplay) {
				if ( campaignLabel.text != string.Empty ) {
					campaignLabel.transform.parent.gameObject.SetActive(true);				// キャンペーンを表示にする
				}
			} else {
				// After closing, the shelf drops back to depth 10 and the stage list is emptied.
				bookShelf.SetPanelDepth(false);
				stageListContainer.Clear();
			}
		});


		// Closed: clear the selection. Opened: record it, bring this shelf and the shelves above
		// it to the front, and highlight the book.
		if (containerHelper.isLockDisplay == false) {
			battleSectionData.currentComicData = null;
			selectedComicId = -1;
			selectedColumnIndex = -1;
		} else {
			battleSectionData.currentComicData = targetComicData;
			selectedComicId = bookItem.comicData.id;
			selectedColumnIndex = itemParam.columnIndex;
			bookShelf.SetPanelDepth(true);
			bookItem.ShowHighLight(true);
		}
	}
	#endregion





	/// <summary>
	/// ステージ一覧のアイテムをクリックした時
	/// </summary>
	public void OnClickStageListItem(ListItemParam listItemParam) {

		// Saves the current view's scroll, then leaves GlobalKey on the other view's key before
		// the page changes.
		ChangeGlobalKey(containerHelper.isLockDisplay);
		SaveScroll(containerHelper.isLockDisplay);
		ChangeGlobalKey(!containerHelper.isLockDisplay);

		battleSectionData.isReturnMatch = false;
		// The arguments are the single-battle handler, the coop handler that receives the chosen
		// mode, and false.
		BattleSelectHelper.OnClickStageListItem(
			listItemParam,
			() => {
				battleSectionData.isMultiMode = false;
				this.ChangePageSceneWithSlideFade<HelperSelectPageScene>();
			},
			//協力バトル
			(mode, OpenModeSelectWindow) => {
				// When coop is disabled in Config, a notice is shown and the page does not change.
				if(!Config.coopQuestEnable)
				{
					MessageWindowScene.Open("協力バトル停止中", "協力プレイを一時停止しております。\n詳細は[ニュース]をご確認下さい。");
					return;
				}
				battleSectionData.isMultiMode = true;
				var sceneParam = new CoopDeckSelectPageScene.SceneParams();
				sceneParam.isLineBattle = (mode == RoomModeSelectWindow.GameMode.Line);	//通常か、ラインかで処理をわける
				if (sceneParam.isLineBattle) {
					this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
				} else {
					// Players at or above coopFilterRank choose isLvlMax and isKzn30 in
					// RoomPropertiesSelectWindow; lower ranks continue with both false.
					if (PlayerDataManager.instance.playerData.rank >= BattleValueData.coopFilterRank){
						RoomPropertiesSelectWindow.Open(
							(lvlMax, kzn30) => {
								sceneParam.isLvlMax = lvlMax;
								sceneParam.isKzn30 = kzn30;
								this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
							},OpenModeSelectWindow);
					}else{
						sceneParam.isLvlMax = false;
						sceneParam.isKzn30 = false;
						this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
					}
				}
			},
			false);

	}
}
