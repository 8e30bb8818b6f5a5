using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Niku.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;
using RoundGimmickActionData = Valtetec.Models.Data.RoundGimmickActionData;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleRulesTests
	{
		// A solo battle on a fresh ring: 4 allies (slots 0-3) with their special counters at 3; the enemy side's
		// slots (4-19) are not in play.
		static SeqBattle Battle()
		{
			var battle = new GameObject("battle").AddComponent<SeqBattle>();
			if (RingStatus.Instance != null) RingStatus.Instance.ClearResorce();
			DataJobTests.Set(battle, "G_Ring", new RingStatus());
			for (int i = 0; i < 20; i++)
			{
				if (i < 4) RingStatus.Instance.ChrList[i].setSkillCnt(3);
				else RingStatus.Instance.ChrList[i].setTeam(NIKU_ENUMS.BTL_TEAM.TEAM_B);
				if (i >= 4) RingStatus.Instance.ChrList[i].setUseSts(0);
			}
			return battle;
		}

		// The stage's one round: the deck's hero 1 in slot 0 and the given enemies from slot 4 on.
		static StageDataManager Stage(params RoundEnemyData[] enemies)
		{
			var stage = new GameObject("stage").AddComponent<StageDataManager>();
			stage.GetBattleDeckHerosListData = new List<PlayerHeroData> { new PlayerHeroData { heroId = 1 } };
			stage.HeroDataListCnt = 4;
			stage.NowRoundInt = stage.TotalRoundInt = 1;
			stage.RoundEnemyDataList = new Dictionary<int, List<RoundEnemyData>> { { 1, new List<RoundEnemyData>(enemies) } };
			return stage;
		}

		static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		// Turn order: an ally's turn ends the player side (PCEND), the turn end hands over to the enemies
		// (ENSTART); with no enemy able to act the enemy side is empty (-1) and play comes back to the next
		// ally, whose side counts down the special counters of the allies able to act (not a stunned one);
		// after slot 3 comes slot 0 again.
		[Fact]
		public void TurnsPassFromEachAllyToTheEnemySideAndBackToTheNextAlly()
		{
			EngineLoop.Reset();
			var battle = Battle();
			var ring = RingStatus.Instance;
			ring.ChrList[2].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG = true;

			Assert.Equal(true, Call(battle, "_UpdateActID", 0));
			Assert.Equal((0, 0, NIKU_ENUMS.TURNSTATE.PCEND), (ring.G_PhaseID, ring.GetAtkSide(), ring.GetTurnState()));

			Call(battle, "_UpdateAtackSide");
			Assert.Equal(NIKU_ENUMS.TURNSTATE.ENSTART, ring.GetTurnState());
			Assert.Equal(true, Call(battle, "_UpdateActID", 1));
			Assert.Equal((-1, 1), (ring.G_PhaseID, ring.GetAtkSide()));

			Call(battle, "_UpdateAtackSide");
			Assert.Equal(NIKU_ENUMS.TURNSTATE.PCSTART, ring.GetTurnState());
			Assert.Equal(false, Call(battle, "_UpdateActID", 1));
			Assert.Equal((1, 0, NIKU_ENUMS.TURNSTATE.PCEND), (ring.G_PhaseID, ring.GetAtkSide(), ring.GetTurnState()));
			Assert.Equal(new[] { 2, 2, 3, 2 }, ring.ChrList.GetRange(0, 4).ConvertAll(c => c.getSkillCnt(false)).ToArray());

			ring.G_PhaseSavePCID = 3;
			ring.SetTurnState(NIKU_ENUMS.TURNSTATE.PCSTART);
			Call(battle, "_UpdateActID", 5);
			Assert.Equal(0, ring.G_PhaseID);
		}

		// Status flags: the bits set, cleared and tested under the ChrStatus names and under NikuDefine's
		// names for the same bits; the special ball takes the ready bit with it; a knockout counts as dead
		// and not alive unless only the stored bits are asked; death keeps the boss and ball bits only.
		[Fact]
		public void StatusFlagsSetClearAndTestUnderEitherNameAndDeathKeepsOnlyItsBits()
		{
			EngineLoop.Reset();
			var chr = new ChrStatus();
			Assert.True(chr.chkUseChara() && chr.chkAliveChara(false) && !chr.chkDeadChara(false));

			chr.setStatusFlag(NikuDefine.STS_FLAG.SP_JUMP | NikuDefine.STS_FLAG.TO_TOP);
			Assert.True(chr.chkStatusFlag(ChrStatus.CHR_USESTS_SP_JUMP) && chr.chkStatusFlag(ChrStatus.CHR_USESTS_EXPRI));
			chr.clrStatusFlag(ChrStatus.CHR_USESTS_SP_JUMP);
			Assert.False(chr.chkStatusFlag(NikuDefine.STS_FLAG.SP_JUMP));
			Assert.True(chr.chkStatusFlag(NikuDefine.STS_FLAG.TO_TOP));

			chr.setSpecialBall(true);
			chr.setKKDBall();
			Assert.True(chr.chkSpecialBall() && chr.chkStatusFlag(ChrStatus.CHR_USESTS_SKLRDY));
			chr.clrSpecialBall();
			Assert.False(chr.chkSpecialBall() || chr.chkStatusFlag(ChrStatus.CHR_USESTS_SKLRDY));
			Assert.True(chr.hasSpecialOrKKDBall);

			chr.IsKnockedOut = true;
			Assert.True(chr.chkDeadChara(false) && !chr.chkDeadChara(true));
			Assert.True(!chr.chkAliveChara(false) && chr.chkAliveChara(true) && !chr.isEnemyAlive);

			chr.setStatusFlag(ChrStatus.CHR_USESTS_LBOSS | ChrStatus.CHR_USESTS_LEAVEON);
			chr.deadChara();
			Assert.True(chr.chkUseChara() && chr.chkStatusFlag(ChrStatus.CHR_USESTS_LBOSS));
			Assert.False(chr.chkAliveChara(true) || chr.chkLeaveChara() || chr.chkKKDBall());
		}

		// Damage by attribute: the attacker's attribute against the receiver's gives the master's good rate
		// (Fire on Tree, Water on Fire, Tree on Water), its bad rate the other way round, and 1 against its
		// own attribute; the same rule holds for the enemy's hits on an ally.
		[Fact]
		public void AttackDamageFollowsTheAttributeMatchupBothWays()
		{
			EngineLoop.Reset();
			var battle = Battle();
			HeroData.SetDataList(new List<HeroData> { new HeroData { id = 1, attribute = (int)HeroAttribute.Fire } });
			BattleValueData.SetDataList(new List<BattleValueData> {
				new BattleValueData { parameterName = "attribute_good", value = 150 },
				new BattleValueData { parameterName = "attribute_bad", value = 50 } });
			Stage(new RoundEnemyData { attribute = (int)HeroAttribute.Tree },
				new RoundEnemyData { attribute = (int)HeroAttribute.Water },
				new RoundEnemyData { attribute = (int)HeroAttribute.Fire });

			var damage = new List<int>();
			foreach (var (atk, rcv) in new[] { (0, 4), (0, 5), (0, 6), (4, 0), (5, 0) })
				damage.Add((int)(shielded_int)Call(battle, "_getAttackDamage", 1000, atk, rcv, false, false));
			Assert.Equal(new[] { 1500, 500, 1000, 500, 1500 }, damage.ToArray());
		}

		// Win and lose: the enemy side is beaten when every enemy in play is down to 0, or on a boss stage
		// when the boss is; the player side loses when the shared life is gone or every ally is knocked out,
		// but not when the enemies fall at the same moment.
		[Fact]
		public void TheRoundIsWonWhenTheEnemiesOrTheBossFallAndLostWhenLifeOrAlliesAreGone()
		{
			EngineLoop.Reset();
			var battle = Battle();
			var ring = RingStatus.Instance;
			var stage = Stage(new RoundEnemyData(), new RoundEnemyData());
			new GameObject("cash").AddComponent<RingCashManager>();
			Call(RingCashManager.Instance, "InitCashData");
			ring.ChrList[4].setUseSts(3);
			ring.ChrList[5].setUseSts(3);
			ring.G_LifePCNOW = 100;

			ring.ChrList[4].setHitpoint(0);
			Assert.Equal((false, false), (Call(battle, "_ChkAllKill", 1), Call(battle, "_ChkAllKill", 0)));
			ring.G_LifePCNOW = 0;
			Assert.Equal(true, Call(battle, "_ChkAllKill", 0));
			ring.ChrList[5].setHitpoint(0);
			Assert.Equal((true, false), (Call(battle, "_ChkAllKill", 1), Call(battle, "_ChkAllKill", 0)));

			ring.G_LifePCNOW = 100;
			ring.ChrList[4].setHitpoint(500);
			ring.ChrList.GetRange(0, 4).ForEach(c => c.IsKnockedOut = true);
			Assert.Equal(true, Call(battle, "_ChkAllKill", 0));

			stage.RoundEnemyDataList[1][1].isBoss = (int)RoundEnemyData.Type.Boss;
			Assert.Equal(true, Call(battle, "_ChkAllKill", 1));
			ring.ChrList[5].setHitpoint(1);
			Assert.Equal(false, Call(battle, "_ChkAllKill", 1));
		}

		// Damage: an ally's hit on an enemy is its attack less the enemy's defence, but never below 1, taken
		// off the enemy's hit points (hit count 0: the hit counter's display is not set up here).
		[Fact]
		public void HitsTakeTheEnemysDefenceOffButNeverBelowOne()
		{
			EngineLoop.Reset();
			var battle = Battle();
			var ring = RingStatus.Instance;
			HeroData.SetDataList(new List<HeroData> { new HeroData { id = 1 } });
			Stage(new RoundEnemyData());
			new GameObject("cash").AddComponent<RingCashManager>();
			Call(RingCashManager.Instance, "InitCashData");
			ring.ChrList[4].setUseSts(3);
			ring.ChrList[4].setDefence(200);
			var lives = new ChrLife[20];
			for (int i = 0; i < 20; i++)
			{
				var go = new GameObject("life");
				var bar = go.AddComponent<HpBar>();
				foreach (var sprite in new[] { "FrontHpSprite", "BackHpSprite", "FrameHpSprite" })
					DataJobTests.Set(bar, sprite, go.AddComponent<UISprite>());
				DataJobTests.Set(bar, "HpBarObj", go);
				DataJobTests.Set(lives[i] = go.AddComponent<ChrLife>(), "G_HpBar", bar);
			}
			DataJobTests.Set(battle, "G_ChrLife", lives);

			Assert.Equal(200, (int)battle.UpdateDmage(4, 0, 400, false, 0));
			Assert.Equal(800, ring.ChrList[4].getHitpoint());
			Assert.Equal(1, (int)battle.UpdateDmage(4, 0, 100, false, 0));
			Assert.Equal(799, ring.ChrList[4].getHitpoint());
		}

		// Round gimmicks: the state in effect at a turn is the latest action at or before it in the gimmick's
		// cycle (as long as its largest action turn), across turns that have no action row.
		[Fact]
		public void ARoundGimmicksStateIsItsLatestActionInTheCycle()
		{
			var kenzan = (int)RoundGimmickActionData.ActionType.KenzanEnable;
			RoundGimmickActionData.SetDataList(new List<RoundGimmickActionData> {
				new RoundGimmickActionData(1, 1, 1, kenzan, 1, 0, 0), new RoundGimmickActionData(2, 1, 4, kenzan, 2, 0, 0) });
			var gimmick = new RoundGimmickData(1, (int)RoundGimmickData.Type.Kenzan);
			Assert.Equal(new[] { 1, 1, 1, 2, 1 }, new[] { 1, 2, 3, 4, 5 }.Select(turn => gimmick.GetStateByRoundTurn(turn).id));
		}

		// A directional floor whose next state is no floor turn skips its entry animation, and so stays free to
		// turn at the next turn's start.
		[Fact]
		public void AFloorWithNoTurnAheadSkipsItsEntryAnimationAndStaysFreeToTurn()
		{
			EngineLoop.Reset();
			new GameObject("battle").AddComponent<SeqBattle>();
			RoundGimmickActionData.SetDataList(new List<RoundGimmickActionData> {
				new RoundGimmickActionData(1, 1, 1, (int)RoundGimmickActionData.ActionType.KenzanEnable, 1, 0, 0) });
			RoundGimmickData.SetDataList(new List<RoundGimmickData> { new RoundGimmickData(1, (int)RoundGimmickData.Type.DirectionalFloor) });
			var exObj = new GameObject("exobj").AddComponent<RingExObj>();
			typeof(RingExObj).GetProperty("G_OptionValue").SetValue(exObj, 1);
			var floor = new GameObject("floor");
			floor.SetActive(false);
			floor.transform.SetParent(exObj.transform, false);
			var gimmick = floor.AddComponent<EnemyGimmick_DirectionalFloor>();
			DataJobTests.Set(gimmick, "plate", new GameObject("plate"));
			DataJobTests.Set(gimmick, "shadow", new GameObject("shadow"));
			DataJobTests.Set(gimmick, "spriteAnimations", new List<UISpriteAnimation>());
			DataJobTests.Set(gimmick, "speedUpWidgets", new List<UIWidget> { new GameObject("up").AddComponent<UIWidget>() });
			DataJobTests.Set(gimmick, "speedDownWidgets", new List<UIWidget> { new GameObject("down").AddComponent<UIWidget>() });
			floor.SetActive(true);

			gimmick.AnimationPlayIN(0.1f);
			EngineLoop.RunFrames(10);
			Assert.False((bool)typeof(EnemyGimmick_DirectionalFloor).GetField("isPlayAnimation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gimmick));
		}
	}
}
