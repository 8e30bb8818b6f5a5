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
		static void RunUntil(Func<bool> done, int frames = 3000)
		{
			for (int i = 0; i < frames && !done(); i++)
			{
				EngineLoop.RunFrame();
				System.Threading.Thread.Sleep(2);
			}
			Assert.True(done(), Taps.Describe() + "\n" + string.Join("\n", EngineLoop.Exceptions.Select(e => e.Message)));
		}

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
			RunUntil(() => done || error != null);
			SectionDataManager.instance.signupSectionData.username = "Tester";
			done = false;
			LoginManager.instance.StartSignupSequence(() => SystemServiceGenerated.New().Userinfo(r => done = true, e => error = e), e => error = e);
			RunUntil(() => done || error != null);
			Assert.Null(error);
			return scenes;
		}

		static PlayerColiseumGradeData GradeReward()
		{
			bool done = false;
			ColiseumServiceGenerated.New().ColiseumGradeReward(r => done = true);
			RunUntil(() => done);
			return PlayerColiseumGradeData.GetPlayerColiseumGradeData();
		}

		[Fact]
		public void TheMenuRefusesAMatchWhileTheDeckHasAnEmptySlot()
		{
			var scenes = StartSignedUp();
			GradeReward();
			scenes.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
			RunUntil(() => scenes.currentPageScene is PVPMenuPageScene);
			int frame = Time.frameCount;
			RunUntil(() => Time.frameCount > frame + 300);
			scenes.GetActiveScene<PVPMenuPageScene>().OnClickTagMatchButton();
			// The error window opens (over the PvP tutorial's first window, which the menu opens for a new player).
			RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.text.StartsWith("未設定の超人が含まれています")));
		}

		[Fact]
		public void TheEndedSeasonIsSettledOnceAWinRaisesTheGradeAndAMatchingLeftUnderWayCostsALoss()
		{
			StartSignedUp();
			// The season that ended before the player's first visit is settled once (the menu then opens its result page).
			Assert.Equal(4001, GradeReward().lastColiseumTermId);
			string hash = null;
			ColiseumServiceGenerated.New().ColiseumStart("1", "", r => hash = r.coliseumHash);
			RunUntil(() => hash != null);
			bool finished = false;
			ColiseumServiceGenerated.New().ColiseumFinish("1", (int)PVPSectionData.PVPResultEnum.Win, 0, hash, 0, "", r => finished = true);
			RunUntil(() => finished);
			Assert.Equal(20, PlayerColiseumGradeData.GetPlayerColiseumGradeData().point);

			// A battle's hash is good for one finish.
			Niku.Models.Data.ErrorData error = null;
			ColiseumServiceGenerated.New().ColiseumFinish("1", (int)PVPSectionData.PVPResultEnum.Win, 0, hash, 0, "", r => { }, e => error = e);
			RunUntil(() => error != null);

			// The app stopped during enemy matching: the pending cancel is sent and costs a loss's points.
			PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(true);
			PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
			RunUntil(() => !new PVPMatchingCancelHelper.CancelPenaltyFlag("niku_enemy_matching_cancel_penalty_flag").IsTrue);
			var grade = GradeReward();
			Assert.Equal(10, grade.point);
			Assert.Equal(4001, grade.lastColiseumTermId);
		}

		[Fact]
		public void TwoTeamsAskingForAMatchUnderOnePasswordMeetInOneRoomAsGroupsOneAndTwo()
		{
			StartSignedUp();
			string tag = Guid.NewGuid().ToString("N");
			Niku.Models.Data.Response.ColiseumMatchingResponse first = null, second = null;
			ColiseumServiceGenerated.New().ColiseumMatching("101,102", 0, 0, tag, r => first = r);
			RunUntil(() => first != null);
			ColiseumServiceGenerated.New().ColiseumMatching("103,104", 0, 0, tag, r => second = r);
			RunUntil(() => second != null);
			Assert.Equal(new[] { 1, 2 }, new[] { first.actorGroup, second.actorGroup });
			Assert.Equal(first.roomId, second.roomId);
			Assert.Equal(first.roomToken, second.roomToken);
		}
	}
}
