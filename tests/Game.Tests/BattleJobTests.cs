using System;
using System.Collections.Generic;
using System.Linq;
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

		/// <summary>A new player's way from MyPage to an open event stage's battle, solo with a helper, as the
		/// README's quest runs tap it; the battle waits for the first pull.</summary>
		static SceneManager StartEventBattle(string stage)
		{
			var scenes = StartTests.NewPlayerToMyPage();
			foreach (var tap in new[] { "FooterMenuPanel.OnClickButton:battleButton", "BattleMenuBanner.OnClickBanner", "Open event", stage,
				"RoomModeSelectWindow.OnClickProperties:soloButton", "助っ人", "BattleDeckSelectPageScene.OnClickBattleStartButton" })
				StartTests.Tap(tap);
			return scenes;
		}

		// A won quest battle (stage 3006, two rounds), interrupted: after the first pull the program stops mid-battle, the
		// next start's sign-in asks to resume, and its yes reopens the battle at the saved turn. Each pull aims the acting
		// hero at the nearest enemy standing, until the enemies fall; the tip window's O K opens the result page, whose
		// taps go back to the battle menu, and quest/clear gave the stage's money. The next start's help page's inquiry
		// uploads the battles' log files (game_log): the server's answer clears them and the mail carries the upload's code.
		[Fact]
		public void SoloQuestBattleIsInterruptedResumedAtItsSavedTurnAndWon()
		{
			StartEventBattle("Event rematch");
			int money = PlayerDataManager.instance.playerData.money;
			StartTests.Tap(AimAtNearestEnemy());
			int turn = SeqBattle.Instance.G_TurnNum;
			var scenes = StartTests.StartToTitle();
			StartTests.Tap("TitlePageScene.OnClickTapToStart");
			Assert.Contains("前回中断されたゲームを", Taps.Describe());
			StartTests.Tap("はい");
			Assert.Equal(SeqBattle.PHASE_STS.INPUTWAIT, SeqBattle.Instance.G_PhaseSts);
			Assert.Equal(turn, (int)SeqBattle.Instance.G_TurnNum);
			for (int i = 0; i < 20 && Taps.Describe().Contains("window none | battle STGEXEC INPUTWAIT"); i++) StartTests.Tap(AimAtNearestEnemy());
			StartTests.Tap("O K");
			for (int i = 0; i < 5 && scenes.currentPageScene is GameResultPageScene; i++) StartTests.Tap("BattleRewardGameResultPage.OnFinishPage");
			Assert.IsType<BattleMenuPageScene>(scenes.currentPageScene);
			Assert.Equal(money + 100, PlayerDataManager.instance.playerData.money);
			var logs = new System.IO.DirectoryInfo(System.IO.Path.Combine(Application.persistentDataPath, "Log", "Battle"));
			Assert.Contains(logs.GetFiles("*BATTLE_LOG.txt"), log => log.Name.Contains("-SoloResume-"));
			StartTests.StartToTitle();
			foreach (var tap in new[] { "TitlePageScene.OnClickTapToStart", "MyPagePageScene.OnClickMenuButton", "ヘルプ" }) StartTests.Tap(tap);
			Application.openedURLs.Clear();
			StartTests.Tap("WebViewPageScene.OnClickInquiry");
			DataJobTests.RunUntil(() => Application.openedURLs.Count > 0);
			Assert.Contains("Reference%20Code", Application.openedURLs[0]);
			Assert.Empty(logs.GetFiles("*BATTLE_LOG.txt"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		// A lost quest battle: stage 3005's enemy outlasts the deck, its attack empties the deck's life and the continue
		// window opens; its no, the give-up window's yes and the tip window's O K end the battle with quest/giveup and go back to
		// the battle menu, and a continue of that battle is refused.
		[Fact]
		public void LostQuestBattleIsGivenUp()
		{
			var scenes = StartEventBattle("Event bout");
			string hash = battle.questHash;
			for (int i = 0; i < 20 && Taps.Describe().Contains("window none"); i++) StartTests.Tap(AimAtNearestEnemy());
			Assert.IsType<GameContinueWindowScene>(scenes.currentWindowScene);
			StartTests.Tap("いいえ");
			StartTests.Tap("はい");
			StartTests.Tap("O K");
			Assert.IsType<BattleMenuPageScene>(scenes.currentPageScene);
			ErrorData error = null;
			QuestServiceGenerated.New().QuestContinue(hash, "", 1, response => { }, e => error = e);
			DataJobTests.RunUntil(() => error != null);
			Assert.Equal(1102, error.errorCode);
			Assert.Empty(EngineLoop.Exceptions);
		}

		// A hero's skill (stage 1500, whose one enemy outlasts many pulls): each hero in turn, its skill count run down
		// (as ten turns leave it), taps its panel, which arms its skill, and pulls at the enemy; the pull that hits runs the
		// skill's sequence (the buster), whose damage is far above a plain shot's, and the turn ends with the battle waiting
		// for the next pull.
		[Fact]
		public void HeroSkillStrikesTheEnemy()
		{
			StartEventBattle("Skill bout");
			var ring = SeqBattle.Instance.RingStatus;
			var enemy = ring.ChrList[4];
			int damage = 0;
			for (int i = 0; i < 8 && damage < 1000; i++)
			{
				int hp = enemy.getHitpoint();
				ring.ChrList[ring.G_PhaseID].setSkillCnt(0);
				StartTests.Tap("SeqBattle.OnClickChrInfo:" + (ring.G_PhaseID + 1));
				Assert.True(SeqBattle.ChkSkillExec(ring.G_PhaseID));
				StartTests.Tap(AimAtNearestEnemy());
				damage = hp - enemy.getHitpoint();
			}
			Assert.True(damage > 1000, "skill damage " + damage);
			Assert.Equal(SeqBattle.PHASE_STS.INPUTWAIT, SeqBattle.Instance.G_PhaseSts);
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>The start's pull that shoots the acting hero at the nearest enemy standing (the ball flies
		/// against the pull).</summary>
		static string AimAtNearestEnemy()
		{
			var ring = SeqBattle.Instance.RingStatus;
			var me = ring.ChrList[ring.G_PhaseID].nowpos2;
			var target = ring.ChrList.Where(c => !SeqBattle.ChkCharaPlayer(c.getChrid()) && c.chkUseChara() && !c.chkDeadChara() && !c.chkLeaveChara())
				.OrderBy(c => (c.nowpos2 - me).magnitude).First().nowpos2;
			var pull = (me - target).normalized * 200f;
			return "flick:" + (int)pull.x + "," + (int)pull.y;
		}
	}
}
