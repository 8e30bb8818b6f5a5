using System;
using System.Linq;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The coliseum part's jobs and rules, from the PvP menu and its services against the game's server stand-in.</summary>
	public class PvpTests
	{
		/// <summary>The first scene with master data and a signed-up player whose userinfo is loaded.</summary>
		static SceneManager StartSignedUp()
		{
			var scenes = StartTests.StartToTitle();
			// A fresh install: no tutorial seen, no matching cancel pending.
			PlayerPrefs.DeleteAll();
			GameServerProcess.Start();
			var service = new SystemService();
			bool done = false;
			ErrorData error = null;
			service.Version(version => service.Master(response => done = true, e => error = e), e => error = e);
			DataJobTests.RunUntil(() => done || error != null);
			SectionDataManager.instance.signupSectionData.username = "Tester";
			done = false;
			LoginManager.instance.StartSignupSequence(() => SystemServiceGenerated.New().Userinfo(r => done = true, e => error = e), e => error = e);
			DataJobTests.RunUntil(() => done || error != null);
			Assert.Null(error);
			return scenes;
		}

		static PlayerColiseumGradeData GradeReward()
		{
			bool done = false;
			ColiseumServiceGenerated.New().ColiseumGradeReward(r => done = true);
			DataJobTests.RunUntil(() => done);
			return PlayerColiseumGradeData.GetPlayerColiseumGradeData();
		}

		[Fact]
		public void TheMenuRefusesAMatchWhileTheDeckHasAnEmptySlot()
		{
			var scenes = StartSignedUp();
			GradeReward();
			scenes.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
			DataJobTests.RunUntil(() => scenes.currentPageScene is PVPMenuPageScene);
			int frame = Time.frameCount;
			DataJobTests.RunUntil(() => Time.frameCount > frame + 300);
			scenes.GetActiveScene<PVPMenuPageScene>().OnClickTagMatchButton();
			// The error window opens (over the PvP tutorial's first window, which the menu opens for a new player).
			DataJobTests.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text.StartsWith("未設定の超人が含まれています")));
		}

		[Fact]
		public void TheEndedSeasonIsSettledOnceAWinRaisesTheGradeAMatchingLeftUnderWayCostsALossAndATagRoomLeftStamina()
		{
			StartSignedUp();
			// The season that ended before the player's first visit is settled once (the menu then opens its result page):
			// the new player's starting points (start_grade_point, 30) are kept as the season's and start again at half.
			var settled = GradeReward();
			Assert.Equal(4001, settled.lastColiseumTermId);
			Assert.Equal(30, settled.lastColiseumPoint);
			Assert.Equal(15, settled.point);
			string hash = null;
			ColiseumServiceGenerated.New().ColiseumStart("1", "", r => hash = r.coliseumHash);
			DataJobTests.RunUntil(() => hash != null);
			bool finished = false;
			ColiseumServiceGenerated.New().ColiseumFinish("1", (int)PVPSectionData.PVPResultEnum.Win, 0, hash, 0, "", r => finished = true);
			DataJobTests.RunUntil(() => finished);
			Assert.Equal(35, PlayerColiseumGradeData.GetPlayerColiseumGradeData().point);

			// A battle's hash is good for one finish.
			Niku.Models.Data.ErrorData error = null;
			ColiseumServiceGenerated.New().ColiseumFinish("1", (int)PVPSectionData.PVPResultEnum.Win, 0, hash, 0, "", r => { }, e => error = e);
			DataJobTests.RunUntil(() => error != null);

			// The app stopped during enemy matching: the pending cancel is sent and costs a loss's points.
			PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(true);
			PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
			DataJobTests.RunUntil(() => !new PVPMatchingCancelHelper.CancelPenaltyFlag("niku_enemy_matching_cancel_penalty_flag").IsTrue);
			var grade = GradeReward();
			Assert.Equal(25, grade.point);
			Assert.Equal(4001, grade.lastColiseumTermId);

			// A tag room left after the partner came costs the stamina that the room's page names, not points.
			int stamina = PlayerDataManager.instance.playerData.stamina;
			PVPMatchingCancelHelper.SetTagMatchingCancelFlag(true);
			PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
			DataJobTests.RunUntil(() => !new PVPMatchingCancelHelper.CancelPenaltyFlag("niku_tag_matching_cancel_penalty_flag").IsTrue);
			Assert.Equal(stamina - ColiseumValueData.cancelStamina, PlayerDataManager.instance.playerData.stamina);
			Assert.Equal(25, GradeReward().point);
		}

		/// <summary>Runs frames until the page of this type is open and loaded.</summary>
		static T OpenPage<T>(SceneManager scenes) where T : PageSceneRoot
		{
			DataJobTests.RunUntil(() => scenes.currentPageScene is T && !scenes.isLoading);
			EngineLoop.RunFrames(30);
			return (T)scenes.currentPageScene;
		}

		static void Click(string name) { UnityEngine.Object.FindObjectsOfType<PlayerHeroGridIcon>().First(i => i.name == name).OnClick(); }

		[Fact]
		public void TheSoloDeckTakesFourHeroesFromTheGridAndLeavingTheHeroSelectSavesIt()
		{
			var scenes = StartSignedUp();
			// From the battle group, whose sort panel the hero grid uses, as the solo deck page opens it from its first
			// slot: the slot is picked, and a grid hero replaces it.
			scenes.JumpPageSceneWithBlackOut<BattleMenuPageScene>();
			OpenPage<BattleMenuPageScene>(scenes);
			PVPSoloDeckHeroSelectPageScene.initialSelectedIndex = 0;
			scenes.JumpPageSceneWithBlackOut<PVPSoloDeckHeroSelectPageScene>();
			OpenPage<PVPSoloDeckHeroSelectPageScene>(scenes);
			Click("listItemPrefab0000");
			for (int slot = 1; slot < 4; slot++)
			{
				Click("playerHeroGridIconList" + slot);
				Click("listItemPrefab000" + slot);
			}
			scenes.JumpPageSceneWithBlackOut<PVPSoloDeckSelectPageScene>();
			OpenPage<PVPSoloDeckSelectPageScene>(scenes);
			// The server's answer: four different heroes of the player's.
			var ids = PlayerColiseumSingleDeckData.GetCurrentDeckData().playerHeroIds;
			Assert.Equal(4, ids.Count);
			Assert.Equal(4, ids.Where(id => PlayerDataManager.instance.GetDataByLongId<PlayerHeroData>(id) != null).Distinct().Count());
		}

		[Fact]
		public void TheBattleRecordCountsAColiseumBattlePlayed()
		{
			var scenes = StartSignedUp();
			string hash = null;
			ColiseumServiceGenerated.New().ColiseumStart("1", "", r => hash = r.coliseumHash);
			DataJobTests.RunUntil(() => hash != null);
			bool finished = false;
			ColiseumServiceGenerated.New().ColiseumFinish("1", (int)PVPSectionData.PVPResultEnum.Lose, 0, hash, 0, "", r => finished = true);
			DataJobTests.RunUntil(() => finished);
			// The loss costs lose_grade_minus_point (10) of the new player's 30.
			Assert.Equal(20, PlayerColiseumGradeData.GetPlayerColiseumGradeData().point);
			scenes.JumpPageSceneWithBlackOut<BattleRecordPageScene>();
			var page = OpenPage<BattleRecordPageScene>(scenes);
			Func<string, string> label = name => page.GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text;
			DataJobTests.RunUntil(() => label("totalPlaysLabel") != "");
			Assert.Equal("1", label("totalPlaysLabel"));
			Assert.Equal("0", label("totalClearLabel"));
		}

		[Fact]
		public void TwoTeamsAskingForAMatchUnderOnePasswordMeetInOneRoomAsGroupsOneAndTwo()
		{
			StartSignedUp();
			string tag = Guid.NewGuid().ToString("N");
			Niku.Models.Data.Response.ColiseumMatchingResponse first = null, second = null;
			ColiseumServiceGenerated.New().ColiseumMatching("101,102", 0, 0, tag, r => first = r);
			DataJobTests.RunUntil(() => first != null);
			ColiseumServiceGenerated.New().ColiseumMatching("103,104", 0, 0, tag, r => second = r);
			DataJobTests.RunUntil(() => second != null);
			Assert.Equal(new[] { 1, 2 }, new[] { first.actorGroup, second.actorGroup });
			Assert.Equal(first.roomId, second.roomId);
			Assert.Equal(first.roomToken, second.roomToken);
		}

		/// <summary>Signs up another player in this process; the requests that follow go as that player.</summary>
		static void SignUp()
		{
			bool done = false;
			ErrorData error = null;
			SystemServiceGenerated.New().RequestChallenge(challenge => SystemServiceGenerated.New()
				.Signup(challenge.challenge, Config.platformCode, Config.version, response => done = true, e => error = e), e => error = e);
			DataJobTests.RunUntil(() => done || error != null);
			Assert.Null(error);
		}

		[Fact]
		public void APasswordedTagRoomIsListedUnderItsPasswordToOthersAndJoinedThroughTheRelay()
		{
			EngineLoop.Reset();
			GameServerProcess.Start();
			var root = new GameObject("BaseScene");
			root.AddComponent<BackendWWWAsynchronousSender>();
			root.AddComponent<BattleSessionManager>();
			GooglePlayGames.OurUtils.PlayGamesHelperObject.CreateObject();
			string password = Guid.NewGuid().ToString("N").Substring(0, 6);

			// The host makes the room on the game's server and the relay; making it publishes it.
			SignUp();
			string hostSession = ApplicationLogic.instance.sessionId, hostToken = ApplicationLogic.instance.gameToken;
			Niku.Models.Data.Response.ColiseumTagRoomCreateResponse made = null;
			ColiseumServiceGenerated.New().ColiseumTagRoomCreate(password, r => made = r);
			DataJobTests.RunUntil(() => made != null);
			PvpSession host = null;
			PvpSessionService.New().CreatePasswordedTagMatchingRoom(new PvpPlayer(true, 1, 0, new System.Collections.Generic.List<PlayerHeroData>(), new PlayerHelperData { id = 1 }),
				made.room.roomId, made.room.roomToken, (metadata, session) => host = session);
			DataJobTests.RunUntil(() => host != null);
			Func<string, System.Collections.Generic.List<ColiseumTagRoomData>> list = tag =>
			{
				System.Collections.Generic.List<ColiseumTagRoomData> rooms = null;
				ColiseumServiceGenerated.New().ColiseumTagRoomList(tag, r => rooms = r.rooms);
				DataJobTests.RunUntil(() => rooms != null);
				return rooms;
			};
			Assert.Empty(list(password));

			// Another player finds it under its password only, and joins it.
			SignUp();
			Assert.Empty(list(password + "x"));
			var room = Assert.Single(list(password));
			PvpSession guest = null;
			PvpSessionService.New().JoinPasswordedTagMatchingRoom(new PvpPlayer(false, 2, 0, new System.Collections.Generic.List<PlayerHeroData>(), new PlayerHelperData { id = 2 }),
				room, (metadata, session) => guest = session);
			for (int i = 0; i < 3000 && (guest == null || host.playerDeck.battlePlayers.Count < 2); i++)
			{
				EngineLoop.RunFrame();
				if (host != BattleSessionManager.instance.currentSession) host.Service();
				System.Threading.Thread.Sleep(2);
			}
			Assert.True(guest.IsInRoom);
			Assert.Equal(2, host.playerDeck.battlePlayers.Count);

			// The maker leaving (its page's cancel, through the tag match backend) takes the room off the list.
			string guestSession = ApplicationLogic.instance.sessionId, guestToken = ApplicationLogic.instance.gameToken;
			ApplicationLogic.instance.sessionId = hostSession;
			ApplicationLogic.instance.gameToken = hostToken;
			SectionDataManager.instance.pvpSectionData.pvpSession = host;
			RoomTagManager.instance.coliseumUseRoomTag = true;
			new TagMatchPhotonBackend().ClearTagMatchingSession();
			DataJobTests.RunUntil(() => !ApplicationLogic.instance.isDuringExecution);
			ApplicationLogic.instance.sessionId = guestSession;
			ApplicationLogic.instance.gameToken = guestToken;
			Assert.Empty(list(password));
		}
	}
}
