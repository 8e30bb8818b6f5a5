using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MovesTests
	{
		class FadeHost : MonoBehaviour { }

		// The moves' effects run their animations through Fade.FloatFade: progress from 0 to exactly 1,
		// one step a fixed update, by the scaled fixed step or, when the caller asks for unscaled time
		// (under any of the names the callers use), by the fixed 0.0234375.
		[Fact]
		public void FadeStepsByScaledOrUnscaledTimeAsTheCallerNamesIt()
		{
			EngineLoop.Reset();
			var host = new GameObject("fade").AddComponent<FadeHost>();
			var scaled = new List<float>();
			var unscaled = new List<float>();
			var ignoring = new List<float>();
			host.StartCoroutine(NORVIRIX.Fade.FloatFade(t => scaled.Add(t), 0.1f));
			host.StartCoroutine(NORVIRIX.Fade.FloatFade(t => unscaled.Add(t), 0.1f, isScaledTime: false));
			host.StartCoroutine(NORVIRIX.Fade.FloatFade(t => ignoring.Add(t), duration: 0.1f, ignoreTimeScale: true));
			Time.timeScale = 0.5f;
			EngineLoop.RunFrames(60);

			Assert.Equal(new[] { 0f, 0.234375f, 0.46875f, 0.703125f, 0.9375f, 1f }, unscaled.ToArray(), new FloatNear());
			Assert.Equal(unscaled, ignoring);
			Assert.NotEqual(unscaled[1], scaled[1], 3);
			Assert.Equal(1f, scaled[scaled.Count - 1]);
		}

		// The battle plays a special move through the setting its type finds: a single move by its type, a
		// tag move under its main and its sub type alike, anything else through the None settings.
		[Fact]
		public void SpecialMoveSettingsAreFoundByTypeAndTagMovesByEitherHalf()
		{
			EngineLoop.Reset();
			var mountain = Niku.Models.Data.SpecialData.Type.MountainDrop.GetSpSetting();
			Assert.IsType<SpMountainDrop>(mountain);
			Assert.Equal(SpSetting.BossWeakHit.True, mountain.GetSkillBossWeakHit());
			Assert.Same(SingleSpSetting.None, ((Niku.Models.Data.SpecialData.Type)int.MaxValue).GetSpSetting());

			var main = Niku.Models.Data.TagSpecialData.Type.XmaspringBazookaMain.GetTagSpSetting();
			Assert.IsType<SpXmaspringBazooka>(main);
			Assert.Same(main, Niku.Models.Data.TagSpecialData.Type.XmaspringBazookaSub.GetTagSpSetting());
		}

		// A combo's reach follows its rank where the move says so (Motor Kick: 3 to 6 times 70), and a
		// combo with no settings of its own keeps the default of no reach.
		[Fact]
		public void ComboReachFollowsRankAndUnknownCombosKeepTheDefault()
		{
			EngineLoop.Reset();
			var motorKick = Niku.Models.Data.ComboData.Type.MotorCyclingKick.GetComboSetting();
			Assert.Equal(new[] { 210f, 280f, 350f, 420f }, new[] { 0, 1, 2, 3 }.Select(motorKick.GetComboHitLen));
			Assert.Equal(-1f, ((Niku.Models.Data.ComboData.Type)int.MaxValue).GetComboSetting().GetComboHitLen(2));
		}

		// A special move's weak-point rule decides its hits on the boss: True always hits, False never,
		// Decision only where the attacker reaches the boss's weak point; a tag move asks its tag setting.
		[Fact]
		public void SpecialMoveWeakPointHitFollowsTheMovesRule()
		{
			EngineLoop.Reset();
			var battle = new GameObject("battle").AddComponent<SeqBattle>();
			battle.gameObject.AddComponent<StageDataManager>();
			battle.gameObject.AddComponent<RingCashManager>();
			battle.gameObject.BroadcastMessage("OnStartScene", true, SendMessageOptions.DontRequireReceiver);
			if (RingStatus.Instance != null) RingStatus.Instance.ClearResorce();
			var ring = new RingStatus();
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			typeof(SeqBattle).GetField("G_Ring", flags).SetValue(battle, ring);
			ring.G_BossSlotL = 4;

			battle.G_SkillType1 = Niku.Models.Data.SpecialData.Type.MountainDrop;
			Assert.True(SeqBattle.ChkHitWeak(4, 0, 1, true));
			battle.G_SkillType1 = Niku.Models.Data.SpecialData.Type.CamelClutch;
			Assert.False(SeqBattle.ChkHitWeak(4, 0, 1, true));
			ring.ChrList[0].setNowPos(ring.ChrList[4].GetWeakHitPos(), false);
			Assert.True(SeqBattle.ChkHitWeak(4, 0, 1, true));
			battle.G_SkillType1 = Niku.Models.Data.SpecialData.Type.None;
			Assert.False(SeqBattle.ChkHitWeak(4, 0, 1, true));
			battle.G_SkillTagFlag = true;
			battle.G_SkillType2 = Niku.Models.Data.TagSpecialData.Type.XmaspringBazookaSub;
			Assert.True(SeqBattle.ChkHitWeak(4, 0, 1, true));
		}

		// A combo fires once a turn; Garlic, outside PvP, once more for each rank above the first.
		[Fact]
		public void ComboUsesInATurnFollowTheCombosRule()
		{
			EngineLoop.Reset();
			new GameObject("battle").AddComponent<SeqBattle>();
			var rank3 = new Niku.Models.Data.ComboData { rank = 2 };
			Assert.Equal(3, Niku.Models.Data.ComboData.Type.Garlic.GetComboSetting().GetUsableCountInTurn(rank3));
			Assert.Equal(1, Niku.Models.Data.ComboData.Type.MotorCyclingKick.GetComboSetting().GetUsableCountInTurn(rank3));
		}

		class FloatNear : IEqualityComparer<float>
		{
			public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4f; }
			public int GetHashCode(float v) { return 0; }
		}
	}
}
