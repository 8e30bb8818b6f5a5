/*
 * Each test here starts a new player at MyPage, mostly through HeroMenu, and drives the hero menu
 * with the shared Tap helper from StartTests, then checks the player data the taps changed. The
 * taps are order-dependent: list entries are named by their position, such as listItemPrefab0002,
 * so every step assumes the list the previous tap left on screen. Assertions read the
 * PlayerDataManager singleton and the static page data of the scenes, such as
 * HeroDetailPageScene.heroDetailPageData, which hold whatever the last shown page set.
 * SellTwoAndOpenAwakening builds on HeroMenu to give the awakening tests their 200 money.
 */
using System.Linq;
using Niku.Models.Data;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
	/// <summary>The hero menu's jobs from MyPage by the start's taps, as the README's hero runs: the hero list and a
	/// hero's detail with its favourite, selling, training with the money that selling brings, and a deck's edit.</summary>
	public class HeroBoxTests
	{
		/// <summary>
		/// Read through PlayerDataManager on every use rather than kept in a field, so each
		/// assertion sees whatever playerData the manager holds at that moment.
		/// </summary>
		static PlayerNormalData player { get { return PlayerDataManager.instance.playerData; } }

		/// <summary>A new player on the hero menu (the operation room's first showing closed).</summary>
		static SceneManager HeroMenu()
		{
			var scenes = NewPlayerToMyPage();
			Tap("FooterMenuPanel.OnClickButton:heroButton");
			// Closes the operation room's first showing, which comes up with the hero menu; every
			// test using this helper assumes it is gone, and the assert below stops the test at
			// once if the taps ended elsewhere.
			Tap("OperationTutorialWindowScene.OnClickFukidashi");
			Assert.IsType<HeroMenuPageScene>(scenes.currentPageScene);
			return scenes;
		}

		[Fact]
		public void AFavouriteHeroFromTheListIsLockedAndTheSalePageRefusesIt()
		{
			var scenes = HeroMenu();
			Tap("所持超人");
			Tap("listItemPrefab0002");
			Assert.IsType<HeroDetailPageScene>(scenes.currentPageScene);
			// The id is taken before the favourite tap so that the hero can be looked up again in
			// the player's data afterwards.
			long id = HeroDetailPageScene.heroDetailPageData.playerHeroData.id;
			Tap("HeroDetailPageScene.OnClickFavoriteButton");
			Assert.True(PlayerHeroData.GetDataByLongId(id).isProtected);
			Tap("HeroDetailPageScene.BackPageScene");
			Tap("HeroListPageScene.BackPageScene");

			// The sale page's same list position: the protected hero answers with a message window
			// instead of being selected, so selectedCount stays 0.
			Tap("売 却");
			Tap("listItemPrefab0002");
			Assert.True(scenes.IsActive<MessageWindowScene>());
			Assert.Equal(0, SaleHeroPageScene.saleHeroPageData.selectedCount);
			Assert.Empty(UnityEngine.EngineLoop.Exceptions);
		}

		// The list's sort button opens the sort window; a key's toggle turned on (its onChange, as the scene file wires it) and
		// OK sort the list by it: by level, then by rarity, whose first hero is the box's one of rarity 4, Hero H.
		[Fact]
		public void TheHeroListSortsByTheKeyChosenInItsWindow()
		{
			var scenes = HeroMenu();
			Tap("所持超人");
			foreach (var key in new[] { 1, 2 })
			{
				Tap("SortModePanel.OnClickSortModeButton");
				Assert.IsType<SortFilteringWindowScene>(scenes.currentWindowScene);
				Tap("UIToggle.OnClick:sortParameterToggleList" + key + "/uiToggle");
				Tap("SortParameterToggle.OnValueChanged:sortParameterToggleList" + key);
				Tap("SortFilteringWindowScene.OnClickOkButton");
				// The array is indexed by key - 1, so key 1 expects Level and key 2 expects
				// Rarity; the second pass replaces the first sort key.
				Assert.Equal(new[] { SortParameter.Level, SortParameter.Rarity }[key - 1], HeroListSortFilteringManager.instance.sortParameter);
			}
			Tap("listItemPrefab0000");
			Assert.Equal(2015, HeroDetailPageScene.heroDetailPageData.playerHeroData.heroId);
		}

		// The window's fire and dark toggles turned off (each toggle of its attribute, as the scene file sets it): the list
		// leaves out the fire and dark heroes, and shows the starting deck's water and tree heroes.
		[Fact]
		public void TheHeroListLeavesOutTheAttributesTurnedOffInItsWindow()
		{
			HeroMenu();
			Tap("所持超人");
			Tap("SortModePanel.OnClickSortModeButton");
			foreach (var toggle in new[] { 0, 4 }) Tap("UIToggle.OnClick:attributeToggleList" + toggle + "/uiToggle");
			Tap("SortFilteringWindowScene.OnClickOkButton");
			// The finally clears VolatileSettings even when an assert throws, so nothing the
			// filter window stored there carries into the next test.
			try
			{
				// Filters the box list through the manager directly and orders the ids, so the
				// check does not depend on the order in which the list shows them.
				Assert.Equal(new[] { 2, 3 }, HeroListSortFilteringManager.instance.SortFilteringPlayerHeroDataList(BoxHelper.heroBoxPlayerHeroDataList).Select(h => h.heroId).OrderBy(id => id));
				Tap("listItemPrefab0001");
				Assert.Equal(HeroAttribute.Tree, HeroDetailPageScene.heroDetailPageData.playerHeroData.heroAttribute);
			}
			finally { VolatileSettings.DeleteAll(); }
		}

		[Fact]
		public void SellingTwoHeroesPaysTheirPriceAndTrainingSpendsTwoMaterialsForExp()
		{
			var scenes = HeroMenu();
			int heroes = PlayerHeroData.GetDataList().Count;
			Tap("売 却");
			Tap("listItemPrefab0002");
			Tap("listItemPrefab0003");
			Tap("SaleHeroPageScene.OnClickDecideButton");
			Tap("SaleHeroConfirmWindowScene.OnButtonYesClick");
			// Two heroes of 100 each, the new player's first money.
			Assert.Equal(200, player.money);
			Assert.Equal(heroes - 2, PlayerHeroData.GetDataList().Count);

			Tap("SaleHeroPageScene.BackPageScene");
			Tap("特 訓");
			Tap("listItemPrefab0001");
			// The base hero's id is kept so that its exp can be read after the training, when the
			// page data may no longer point at it.
			long baseId = SectionDataManager.instance.heroTrainSectionData.basePlayerHeroData.id;
			Tap("TrainingHeroPageScene.OnClickMaterialHerosArea");
			Tap("listItemPrefab0001");
			Tap("listItemPrefab0002");
			Tap("TrainingMaterialHeroSelectPageScene.OnClickDecideButton");
			Tap("TrainingHeroPageScene.OnClickStartTrainingButton");
			Tap("wait:TrainingHeroResultPageScene");

			// Four fewer heroes: the two sold above and the two used as training materials.
			Assert.Equal(heroes - 4, PlayerHeroData.GetDataList().Count);
			// The exact training cost is not asserted, only that part of the 200 from the sale was
			// spent.
			Assert.True(player.money < 200);
			Assert.True(PlayerHeroData.GetDataByLongId(baseId).exp > 0);
		}

		[Fact]
		public void TwoBoxHeroesPutInTheDeckAreSentWithItOnLeavingTheEditPage()
		{
			var scenes = HeroMenu();
			// ToList copies the ids, so the comparison is with the deck as it was, not with
			// whatever the deck's list holds after the edit.
			var before = PlayerRegularDeckData.GetCurrentDeckData().playerHeroIds.ToList();
			Tap("デッキ編成");
			Tap("EditDeckSelectPageScene.OnClickEditButton");
			// Each box hero is picked first and then placed by tapping a grid slot: this one goes
			// to slot 0, the next one to slot 1.
			Tap("listItemPrefab0003");
			Tap("playerHeroGridIconList0");
			Tap("listItemPrefab0002");
			Tap("playerHeroGridIconList1");
			Tap("DeckEditPageScene.BackPageScene");

			Assert.IsType<EditDeckSelectPageScene>(scenes.currentPageScene);
			var after = PlayerRegularDeckData.GetCurrentDeckData().playerHeroIds;
			// Exactly two ids are new and slot 2 is untouched, so only the two tapped slots
			// changed.
			Assert.Equal(2, after.Except(before).Count());
			Assert.Equal(before[2], after[2]);
		}

		[Fact]
		public void ThePagerChoosesTheNextDeckWhichLeavingSelectsUntilTheLastDeck()
		{
			var scenes = HeroMenu();
			for (int deck = 2; deck <= 4; deck++)
			{
				Tap("デッキ編成");
				Tap("PageContainer.OnClickRightButton");
				Tap("EditDeckSelectPageScene.BackPageScene");
				// For deck 2, 3 and 4 this expects 2, 3 and 3: once deck 3 is reached, the right
				// button selects nothing further.
				Assert.Equal(System.Math.Min(deck, 3), player.currentDeckID);
			}
		}

		// Stage 3006 won with the starting deck (the README's flicks), two of its heroes then replaced: the quest's deck
		// page offers the restore, which puts them back (hero/deck/restore, hero/deck/update).
		[Fact]
		public void TheDeckRestoreBringsBackTheHeroesThatClearedTheStage()
		{
			var scenes = NewPlayerToMyPage();
			// The path to the deck page of the quest, reused below to return to the same page
			// after the edit.
			var quest = new[] { "FooterMenuPanel.OnClickButton:battleButton", "BattleMenuBanner.OnClickBanner", "Open event", "Event rematch", "RoomModeSelectWindow.OnClickProperties:soloButton", "助っ人" };
			foreach (var tap in quest.Concat(new[] { "BattleDeckSelectPageScene.OnClickBattleStartButton", "flick:15,-199", "flick:2,-199", "flick:-101,-172", "flick:4,-199", "O K", "BattleRewardGameResultPage.OnFinishPage", "BattleRewardGameResultPage.OnFinishPage", "BattleRewardGameResultPage.OnFinishPage" })) Tap(tap);
			// Copied right after the win, before the hero menu's edit changes the current deck.
			var cleared = PlayerRegularDeckData.GetCurrentDeckData().playerHeroIds.ToList();
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:heroButton", "OperationTutorialWindowScene.OnClickFukidashi", "デッキ編成", "EditDeckSelectPageScene.OnClickEditButton",
				"listItemPrefab0003", "playerHeroGridIconList0", "listItemPrefab0002", "playerHeroGridIconList1", "DeckEditPageScene.BackPageScene", "EditDeckSelectPageScene.BackPageScene" }) Tap(tap);
			// Shows that the edit did change the deck, so the final equality can only come from
			// the restore.
			Assert.NotEqual(cleared, PlayerRegularDeckData.GetCurrentDeckData().playerHeroIds);

			foreach (var tap in quest) Tap(tap);
			Tap("BattleDeckSelectPageScene.OnClickRestoreDeck");
			Assert.IsType<DeckRestorePageScene>(scenes.currentPageScene);
			Tap("DeckRestorePageScene.OnClickOkButton");
			Assert.IsType<BattleDeckSelectPageScene>(scenes.currentPageScene);
			Assert.Equal(cleared, PlayerRegularDeckData.GetCurrentDeckData().playerHeroIds);
		}

		[Fact]
		public void WithNoMoneyTrainingTakesNoMaterialAndDoesNotStart()
		{
			var scenes = HeroMenu();
			int heroes = PlayerHeroData.GetDataList().Count;
			// A precondition: the new player starts with no money, which is the case this test
			// depends on.
			Assert.Equal(0, player.money);
			Tap("特 訓");
			Tap("listItemPrefab0001");
			Tap("TrainingHeroPageScene.OnClickMaterialHerosArea");
			Tap("listItemPrefab0002");
			// Tapping a material with no money selects nothing, so the section data holds no
			// items.
			Assert.Empty(SectionDataManager.instance.heroTrainSectionData.allSelectItems);
			Tap("TrainingMaterialHeroSelectPageScene.OnClickDecideButton");
			Tap("TrainingHeroPageScene.OnClickStartTrainingButton");

			Assert.IsType<TrainingHeroPageScene>(scenes.currentPageScene);
			Assert.Equal(heroes, PlayerHeroData.GetDataList().Count);
		}

		/// <summary>Two Hero C sold for 200 money, then the awakening menu.</summary>
		static SceneManager SellTwoAndOpenAwakening()
		{
			var scenes = HeroMenu();
			// Sells the heroes at list positions 2 and 3, which gives the 200 money the awakening
			// tests spend.
			foreach (var tap in new[] { "売 却", "listItemPrefab0002", "listItemPrefab0003", "SaleHeroPageScene.OnClickDecideButton",
				"SaleHeroConfirmWindowScene.OnButtonYesClick", "SaleHeroPageScene.BackPageScene", "覚醒/絆覚醒/限界突破" }) Tap(tap);
			Assert.IsType<AwakingBaseHeroSelectPageScene>(scenes.currentPageScene);
			return scenes;
		}

		[Fact]
		public void TwoHeroesAwakeEachForItsMoneyAndStones()
		{
			var scenes = SellTwoAndOpenAwakening();
			for (int i = 0; i < 2; i++)
			{
				Tap("listItemPrefab0001");
				// Both passes find a hero with heroId 2009 at position 1, so the box must hold two
				// of them and the awakened one leaves that place.
				Assert.Equal(2009, SectionDataManager.instance.heroAwakeSectionData.basePlayerHeroData.heroId);
				Tap("AwakingHeroPageScene.OnClickAwakeButton");
				Assert.IsType<AwakingHeroAnimationPageScene>(scenes.currentPageScene);
				Tap("AwakingHeroAnimationPageScene.OnClickResult");
				Tap("HeroDetailPageScene.BackPageScene");
				Tap("閉じる");
			}
			// Both awakenings succeeded and together used up the whole 200 from the sale.
			Assert.Equal(2, PlayerHeroData.GetDataList().Count(h => h.heroId == 2010));
			Assert.Equal(0, player.money);
			Assert.Equal(8, PlayerMaterialData.GetDataByMaterialId(2001).amount);
			// With no money left, Hero F's bond awakening is not offered.
			Tap("listItemPrefab0001");
			// The label is found by its name, awakeLabel, among the page's UILabels; its text
			// shows the money shortfall instead of the awakening being offered.
			Assert.Equal("ファイトマネー\n不足", scenes.currentPageScene.GetComponentsInChildren<UILabel>().First(l => l.name == "awakeLabel").text);
		}

		[Fact]
		public void BondAwakingAndLimitBreakEachSpendAHeroCAndTheirMaterials()
		{
			var scenes = SellTwoAndOpenAwakening();
			Tap("listItemPrefab0003");
			Tap("AwakingHeroPageScene.OnClickAwakeButton");
			Assert.IsType<KizunaAwakingHeroAnimationPageScene>(scenes.currentPageScene);
			foreach (var tap in new[] { "KizunaAwakingHeroAnimationPageScene.OnClickResult", "HeroDetailPageScene.BackPageScene", "閉じる", "listItemPrefab0000", "AwakingHeroPageScene.OnClickAwakeButton" }) Tap(tap);
			Assert.IsType<LimitBreakHeroAnimationPageScene>(scenes.currentPageScene);
			Tap("LimitBreakHeroAnimationPageScene.OnClickResult");
			Tap("HeroDetailPageScene.BackPageScene");

			// One hero each from the bond awakening and from the limit break, with no heroId 2003
			// left, since both spent one.
			Assert.Single(PlayerHeroData.GetDataList(), h => h.heroId == 2012);
			Assert.Single(PlayerHeroData.GetDataList(), h => h.heroId == 2014);
			Assert.Empty(PlayerHeroData.GetDataList().Where(h => h.heroId == 2003));
			Assert.Equal(0, PlayerMaterialData.GetDataByMaterialId(2002).amount);
			Assert.Equal(0, player.money);
		}

		[Fact]
		public void StonesUpgradeThreeToAGemUntilTooFewAreLeft()
		{
			var scenes = HeroMenu();
			Tap("覚醒素材");
			for (int i = 0; i < 2; i++)
			{
				Tap("PlayerMaterialIcon.OnClickIcon:materialIconList0");
				// The count is raised twice before OK; after two rounds the stones are at 0 and
				// the gems at 5.
				Tap("MaterialEvolutionConfirmWindowScene.OnClickIncreaseButton");
				Tap("MaterialEvolutionConfirmWindowScene.OnClickIncreaseButton");
				Tap("MaterialEvolutionConfirmWindowScene.OnClickOkButton");
				Assert.IsType<MaterialEvolutionResultWindowScene>(scenes.currentWindowScene);
				Tap("MaterialEvolutionResultWindowScene.OnClickOkButton");
			}
			Assert.Equal(0, PlayerMaterialData.GetDataByMaterialId(2001).amount);
			Assert.Equal(5, PlayerMaterialData.GetDataByMaterialId(2002).amount);
			// No stones left: the stone opens no exchange.
			Tap("PlayerMaterialIcon.OnClickIcon:materialIconList0");
			// With no stones the icon's tap opens no confirm window.
			Assert.False(scenes.IsActive<MaterialEvolutionConfirmWindowScene>());
		}

		[Fact]
		public void TwoHelperHeroesAreSentOnLeavingTheirEditAndMayNotBeSold()
		{
			var scenes = HeroMenu();
			foreach (var tap in new[] { "フレンド使用超人編成", "DeckHelperDataPageScene.OnClickFiveStarHero", "listItemPrefab0001", "DeckHelperDataEditPageScene.BackPageScene",
				"DeckHelperDataPageScene.OnClickSixStarHero", "listItemPrefab0002", "DeckHelperDataEditPageScene.BackPageScene" }) Tap(tap);
			Assert.IsType<DeckHelperDataPageScene>(scenes.currentPageScene);
			// The helper deck stores player hero ids, which are resolved here to check each slot's
			// heroId: 2003 in the six-star slot and 2001 in the five-star slot.
			var six = PlayerHeroData.GetDataByLongId(PlayerHelperDeckData.GetSixStarId());
			Assert.Equal(2003, six.heroId);
			Assert.Equal(2001, PlayerHeroData.GetDataByLongId(PlayerHelperDeckData.GetFiveStarId()).heroId);

			Tap("DeckHelperDataPageScene.BackPageScene");
			Tap("売 却");
			// The hero at sale position 2 is a helper, so the sale page does not select it.
			Tap("listItemPrefab0002");
			Assert.Equal(0, SaleHeroPageScene.saleHeroPageData.selectedCount);
		}

		[Fact]
		public void OperationsFitABeltAndAGloveForTheirMoneyAndHeroC()
		{
			var scenes = HeroMenu();
			foreach (var tap in new[] { "売 却", "listItemPrefab0002", "listItemPrefab0003", "SaleHeroPageScene.OnClickDecideButton", "SaleHeroConfirmWindowScene.OnButtonYesClick",
				"SaleHeroPageScene.BackPageScene", "ボンベのオペ室" }) Tap(tap);
			foreach (var item in new[] { "Belt", "Glove" })
			{
				// Each operation picks the first hero, then the item by its label; the wait tap
				// leaves time for the animation page before it is asserted.
				foreach (var tap in new[] { "OperationTopPageScene.OnClickOperationButton", "listItemPrefab0000", item, "OperationConfirmPageScene.OnClickOperationButton", "wait:1800" }) Tap(tap);
				Assert.IsType<OperationAnimationPageScene>(scenes.currentPageScene);
				Tap("OperationAnimationPageScene.OnClickScreenCollider");
				Assert.IsType<OperationTopPageScene>(scenes.currentPageScene);
			}
			var hero = PlayerHeroData.GetDataList().Single(h => h.heroId == 2015);
			// The belt went to slot 1 and the glove to slot 2, in the order the loop fitted them.
			Assert.Equal(new[] { 2001, 2002 }, new[] { hero.equipmentItemIdSlot1, hero.equipmentItemIdSlot2 });
			// 100 of the 200 from the sale is left after both operations.
			Assert.Equal(100, player.money);
			Assert.Empty(PlayerHeroData.GetDataList().Where(h => h.heroId == 2003));
		}

		[Fact]
		public void TheCollectionShowsACollectedAndAnUncollectedHeroesDetail()
		{
			var scenes = HeroMenu();
			Tap("超人大全集");
			Tap("listItemPrefab0001");
			Assert.IsType<HeroDetailPageScene>(scenes.currentPageScene);
			Assert.Equal(PlayerHeroCollectionData.Status.Collected, HeroDetailPageScene.heroDetailPageData.playerHeroData.collectionStatus);
			Tap("HeroDetailPageScene.BackPageScene");
			Tap("listItemPrefab0003");
			Assert.Equal(1001, HeroDetailPageScene.heroDetailPageData.playerHeroData.heroId);
			Assert.NotEqual(PlayerHeroCollectionData.Status.Collected, HeroDetailPageScene.heroDetailPageData.playerHeroData.collectionStatus);
		}

		[Fact]
		public void TheCrystalPageShowsTheFreeCrystalsBeforeAndAfterADraw()
		{
			var scenes = NewPlayerToMyPage();
			Tap("MyPagePageScene.OnClickMenuButton");
			Tap("超人玉確認");
			// A Func so that each call reads the label from the page showing at that moment,
			// because the page is opened again after the draw.
			System.Func<string> free = () => scenes.currentPageScene.GetComponentsInChildren<UILabel>().First(l => l.name == "freeHeroBallLabel").text;
			Assert.Equal("無料配布分：30個", free());
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:gachaButton", "GachaBanner.OnClickBanner", "SpecialGachaPageScene.OnClickGachaButton", "flick:0,-150:gachaFirstAnimation",
				"wait:NewHeroWindowScene", "NewHeroWindowScene.TapScreen", "wait:HeroDetailPageScene", "HeroDetailPageScene.OnPressBackKey", "KajibaPointWindowScene.OnOKButtonClick",
				"FooterMenuPanel.OnClickButton:mypageButton", "MyPagePageScene.OnClickMenuButton", "超人玉確認" }) Tap(tap);
			// One draw took 12 of the 30 free crystals.
			Assert.Equal("無料配布分：18個", free());
		}

		[Fact]
		public void ADeckTakesTheNameTypedOnTheSelectPage()
		{
			var scenes = HeroMenu();
			Tap("デッキ編成");
			// Types the name into the uiInput field; the submit below is what stores it on the
			// deck.
			Tap("input:uiInput=Strong");
			Tap("EditDeckSelectPageScene.OnSubmit");
			Assert.Equal("Strong", PlayerRegularDeckData.GetCurrentDeckData().name);
			// A blank name gives the deck its default name.
			Tap("input:uiInput=");
			Tap("EditDeckSelectPageScene.OnSubmit");
			Assert.Equal("team1", PlayerRegularDeckData.GetCurrentDeckData().name);
		}
	}
}
