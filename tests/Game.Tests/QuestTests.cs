using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using Xunit;
using static Game.Tests.DataJobTests;

namespace Game.Tests
{
	/// <summary>The quests, story and co-op part's jobs and the rules under them, against the game's server stand-in.</summary>
	public class QuestTests
	{
		/// <summary>The title page, then a new player signed up with the master data and userinfo loaded.</summary>
		static SceneManager StartSignedUp()
		{
			var scenes = StartTests.StartToTitle();
			GameServerProcess.Start();
			GooglePlayGames.OurUtils.PlayGamesHelperObject.CreateObject();
			madeRooms.Clear();
			SignUp();
			return scenes;
		}

		/// <summary>Signs a new player up; the session and userinfo are the new player's from then on.</summary>
		static void SignUp()
		{
			bool done = false;
			ErrorData error = null;
			var service = new SystemService();
			// Until the start serves the assets, the master data and userinfo are loaded without the materials list.
			service.RequestChallenge(challenge => service.Signup(challenge.challenge, Config.platformCode, Config.version, signup =>
				service.Version(version => service.Master(master => service.Userinfo(info => done = true, e => error = e), e => error = e), e => error = e),
				e => error = e), e => error = e);
			RunUntil(() => done || error != null);
			Assert.Null(error);
		}

		[Fact]
		public void AStoryQuestIsChosenFromTheBattleMenuThroughItsBookStageStoryAndHelperToTheBattleWithTheHelperInItsDeck()
		{
			var scenes = StartTests.NewPlayerToMyPage();
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:battleButton", "BattleMenuPageScene.OnClickKinnikuManButton",
				"BookShelfListItem.OnClickBookItem:bookItems1", "BookShelfListItem.OnClickBookItem:bookItems0", "First bout", "StoryPageScene.OnClickSkipButton", "RoomModeSelectWindow.OnClickProperties:soloButton", "助っ人" })
				StartTests.Tap(tap);

			Assert.IsType<BattleDeckSelectPageScene>(scenes.currentPageScene);
			var battle = SectionDataManager.instance.battleSectionData;
			Assert.Equal(3001, battle.stageData.id);
			// The book switched to on the open shelf is the current one, which the menu reopens on the way back.
			Assert.Equal(battle.stageData.comicId, battle.currentComicData.id);
			Assert.False(battle.isMultiMode);
			var helper = battle.playerHelperData.leaderPlayerHero;
			Assert.NotNull(helper);

			// The start button sends quest/init and quest/start and hands the deck with the helper last to the battle.
			StartTests.Tap("BattleDeckSelectPageScene.OnClickBattleStartButton");
			Assert.IsType<GamePageScene>(scenes.currentPageScene);
			var deck = StageDataManager.Instance.GetBattleDeckHerosListData;
			Assert.Equal(4, deck.Count);
			Assert.Same(helper, deck.Last());
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheEventListShowsTheOpenEventsQuestsAndLeavesTheClosedOnesOut()
		{
			StartSignedUp();
			var eventEpisode = PlayerEpisodeData.GetEventEpisodeData();
			Assert.Equal(3003, eventEpisode.episodeId);
			// The closed event's quest (3004) has a schedule that has ended.
			Assert.Equal(new[] { 3003 }, eventEpisode.GetPlayerQuestDataList().Select(q => q.questId));
			Assert.False(EventScheduleData.IsEventQuestOpen(3004));
		}

		[Fact]
		public void AnotherPlayersLeaderIsOfferedAsHelperAndJoinsTheBattleDeckLast()
		{
			StartSignedUp();
			long firstPlayer = PlayerDataManager.instance.playerData.playerCode;
			SignUp();
			Niku.Models.Data.Response.HelpersResponse helpers = null;
			Valtetec.Service.QuestServiceGenerated.New().Helpers(3001, response => helpers = response);
			RunUntil(() => helpers != null);
			var helper = helpers.helpers.First(h => h.playerCode == firstPlayer);
			Assert.Equal(1, helper.leaderPlayerHero.heroId);

			var deck = new BattleDeckData(PlayerRegularDeckData.GetCurrentDeckData(), helper);
			Assert.Equal(4, deck.playerHeroList.Count);
			Assert.Same(helper.leaderPlayerHero, deck.playerHeroList.Last());
		}

		[Fact]
		public void StaminaCheckLetsAStageWithinTheStaminaThroughAndRefusesOneAboveTheMaximum()
		{
			StartSignedUp();
			bool ok = false, refused = false;
			BattleStaminaCheckHelper.CheckStamina(StageData.GetDataById(3001).stamina, () => ok = true, () => refused = true);
			Assert.True(ok);
			Assert.False(refused);

			ok = false;
			BattleStaminaCheckHelper.CheckStamina(StageData.GetDataById(3002).stamina, () => ok = true, () => refused = true);
			Assert.True(refused);
			Assert.False(ok);
		}

		[Fact]
		public void QuestInitRefusesADeckWithNoHeroAndAnUnknownStage()
		{
			StartSignedUp();
			ErrorData error = null;
			Valtetec.Service.QuestServiceGenerated.New().QuestInit(2, 3001, 0, false, response => { }, e => error = e);
			RunUntil(() => error != null);
			Assert.Equal(3002, error.errorCode);
			error = null;
			Valtetec.Service.QuestServiceGenerated.New().QuestInit(1, 9999, 0, false, response => { }, e => error = e);
			RunUntil(() => error != null);
			Assert.Equal(3003, error.errorCode);
		}

		[Fact]
		public void CoopQuestStartStartsTheBattleOfItsInitsHashWithTheStagesStaminaAndRefusesAnUnknownHash()
		{
			StartSignedUp();
			bool initialised = false;
			Valtetec.Service.QuestServiceGenerated.New().QuestInit(1, 3001, 0, false, response => initialised = true);
			RunUntil(() => initialised);
			string hash = SectionDataManager.instance.battleSectionData.questHash;
			int stamina = PlayerDataManager.instance.playerData.stamina;

			bool started = false;
			ErrorData error = null;
			CoopQuestServiceGenerated.New().CoopQuestStart(hash, "token", "", response => started = true, e => error = e);
			RunUntil(() => started || error != null);
			Assert.Null(error);
			Assert.Equal(stamina - StageData.GetDataById(3001).stamina, PlayerDataManager.instance.playerData.stamina);

			CoopQuestServiceGenerated.New().CoopQuestStart("unknown", "token", "", response => { }, e => error = e);
			RunUntil(() => error != null);
			Assert.Equal(1101, error.errorCode);
		}

		[Fact]
		public void CoopQuestClearGivesAPlayerOfTheRoomTheStagesMoneyAndRefusesAnUnknownHash()
		{
			// The host's init gives the room's hash; a guest, who has no init of its own, clears the room's stage with it.
			StartSignedUp();
			bool initialised = false;
			Valtetec.Service.QuestServiceGenerated.New().QuestInit(1, 3001, 0, false, response => initialised = true);
			RunUntil(() => initialised);
			string hash = SectionDataManager.instance.battleSectionData.questHash;
			SignUp();
			int money = PlayerDataManager.instance.playerData.money;
			bool cleared = false;
			ErrorData error = null;
			CoopQuestServiceGenerated.New().CoopQuestClear("{\"quest_hash\":\"" + hash + "\"}", response => cleared = true, e => error = e);
			RunUntil(() => cleared || error != null);
			Assert.Null(error);
			Assert.Equal(money + StageData.GetDataById(3001).money, PlayerDataManager.instance.playerData.money);

			CoopQuestServiceGenerated.New().CoopQuestClear("{\"quest_hash\":\"unknown\"}", response => { }, e => error = e);
			RunUntil(() => error != null);
			Assert.Equal(1102, error.errorCode);
		}

		[Fact]
		public void TheEventSchedulesReturnMatchTutorialIsShownOnItsFirstOpeningOnly()
		{
			// The schedule's tab, switched on as the page starts, loads its list through the toggle's change, then the tutorial.
			var scenes = StartTests.NewPlayerToMyPage();
			StartTests.Tap("FooterMenuPanel.OnClickButton:battleButton");
			StartTests.Tap("BattleMenuPageScene.OnClickEventScheduleButton");
			Assert.IsType<EventSchedulePageScene>(scenes.currentPageScene);
			Assert.IsType<TutorialWindowScene>(scenes.currentWindowScene);
			StartTests.Tap("TutorialWindowScene.OnClickFukidashi");
			StartTests.Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.True(EventSchedulePageScene.isShownReturnMatchTutorial);

			StartTests.Tap("EventSchedulePageScene.BackPageScene");
			StartTests.Tap("BattleMenuPageScene.OnClickEventScheduleButton");
			Assert.IsType<EventSchedulePageScene>(scenes.currentPageScene);
			Assert.False(scenes.currentWindowScene != null && scenes.currentWindowScene.gameObject.activeInHierarchy);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ATutorialWindowIsShownOnceAndItsActionCodeRunsOnlyAfterItOnce()
		{
			PlayerPrefs.DeleteAll();
			var scenes = StartTests.StartToTitle();
			var tutorials = TutorialManager.instance;
			int specials = 0;
			tutorials.DoTutorialIfNeeded(TutorialManager.ActionCode.EnableSpecial, () => specials++);
			Assert.Equal(0, specials);

			// The window shows once; its close marks it shown, and the action code it opens runs once.
			bool hidden = false;
			tutorials.ShowTutorialIfNeeded(TutorialData.Code.OnEnableSpecial, null, () => hidden = true);
			Taps.Settle();
			Assert.IsType<TutorialWindowScene>(scenes.currentWindowScene);
			StartTests.Tap("TutorialWindowScene.OnClickFukidashi");
			Assert.True(hidden);
			tutorials.ShowTutorialIfNeeded(TutorialData.Code.OnEnableSpecial);
			Taps.Settle();
			Assert.False(scenes.currentWindowScene != null && scenes.currentWindowScene.gameObject.activeInHierarchy);
			tutorials.DoTutorialIfNeeded(TutorialManager.ActionCode.EnableSpecial, () => specials++);
			tutorials.DoTutorialIfNeeded(TutorialManager.ActionCode.EnableSpecial, () => specials++);
			Assert.Equal(1, specials);
		}

		[Fact]
		public void DeckCheckRefusesAHeroAboveTheQuestsRarityCap()
		{
			StartSignedUp();
			MasterDataManager.instance.SetMasterData(JsonConvert.DeserializeObject<MasterData>(
				"{\"hero\":[{\"id\":3001,\"rarity\":2},{\"id\":3002,\"rarity\":4}],\"quest\":[{\"id\":3002,\"max_rarity\":3}],\"stage\":[{\"id\":3004,\"quest_id\":3002}]}"));
			var stage = StageData.GetDataById(3004);
			bool ok = false;
			BattleLimitCheckHelper.CheckLimit(new PlayerHeroData { heroId = 3001 }, stage, () => ok = true);
			Assert.True(ok);
			ok = false;
			BattleLimitCheckHelper.CheckLimit(new PlayerHeroData { heroId = 3002 }, stage, () => ok = true);
			Assert.False(ok);
		}

		/// <summary>A deck of three heroes, as the battle section holds the deck chosen for a co-op search.</summary>
		class ThreeHeroDeck : IDeckData
		{
			public int deckId { get { return 1; } }
			public List<PlayerHeroData> playerHeroList { get { return new List<PlayerHeroData> { new PlayerHeroData(), new PlayerHeroData(), new PlayerHeroData() }; } }
			public string deckName { get { return ""; } }
			public int deckIndex { get { return 0; } }
		}

		/// <summary>Searches as CoopRoomListPageScene does, for the room type and limits the battle section holds.</summary>
		static List<RoomData> Search(BattleSectionData.RoomType type, int questId = 0, bool kizunaLimit = false, string tag = null)
		{
			// The server is shared by the tests of a run: only this test's rooms count.
			var battle = SectionDataManager.instance.battleSectionData;
			battle.roomType = type;
			battle.isKizunaLimit = kizunaLimit;
			battle.useRoomTagID = tag != null;
			battle.roomTagID = tag;
			battle.playerQuestData = PlayerQuestData.GetDataByQuestId(questId);
			List<RoomData> rooms = null;
			CoopSessionService.New().SearchCoopSessions((metadata, list) => rooms = list);
			RunUntil(() => rooms != null);
			return rooms.Where(r => madeRooms.Contains(r.roomId)).ToList();
		}

		static List<string> madeRooms = new List<string>();

		/// <summary>Makes a room of the stage for the signed-in player, published or not.</summary>
		static RoomData MakeRoom(int stageId, bool publish, string tag = "")
		{
			RoomData room = null;
			bool published = !publish;
			CoopQuestServiceGenerated.New().RoomCreate(1, stageId, tag, false, false, false, response =>
			{
				room = response.room;
				madeRooms.Add(room.roomId);
				if (publish) CoopQuestServiceGenerated.New().RoomPublish(r => published = true);
			});
			RunUntil(() => room != null && published);
			return room;
		}

		[Fact]
		public void RoomListsShowThePublishedRoomsOfOthersThatMatchQuestEpisodeLimitsAndTag()
		{
			StartSignedUp();
			TutorialManager.instance.isTutorialCompleted = true;
			SectionDataManager.instance.battleSectionData.battleDeckData = new ThreeHeroDeck();
			var storyRoom = MakeRoom(3001, true);
			Assert.Equal(3001, storyRoom.questId);

			// A second player makes an event room and keeps it unpublished.
			SignUp();
			MakeRoom(3005, false);
			Assert.Equal(storyRoom.roomId, Assert.Single(Search(BattleSectionData.RoomType.Quest, 3001)).roomId);
			Assert.Empty(Search(BattleSectionData.RoomType.Quest, 3001, kizunaLimit: true));
			Assert.Empty(Search(BattleSectionData.RoomType.Quest, 3003));
			Assert.Equal(storyRoom.roomId, Assert.Single(Search(BattleSectionData.RoomType.AllStory)).roomId);
			Assert.Empty(Search(BattleSectionData.RoomType.AllEvent));

			// Published, the event room is listed to a third player, not to its maker.
			bool done = false;
			CoopQuestServiceGenerated.New().RoomPublish(r => done = true);
			RunUntil(() => done);
			Assert.Empty(Search(BattleSectionData.RoomType.AllEvent));
			SignUp();
			Assert.Single(Search(BattleSectionData.RoomType.AllEvent));
			// The tag list holds both rooms of the normal tag; a room made under an invitation's tag is listed under that tag only.
			var invited = MakeRoom(3001, true, "4321");
			SignUp();
			Assert.Equal(2, Search(BattleSectionData.RoomType.None).Count);
			Assert.Equal(invited.roomId, Assert.Single(Search(BattleSectionData.RoomType.None, tag: "4321")).roomId);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ACoopRoomIsFoundInItsQuestsListAndJoinedUntilItIsFull()
		{
			StartSignedUp();
			new GameObject("Sessions").AddComponent<BattleSessionManager>();
			TutorialManager.instance.isTutorialCompleted = true;
			var battle = SectionDataManager.instance.battleSectionData;
			battle.battleDeckData = new ThreeHeroDeck();
			battle.SetPlayerStageData(PlayerStageData.GetDataByStageId(3001));
			var sessions = new List<CoopSession>();
			Func<Func<bool>, bool> run = done =>
			{
				for (int i = 0; i < 3000 && !done(); i++)
				{
					EngineLoop.RunFrame();
					foreach (var s in sessions) if (s != BattleSessionManager.instance.currentSession) s.Service();
					System.Threading.Thread.Sleep(2);
				}
				return done();
			};
			// The host's room is made on the game's server and the room server, then published.
			CoopSession host = null;
			CoopSessionService.New().MakeCoopSession(PlayerDataManager.instance.CreateCoopPlayer(isHost: true), (metadata, session) => host = session);
			Assert.True(run(() => host != null));
			sessions.Add(host);
			madeRooms.Add(host.roomData.roomId);

			// Three players find it through the quest's list and join; a fourth finds the room full.
			for (int guest = 2; guest <= 5; guest++)
			{
				SignUp();
				var room = Assert.Single(Search(BattleSectionData.RoomType.Quest, 3001));
				Metadata joined = null;
				CoopSession session = null;
				CoopSessionService.New().JoinCoopSession(PlayerDataManager.instance.CreateCoopPlayer(isHost: false), room, (metadata, s) => { joined = metadata; session = s; });
				Assert.True(run(() => joined != null));
				Assert.Equal(guest < 5, joined.isSuccess);
				if (joined.isSuccess) sessions.Add(session);
			}
			Assert.True(run(() => host.playerDeck.battlePlayers.Count == 4));

			// Its maker gone from the realtime room, the room is no longer listed.
			host.Disconnect();
			SignUp();
			Assert.True(run(() => Search(BattleSectionData.RoomType.Quest, 3001).Count == 0));
		}

		[Fact]
		public void ALineInvitationsLinkOpensTheWebPageWhichSendsItsRoomCodeToTheAppsJoinLink()
		{
			StartTests.NewPlayerToMyPage();
			var battle = SectionDataManager.instance.battleSectionData;
			battle.SetPlayerStageData(PlayerStageData.GetDataByStageId(3001));
			RoomTagManager.instance.useRoomTag = false;
			// The LINE window's OK sets a random room tag and shares the message with the invitation URL.
			int opened = Application.openedURLs.Count;
			InviteLineHelper.ShowMultiPlayByLineMessage(battle);
			for (int i = 0; i < 120; i++) EngineLoop.RunFrame();
			StartTests.Tap("OK");
			Assert.True(RoomTagManager.instance.useRoomTag);
			string tag = RoomTagManager.instance.roomTagId;
			Assert.InRange(int.Parse(tag), 10000, 99998);
			string shared = Uri.UnescapeDataString(Assert.Single(Application.openedURLs.Skip(opened)).Replace('+', ' '));
			var link = System.Text.RegularExpressions.Regex.Match(shared, @"http\S*/web/coop_line\?room_code=\S+");
			Assert.True(link.Success, shared);

			// The game's web page redirects to the app's join link with the same room code, which the app reads back.
			using (var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
			{
				var response = http.GetAsync(link.Value).Result;
				Assert.Equal(System.Net.HttpStatusCode.Found, response.StatusCode);
				string app = response.Headers.Location.OriginalString;
				Assert.Equal("musclegame://joincoop?room_code=" + link.Value.Split(new[] { "room_code=" }, StringSplitOptions.None)[1], app);
				Assert.Equal(URLSchemeProcessor.CoopLineHostName, URLSchemeProcessor.GetHost(app));
				Assert.Equal(tag, URLSchemeProcessor.GetPassword(app));
				Assert.Equal(ApplicationLogic.instance.playerCode, URLSchemeProcessor.GetHostUserCode(app));
				// A link without a room code is not found.
				Assert.Equal(System.Net.HttpStatusCode.NotFound, http.GetAsync(link.Value.Split('?')[0]).Result.StatusCode);
			}
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
