using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Niku.Models.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Heroes, gacha, shop and exchanges: each job from its group's top page, as the footer opens it.</summary>
	public class HeroTests
	{
		static SceneManager scenes;

		/// <summary>A new player signed up, with master data and userinfo loaded, and the group open that the footer button opens.</summary>
		static void OpenGroup<T>() where T : GroupSceneRoot
		{
			SignUp();
			scenes.ChangeGroupSceneIfNeeded<T>();
			PageIs<PageSceneRoot>();
		}

		static void SignUp()
		{
			scenes = StartTests.StartToTitle();
			GameServerProcess.Start();
			bool done = false;
			var service = Niku.Service.SystemServiceGenerated.New();
			SectionDataManager.instance.signupSectionData.username = "Tester";
			LoginManager.instance.StartSignupSequence(() => ((Niku.Service.SystemService)service).Version(v => service.Master(m => service.Userinfo(u => done = true))), e => Assert.Fail(e.ToString()));
			DataJobTests.RunUntil(() => done);
		}

		static T PageIs<T>() where T : PageSceneRoot
		{
			for (int i = 0; i < 3000 && !(scenes.currentPageScene is T && !scenes.isLoading); i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(2); }
			Assert.True(scenes.currentPageScene is T, scenes.currentPageScene + " " + scenes.currentWindowScene + " " + string.Join("\n", EngineLoop.Exceptions));
			EngineLoop.RunFrames(30);
			return (T)scenes.currentPageScene;
		}

		static T Page<T>() where T : PageSceneRoot { return (T)scenes.currentPageScene; }

		static int Heroes { get { return PlayerHeroData.GetDataList().Count; } }

		/// <summary>Sends one request through the client's service and waits for its answer or its error.</summary>
		static object Send(Action<Action<object>> send)
		{
			object answer = null;
			send(a => answer = a);
			DataJobTests.RunUntil(() => answer != null);
			return answer;
		}

		static void Refused(int code, Action<Action<object>> send) { Assert.Equal(code, Assert.IsType<ErrorData>(Send(send)).errorCode); }

		static PlayerNormalData player { get { return PlayerDataManager.instance.playerData; } }

		/// <summary>Draws the friend gacha (2001) and returns the player hero drawn.</summary>
		static PlayerHeroData Draw()
		{
			var drawn = Assert.IsType<Niku.Models.Data.Response.GachaDrawResponse>(Send(done => Niku.Service.GachaServiceGenerated.New().GachaDraw(2001, r => done(r), e => done(e))));
			return PlayerHeroData.GetDataByLongId(Assert.Single(drawn.heros).id);
		}

		static Niku.Service.DeckServiceGenerated decks { get { return Niku.Service.DeckServiceGenerated.New(); } }

		[Fact]
		public void GachaOpensFromTheFooterAndDrawsHeroesForItsCostUntilThePointsRunOut()
		{
			OpenGroup<GachaGroupScene>();
			PageIs<GachaMenuPageScene>().OnClickFriendGachaBanner();
			Assert.Equal(2001, PageIs<FriendGachaPageScene>().gachaData.id);
			int heroes = Heroes;
			Draw();
			Draw();
			Assert.Equal(heroes + 2, Heroes);
			Assert.Equal(0, player.friendPoint);
			// No points left for the friend gacha, too few crystals for eleven draws.
			Refused(2004, done => Niku.Service.GachaServiceGenerated.New().GachaDraw(2001, r => done(r), e => done(e)));
			Refused(2004, done => Niku.Service.GachaServiceGenerated.New().GachaDraw(2003, r => done(r), e => done(e)));
			Assert.Equal(heroes + 2, Heroes);
			Assert.Equal(30, player.crystal);
		}

		[Fact]
		public void DecksTakeTheirHeroesNameAndSelectionAndTheHelperDeckItsOwn()
		{
			SignUp();
			var a = Draw();
			var b = Draw();
			var deck = Assert.IsType<Niku.Models.Data.Response.DeckUpdateResponse>(Send(done => decks.DeckUpdate("{\"id\":2,\"player_hero_ids\":[" + a.id + "," + b.id + "]}", r => done(r), e => done(e))));
			Assert.Equal(new[] { a.id, b.id }, deck.playerDeck.playerHeroIds);
			Send(done => Niku.Service.SystemServiceGenerated.New().EditDeckName(1, 2, "Second", r => done(r), e => done(e)));
			Assert.IsType<Niku.Models.Data.Response.DeckSelectResponse>(Send(done => decks.DeckSelect(2, r => done(r), e => done(e))));
			Assert.Equal(2, player.currentDeckID);
			var helper = Assert.IsType<Niku.Models.Data.Response.DeckHelperUpdateResponse>(Send(done => decks.DeckHelperUpdate("{\"id\":1,\"player_hero_ids\":[" + b.id + "]}", r => done(r), e => done(e))));
			Assert.Equal(new[] { b.id }, helper.playerHelperDeck.playerHeroIds);
			// A deck of heroes the player does not own, and a deck that does not exist, are refused.
			Refused(2001, done => decks.DeckUpdate("{\"id\":2,\"player_hero_ids\":[999]}", r => done(r), e => done(e)));
			Refused(2006, done => decks.DeckSelect(9, r => done(r), e => done(e)));
		}

		[Fact]
		public void SellingPaysThePricesAndRefusesAHeroInADeckOrAFavourite()
		{
			SignUp();
			var a = Draw();
			var b = Draw();
			Send(done => decks.DeckUpdate("{\"id\":1,\"player_hero_ids\":[" + a.id + "]}", r => done(r), e => done(e)));
			Refused(2002, done => decks.Sell(a.id + "," + b.id, r => done(r), e => done(e)));
			Send(done => decks.Favorite(b.id, 1, r => done(r), e => done(e)));
			Assert.True(PlayerHeroData.GetDataByLongId(b.id).isProtected);
			Refused(2002, done => decks.Sell(b.id.ToString(), r => done(r), e => done(e)));

			Send(done => decks.Favorite(b.id, 0, r => done(r), e => done(e)));
			Send(done => decks.DeckUpdate("{\"id\":1,\"player_hero_ids\":[]}", r => done(r), e => done(e)));
			int price = a.heroData.price + b.heroData.price;
			Assert.IsType<Niku.Models.Data.Response.SellResponse>(Send(done => decks.Sell(a.id + "," + b.id, r => done(r), e => done(e))));
			Assert.Equal(price, player.money);
			Assert.Null(PlayerHeroData.GetDataList().FirstOrDefault(h => h.id == a.id || h.id == b.id));
		}

		static object Kajiba(int item) { return Send(done => new Niku.Service.KajibaPointService().KajibaPointExchange(item, r => done(r), e => done(e))); }

		static object Medal(int item) { return Send(done => new Niku.Service.MedalExchangeService().MedalExchange(item, r => done(r), e => done(e))); }

		[Fact]
		public void ExchangesTakeTheirMedalsOrPointsAndRefuseWhenTheyRunShortOrTheLimitIsReached()
		{
			SignUp();
			var list = Assert.IsType<Niku.Models.Data.Response.MedalExchangeListResponse>(Send(done => new Niku.Service.MedalExchangeService().MedalExchangeList(1, r => done(r), e => done(e))));
			Assert.Equal(2, list.medalExchangeItems.Count);
			// 30 medals: 10 for three stones, 20 for a hero that may be had once.
			Assert.IsType<Niku.Models.Data.Response.MedalExchangeResponse>(Medal(2001));
			var hero = Assert.Single(Assert.IsType<Niku.Models.Data.Response.MedalExchangeResponse>(Medal(2002)).playerHeros);
			Assert.Equal(2001, PlayerHeroData.GetDataByLongId(hero.id).heroId);
			Assert.Equal(2016, Assert.IsType<ErrorData>(Medal(2002)).errorCode);
			Assert.Equal(2017, Assert.IsType<ErrorData>(Medal(2001)).errorCode);

			// Each hero drawn gives 5 points: 10 buy 500 money, not the hero that costs 20.
			Draw();
			Draw();
			var points = Assert.IsType<Niku.Models.Data.Response.KajibaPointExchangeListResponse>(Send(done => new Niku.Service.KajibaPointService().KajibaPointExchangeList(r => done(r), e => done(e))));
			Assert.Equal(10, points.kajibaPoint);
			Assert.Equal(2017, Assert.IsType<ErrorData>(Kajiba(2002)).errorCode);
			Assert.Equal(5, Assert.IsType<Niku.Models.Data.Response.KajibaPointExchangeResponse>(Kajiba(2001)).kajibaPoint);
			Assert.Equal(500, player.money);
		}

		[Fact]
		public void TrainingAndAwakeningTakeTheirMoneyMaterialsAndHeroesAndChangeTheHero()
		{
			SignUp();
			var a = Draw();
			var b = Draw();
			// No money yet: training refuses; the point exchange pays 500.
			Refused(2004, done => decks.Train(a.id, b.id.ToString(), r => done(r), e => done(e)));
			Kajiba(2001);
			var trained = Assert.IsType<Niku.Models.Data.Response.TrainResponse>(Send(done => decks.Train(a.id, b.id.ToString(), r => done(r), e => done(e))));
			Assert.True(PlayerHeroData.GetDataByLongId(a.id).exp >= b.heroData.baseExp);
			Assert.Null(PlayerHeroData.GetDataList().FirstOrDefault(h => h.id == b.id));
			Assert.Equal(500 - b.heroData.baseExp / 10, player.money);

			// The box's Hero E awakes to Hero E+ for two stones and 100 money, and only once.
			var e = PlayerHeroData.GetDataList().First(h => h.heroId == 2009);
			Assert.IsType<Niku.Models.Data.Response.AwakeResponse>(Send(done => decks.Awake(e.id, r => done(r), e2 => done(e2))));
			Assert.Equal(2010, PlayerHeroData.GetDataByLongId(e.id).heroId);
			Assert.Equal(400 - b.heroData.baseExp / 10, player.money);
			Refused(2008, done => decks.Awake(e.id, r => done(r), e2 => done(e2)));
			// Hero F's bond awakening takes a gem and a Hero C: without the hero it is refused.
			var f = PlayerHeroData.GetDataList().First(h => h.heroId == 2011);
			var c = PlayerHeroData.GetDataList().First(h => h.heroId == 2003);
			Refused(2005, done => decks.KizunaAwake(f.id, 2001, "", r => done(r), e2 => done(e2)));
			Assert.IsType<Niku.Models.Data.Response.KizunaAwakeResponse>(Send(done => decks.KizunaAwake(f.id, 2001, c.id.ToString(), r => done(r), e2 => done(e2))));
			Assert.Equal(2012, PlayerHeroData.GetDataByLongId(f.id).heroId);
			Assert.Null(PlayerHeroData.GetDataList().FirstOrDefault(h => h.id == c.id));
			// Of the ten stones left, six make two gems, and the four left are too few for two more.
			Assert.IsType<Niku.Models.Data.Response.MaterialUpgradeResponse>(Send(done => decks.MaterialUpgrade(2001, 2, r => done(r), e2 => done(e2))));
			Refused(2005, done => decks.MaterialUpgrade(2001, 2, r => done(r), e2 => done(e2)));
		}

		[Fact]
		public void OperationDrawsAnItemForItsMoneyAndHeroesAndFitsItInTheSlotChosen()
		{
			SignUp();
			// Hero G of the box has one slot.
			var a = PlayerHeroData.GetDataList().First(h => h.heroId == 2013);
			var b = Draw();
			Refused(2004, done => OperationHelper.EquipLottery(a.id, 2001, 1, new List<long> { b.id }, r => done(r), e => done(e)));
			Kajiba(2001);
			// The hero's free slot takes the item at once.
			var drawn = Assert.IsType<Niku.Models.Data.Response.EquipLotteryResponse>(Send(done => OperationHelper.EquipLottery(a.id, 2001, 1, new List<long> { b.id }, r => done(r), e => done(e))));
			Assert.Equal(2001, drawn.equipmentItem.id);
			Assert.True(drawn.isEquipped);
			Assert.Equal(450, player.money);
			Assert.Null(PlayerHeroData.GetDataList().FirstOrDefault(h => h.id == b.id));
			// Its one slot full, the next item waits for the slot it replaces.
			var c = PlayerHeroData.GetDataList().First(h => h.heroId == 2003);
			Assert.False(Assert.IsType<Niku.Models.Data.Response.EquipLotteryResponse>(Send(done => OperationHelper.EquipLottery(a.id, 2002, 1, new List<long> { c.id }, r => done(r), e => done(e)))).isEquipped);
			var fitted = Assert.IsType<Niku.Models.Data.Response.EquipUpdateResponse>(Send(done => OperationHelper.EquipUpdate(1, r => done(r), e => done(e))));
			Assert.Equal(2002, fitted.equippedHero.equipmentItemIdSlot1);
			Assert.Equal(400, player.money);
		}

		[Fact]
		public void ShopTakesTheAgeOnceAMonthAndListsItsItems()
		{
			SignUp();
			bool done = false;
			ShopHelper.Instance.UpdateAge("20+", 1, () => done = true, e => Assert.Fail(e.ToString()));
			DataJobTests.RunUntil(() => done);
			Assert.Equal("20+", PlayerShopPresentAgeData.ageRange);
			// Another range in the same month is not taken: the shop says so and keeps the first.
			done = false;
			ShopHelper.Instance.UpdateAge("-15", 1, () => done = true, e => Assert.Fail(e.ToString()));
			DataJobTests.RunUntil(() => MessageWindowScene.isActivating);
			Assert.Equal("20+", PlayerShopPresentAgeData.ageRange);

			var shops = Assert.IsType<Niku.Models.Data.Response.ShopListResponse>(Send(done2 => Valtetec.Service.ShopServiceGenerated.New().ShopList(r => done2(r), e => done2(e))));
			Assert.Equal(new[] { "beginners_set", "premium_set", "crystal_10", "crystal_60" }, shops.shops.Select(shop => shop.productIdentifier));
			Refused(2013, done2 => Valtetec.Service.ShopServiceGenerated.New().ShopCheck(99, r => done2(r), e => done2(e)));
		}

		/// <summary>Three heroes of two kinds: fire (attribute 1, rarity 3) and water (2, rarity 4).</summary>
		static List<PlayerHeroData> Box(bool reset = true)
		{
			if (reset) EngineLoop.Reset();
			HeroData.SetDataList(JsonConvert.DeserializeObject<List<HeroData>>(
				"[{\"id\":1,\"attribute\":1,\"rarity\":3,\"base_exp\":30,\"price\":300},{\"id\":2,\"attribute\":2,\"rarity\":4,\"base_exp\":50,\"price\":800}]"));
			return JsonConvert.DeserializeObject<List<PlayerHeroData>>("[{\"id\":1,\"hero_id\":1,\"level\":5},{\"id\":2,\"hero_id\":2,\"level\":3},{\"id\":3,\"hero_id\":1,\"level\":7}]");
		}

		[Fact]
		public void HeroListSortsByTheChosenKeyAndShowsOnlyTheChosenAttributes()
		{
			var box = Box();
			var list = HeroListSortFilteringManager.instance;
			list.sortParameter = SortParameter.Level;
			Assert.Equal(new long[] { 3, 1, 2 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));
			// Rarity first; between two of the same hero the newer (higher id) comes first.
			list.sortParameter = SortParameter.Rarity;
			Assert.Equal(new long[] { 2, 3, 1 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));

			list.SetAttributeSelected(HeroAttribute.Fire, false);
			Assert.Equal(new long[] { 2 }, list.SortFilteringPlayerHeroDataList(box).Select(h => h.id));
			Assert.False(list.isAllAttributeIsSet);
			list.SetAttributeSelected(HeroAttribute.Fire, true);
			Assert.Equal(3, list.SortFilteringPlayerHeroDataList(box).Count);
		}

		[Fact]
		public void TrainingCostsATenthOfTheMaterialsExpAndRefusesAMaterialThePlayerCannotPayFor()
		{
			var box = Box();
			PlayerDataManager.instance.playerData.money = 30;
			var training = new HeroTrainSectionData { basePlayerHeroData = box[0] };
			// Level 7 fire: 30 * 7 = 210 exp, half again to a fire hero, for 21 money.
			training.AddHeroMaterial(box[2]);
			Assert.Equal(21, training.totalRequiredMoney);
			Assert.Equal(315, training.totalEarnExt);
			Assert.True(training.hasEnoughFightMoney);
			Assert.Equal("3", training.materialHeroIdsCsv);
			// Level 3 water costs 15 more: 36 is over the 30 held.
			Assert.True(training.IsNoMoney(box[1]));
			PlayerDataManager.instance.playerData.money = 36;
			Assert.False(training.IsNoMoney(box[1]));

			// Selling pays the prices of all the heroes picked.
			var sale = new SaleHeroPageData();
			sale.selectedHeroDataList.AddRange(box);
			Assert.Equal(1400, sale.totalSale);
		}

		[Fact]
		public void HeroBoxOverItsCapacityStopsTheGachaAndOffersTrainingOrSelling()
		{
			var scenes = StartTests.StartToTitle();
			var box = Box(false);
			HeroData.SetDataList(JsonConvert.DeserializeObject<List<HeroData>>("[{\"id\":1,\"type\":1},{\"id\":2,\"type\":1}]"));
			BattleValueData.SetDataList(JsonConvert.DeserializeObject<List<BattleValueData>>("[{\"id\":1,\"parameter_name\":\"max_gacha_hero_box_capacity\",\"value\":3}]"));
			PlayerHeroData.PutDataList(box);
			BoxHelper.ClearCache();
			// Three heroes in a box of three: the gacha may still draw.
			Assert.False(HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert());
			PlayerHeroData.PutData(JsonConvert.DeserializeObject<PlayerHeroData>("{\"id\":4,\"hero_id\":2,\"level\":1}"));
			BoxHelper.ClearCache();
			Assert.True(HeroBoxMaxAlertHelper.ShowGachaHeroBoxMaxAlert());
			StartTests.RunUntil(() => scenes.currentWindowScene is MessageWindowScene && !scenes.isLoading);
			var buttons = scenes.currentWindowScene.GetComponentsInChildren<Button>().Select(b => b.labelText).ToList();
			Assert.Contains("特訓", buttons);
			Assert.Contains("売却", buttons);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
