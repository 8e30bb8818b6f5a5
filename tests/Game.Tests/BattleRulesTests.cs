using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleRulesTests
	{
		// A solo battle on a fresh ring: 4 allies (slots 0-3) with their special counters at 3, no enemy in play.
		static SeqBattle Battle()
		{
			var battle = new GameObject("battle").AddComponent<SeqBattle>();
			if (RingStatus.Instance != null) RingStatus.Instance.ClearResorce();
			typeof(SeqBattle).GetField("G_Ring", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(battle, new RingStatus());
			for (int i = 0; i < 20; i++)
			{
				if (i < 4) RingStatus.Instance.ChrList[i].setSkillCnt(3);
				else RingStatus.Instance.ChrList[i].setUseSts(0);
			}
			return battle;
		}

		static object Call(SeqBattle battle, string name, params object[] args)
		{
			return typeof(SeqBattle).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(battle, args);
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
	}
}
