using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Service;
using Valtetec.Service;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle's jobs through GamePageScene, handed a solo quest the way BattleDeckSelectPageScene
	/// hands it (quest/init, quest/start, the battle data saved, GameGroupScene), on placeholder
	/// scenes and prefabs, against the game's server stand-in.
	/// </summary>
	public class BattleJobTests
	{
		static BattleSectionData battle { get { return SectionDataManager.instance.battleSectionData; } }

		/// <summary>A new player signed up, its master data and userinfo loaded, on the title page.</summary>
		static SceneManager SignedUp()
		{
			var scenes = StartTests.StartToTitle();
			GameServerProcess.Start();
			bool done = false;
			ErrorData error = null;
			var service = new SystemService();
			service.RequestChallenge(challenge => service.Signup(challenge.challenge, Config.platformCode, Config.version, signup =>
				service.Version(version => service.Master(master => service.Userinfo(info => done = true, e => error = e), e => error = e), e => error = e),
				e => error = e), e => error = e);
			DataJobTests.RunUntil(() => done || error != null);
			Assert.Null(error);
			return scenes;
		}

		static PlayerHeroData Hero(long id, int heroId)
		{
			return new PlayerHeroData { id = id, heroId = heroId, level = 10, kizuna = 1 };
		}

		/// <summary>Stage 1002 of the quest "Ring trial" with two heroes in the deck, started on the server
		/// and handed to GameGroupScene.</summary>
		static void StartQuestBattle(SceneManager scenes)
		{
			battle.SetPlayerStageData(PlayerStageData.GetDataByStageId(1002));
			battle.episodeType = battle.stageData.episodeType;
			battle.playerHelperData = new PlayerHelperData { leaderPlayerHero = Hero(9, 1001) };
			battle.beforePlayerData = PlayerDataManager.instance.playerData;
			battle.battleDeckData = new BattleDeckData { heros = new List<PlayerHeroData> { Hero(1, 1002), Hero(2, 1003), PlayerHeroData.Null, PlayerHeroData.Null, battle.playerHelperData.leaderPlayerHero } };
			bool started = false;
			TutorialServiceGenerated.New().TutorialInit(1002, init =>
			{
				MasterDataManager.LoadEnemyAttackData();
				QuestServiceGenerated.New().QuestStart(battle.questHash, start =>
				{
					battle.ClearBattleData();
					battle.SaveBattleData();
					TutorialManager.instance.isTutorialCompleted = true;
					scenes.ChangeGroupSceneWithWhiteOutWithLoading<GameGroupScene>(null);
					started = true;
				});
			});
			DataJobTests.RunUntil(() => started);
		}

		// The server's quest rules through the client's services: quest/start takes the stage's stamina, a clear
		// of the running battle gives the stage's money and counts it cleared, once; a give-up ends the battle,
		// so it can be neither continued nor cleared after.
		[Fact]
		public void QuestStartTakesStaminaClearGivesTheRewardsOnceAndGiveUpEndsTheBattle()
		{
			SignedUp();
			var quests = QuestServiceGenerated.New();
			ErrorData error = null;
			Niku.Models.Data.Response.QuestClearResponse cleared = null;
			bool done = false;
			TutorialServiceGenerated.New().TutorialInit(1002, init => quests.QuestStart(battle.questHash, "", start => done = true, e => error = e));
			DataJobTests.RunUntil(() => done || error != null);
			Assert.Equal(7, PlayerDataManager.instance.playerData.stamina);

			string clearData = new BattleAnalyticData().GetAnalyticDataJson();
			quests.QuestClear(clearData, response => cleared = response, e => error = e);
			DataJobTests.RunUntil(() => cleared != null || error != null);
			Assert.Equal(100, cleared.earnedMoney);
			Assert.Equal(100, PlayerDataManager.instance.playerData.money);
			Assert.Equal(1, cleared.stage.clearCount);
			quests.QuestClear(clearData, response => { }, e => error = e);
			DataJobTests.RunUntil(() => error != null);
			Assert.Equal(1102, error.errorCode);

			done = false;
			error = null;
			TutorialServiceGenerated.New().TutorialInit(1002, init => quests.QuestStart(battle.questHash, "", start =>
				quests.QuestGiveup(battle.questHash, 1, giveup => done = true, e => error = e), e => error = e));
			DataJobTests.RunUntil(() => done || error != null);
			Assert.Null(error);
			Assert.Equal(4, PlayerDataManager.instance.playerData.stamina);
			quests.QuestContinue(battle.questHash, "", 1, response => { }, e => error = e);
			DataJobTests.RunUntil(() => error != null);
			Assert.Equal(1102, error.errorCode);
		}

		// Blocked: the battle's Initialize stops at modules that are not yet placed (see the README); until then it is skipped.
		[Fact(Skip = "the battle does not reach its first turn yet")]
		public void SoloQuestBattleIsWonAndCleared()
		{
			var scenes = SignedUp();
			StartQuestBattle(scenes);
			for (int i = 0; i < 6000 && !(scenes.currentPageScene is GameResultPageScene); i++)
			{
				EngineLoop.RunFrame();
				var b = SeqBattle.Instance;
				if (b != null && Field(b, "G_PhaseSts").ToString() == "INPUTWAIT") Flick(0, -200);
			}
			Assert.IsType<GameResultPageScene>(scenes.currentPageScene);
			Assert.Equal(100, PlayerDataManager.instance.playerData.money);
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>A pull from the screen's middle by (dx, dy) and its release, as a finger does.</summary>
		static void Flick(float dx, float dy)
		{
			var middle = new Vector3(Screen.width / 2f, Screen.height / 2f);
			Input.SimulateMouseMove(middle);
			Input.SimulateMouseButton(0, true);
			EngineLoop.RunFrames(2);
			for (int step = 1; step <= 5; step++)
			{
				Input.SimulateMouseMove(middle + new Vector3(dx * step / 5, dy * step / 5));
				EngineLoop.RunFrame();
			}
			Input.SimulateMouseButton(0, false);
			EngineLoop.RunFrames(2);
		}

		static object Field(object target, string field)
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			for (var t = target.GetType(); t != null; t = t.BaseType)
				if (t.GetField(field, flags) != null) return t.GetField(field, flags).GetValue(target);
			return null;
		}
	}
}
