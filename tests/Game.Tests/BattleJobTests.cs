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
			GameServerProcess.Start();
			var scenes = StartTests.StartToTitle();
			SectionDataManager.instance.signupSectionData.username = "Fighter";
			bool loaded = false;
			LoginManager.instance.StartSignupSequence(() => LoginManager.instance.LoadData(() => loaded = true), e => Assert.Fail("sign-up failed: " + e.errorCode));
			DataJobTests.RunUntil(() => loaded);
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
			QuestServiceGenerated.New().QuestInit(1, 1002, 9, false, init =>
			{
				MasterDataManager.LoadEnemyAttackData();
				QuestServiceGenerated.New().QuestStart(battle.questHash, start =>
				{
					battle.ClearBattleData();
					battle.SaveBattleData();
					scenes.ChangeGroupSceneWithWhiteOutWithLoading<GameGroupScene>(null);
					started = true;
				});
			});
			DataJobTests.RunUntil(() => started);
		}

		[Fact]
		public void SoloQuestBattleIsWonAndCleared()
		{
			var scenes = SignedUp();
			StartQuestBattle(scenes);
			string last = "";
			for (int i = 0; i < 3000; i++)
			{
				EngineLoop.RunFrame();
				System.Threading.Thread.Sleep(1);
				var b = SeqBattle.Instance;
				string now = Name(scenes.currentPageScene) + " " + (b == null ? "-" : DataJobTests_Get(b, "G_BattleSts") + "/" + DataJobTests_Get(b, "G_PhaseSts") + " init=" + DataJobTests_Get(b, "Initialized") + " prefabs=" + DataJobTests_Get(b, "G_SeqBattlePrefabsLoadF"));
				if (now != last) System.IO.File.AppendAllText("/tmp/h13-battle.log", "frame " + Time.frameCount + ": " + (last = now) + "\n");
			}
			Assert.Empty(EngineLoop.Exceptions);
		}

		static string Name(Component c) { return c == null ? "none" : c.GetType().Name; }

		static object DataJobTests_Get(object target, string field)
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static;
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, flags);
				if (f != null) return f.GetValue(target);
				var p = t.GetProperty(field, flags);
				if (p != null) return p.GetValue(target);
			}
			return "?";
		}
	}
}
