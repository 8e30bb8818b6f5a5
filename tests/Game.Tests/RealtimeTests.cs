using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RealtimeTests
	{
		/// <summary>Points the clients made next at a room server of their own: a new game's server on a free port, its relay one above.</summary>
		static void UseNewRelay()
		{
			GameServerProcess.Stop();
			Environment.SetEnvironmentVariable("PHOTON_SERVER", null);
		}

		/// <summary>The first scene's singletons, the game's server and a room server of the test's own, then a signed-up player.</summary>
		static void StartSignedIn()
		{
			UseNewRelay();
			GameServerProcess.Start();
			var root = new GameObject("BaseScene");
			root.AddComponent<BackendWWWAsynchronousSender>();
			root.AddComponent<BattleSessionManager>();
			GooglePlayGames.OurUtils.PlayGamesHelperObject.CreateObject();
			bool signedUp = false;
			Niku.Models.Data.ErrorData error = null;
			Niku.Service.SystemServiceGenerated.New().RequestChallenge(challenge => Niku.Service.SystemServiceGenerated.New()
				.Signup(challenge.challenge, Config.platformCode, Config.version, response => signedUp = true, e => error = e), e => error = e);
			RunUntil(() => signedUp || error != null);
			Assert.Null(error);
		}

		/// <summary>Runs frames until done; BattleSessionManager services the newest session, the test the others.</summary>
		static void RunUntil(Func<bool> done, params MultiplayerSession[] others)
		{
			for (int i = 0; i < 3000 && !done(); i++)
			{
				EngineLoop.RunFrame();
				foreach (var session in others)
				{
					if (session != BattleSessionManager.instance.currentSession) session.Service();
				}
				System.Threading.Thread.Sleep(2);
			}
			Assert.True(done(), string.Join("\n", EngineLoop.Exceptions));
		}

		/// <summary>Two players go through tag matching, as the PvP menu starts it; the first makes the room, the second joins it.</summary>
		static void MatchTwoPvpPlayers(out PvpSession host, out PvpSession guest)
		{
			StartSignedIn();
			MatchPvpPair(1, out host, out guest);
		}

		/// <summary>Players id and id + 1 make and join a tag room, while the sessions made before go on.</summary>
		static void MatchPvpPair(int id, out PvpSession host, out PvpSession guest, params MultiplayerSession[] others)
		{
			PvpSession made = null, joined = null;
			var hostPlayer = new PvpPlayer(true, id, 0, new List<Niku.Models.Data.PlayerHeroData>(), new Niku.Models.Data.PlayerHelperData { id = id });
			PvpSessionService.New().JoinOrCreateTagMatchingRoom(hostPlayer, 3, 1, 0, (metadata, session) => made = session);
			RunUntil(() => made != null, others);
			Assert.True(made.IsInRoom);
			var guestPlayer = new PvpPlayer(true, id + 1, 0, new List<Niku.Models.Data.PlayerHeroData>(), new Niku.Models.Data.PlayerHelperData { id = id + 1 });
			PvpSessionService.New().JoinOrCreateTagMatchingRoom(guestPlayer, 3, 1, 0, (metadata, session) => joined = session);
			RunUntil(() => joined != null, others.Append(made).ToArray());
			Assert.True(joined.IsInRoom);
			Assert.Equal(2, joined.playerDeck.battlePlayers.Count);
			RunUntil(() => made.playerDeck.battlePlayers.Count == 2, made);
			Assert.True(made.isHost);
			host = made;
			guest = joined;
		}

		[Fact]
		public void TwoPlayersMatchIntoOneTagRoomAndSyncATurnThroughPvpSession()
		{
			EngineLoop.Reset();
			PvpSession host, guest;
			MatchTwoPvpPlayers(out host, out guest);

			// The host shoots; the guest reads the turn decrypted with the room token.
			TurnInfo shot = null;
			guest.OnNewTurnInfoDelegate += info => shot = info;
			host.ExecuteMyTurn(new Vector2(1f, 2f), new Vector2(3f, 4f), true);
			RunUntil(() => shot != null, host, guest);
			Assert.Equal(new Vector2(3f, 4f), shot.endPoint);
			Assert.True(shot.useSkill);

			// Both end the turn; the shooter's game state and one random seed reach both.
			int guestState = 0, hostSeed = 0, guestSeed = 0;
			guest.OnGameStateChangedDelegate += stream => stream.Read(ref guestState);
			host.OnGameStateSyncedDelegate += seed => hostSeed = seed;
			guest.OnGameStateSyncedDelegate += seed => guestSeed = seed;
			int state = 4242;
			var hostStream = new ByteStream();
			hostStream.Write(ref state);
			host.ReadyToSyncState(host.myPlayer, true, hostStream);
			guest.ReadyToSyncState(guest.playerDeck.GetBattlePlayerByPlayerId(1), false, new ByteStream());
			RunUntil(() => hostSeed != 0 && guestSeed != 0, host, guest);
			Assert.Equal(4242, guestState);
			Assert.Equal(hostSeed, guestSeed);
			Assert.Equal(1, guest.syncCount);
		}

		[Fact]
		public void TwoTagTeamsMeetInOneEnemyMatchingRoomAndEachPlayerReadsBothTeamsFromIt()
		{
			EngineLoop.Reset();
			PvpSession host1, guest1, host2, guest2;
			MatchTwoPvpPlayers(out host1, out guest1);
			MatchPvpPair(3, out host2, out guest2, host1, guest1);
			var sessions = new[] { host1, guest1, host2, guest2 };
			var teams = new[] { host1, host2 }.Select(s => s.playerDeck.battlePlayers.OrderBy(p => !p.isHost).ToArray()).ToArray();

			// Each leaves its tag room for the enemy matching room that coliseum/matching named, as the tag match backend does.
			foreach (var session in sessions)
			{
				Niku.Models.Data.Metadata joined = null;
				PvpSessionService.New().JoinOrCreateEnemyMatchingRoom(session, "coliseum1", "0f1e2d3c4b5a69788796a5b4c3d2e1f0", metadata => joined = metadata);
				RunUntil(() => joined != null, sessions);
				Assert.True(joined.isSuccess);
			}
			RunUntil(() => sessions.All(s => s.playerDeck.battlePlayers.Count == 4), sessions);

			// Each team's maker puts its team in the room; the deck sync reads both on every side.
			host1.SetTagTeamInRoomProperties(1, teams[0]);
			host2.SetTagTeamInRoomProperties(2, teams[1]);
			RunUntil(() => sessions.All(s => s.GetPvpTagTeamFromRoomProperties(1) != null && s.GetPvpTagTeamFromRoomProperties(2) != null), sessions);
			foreach (var session in sessions)
			{
				Assert.Equal(new[] { 1, 2 }, session.GetPvpTagTeamFromRoomProperties(1).Select(p => p.playerId));
				Assert.Equal(new[] { 3, 4 }, session.GetPvpTagTeamFromRoomProperties(2).Select(p => p.playerId));
			}
		}

		[Fact]
		public void EncryptedPayloadsReadBackUnderTheRoomTokenBothSidesHold()
		{
			EngineLoop.Reset();
			PvpSession host, guest;
			MatchTwoPvpPlayers(out host, out guest);

			// The host hands the battle room and its server token on, sealed with the matching room's token.
			string roomToken = null;
			guest.OnStartEnemyMatchingRoomDelegate += (actorGroup, roomId, token, key) => roomToken = token;
			host.EnemyMatchStart(1, "7", "0f1e2d3c4b5a69788796a5b4c3d2e1f0", "k");
			RunUntil(() => roomToken != null, host, guest);
			Assert.Equal("0f1e2d3c4b5a69788796a5b4c3d2e1f0", roomToken);

			// Both take the new token, as PvpSessionService.UpdateRoomToken does; the next payload reads back under it.
			host.SetRoomToken(roomToken);
			guest.SetRoomToken(roomToken);
			int turnStart = 0;
			guest.OnTimeoutTimerSyncedDelegate += timestamp => turnStart = timestamp;
			host.SyncTimeoutTimer(86400);
			RunUntil(() => turnStart != 0, host, guest);
			Assert.Equal(86400, turnStart);
		}

		/// <summary>A co-op deck takes its lineup from each player's heroes in turn.</summary>
		static List<Niku.Models.Data.PlayerHeroData> TwoHeroes()
		{
			return new List<Niku.Models.Data.PlayerHeroData> { new Niku.Models.Data.PlayerHeroData(), new Niku.Models.Data.PlayerHeroData() };
		}

		[Fact]
		public void AHostMakesACoopRoomAGuestJoinsAndBothSyncATurnThroughCoopSession()
		{
			EngineLoop.Reset();
			StartSignedIn();
			CoopSession host = null, guest = null;
			var hostPlayer = new CoopPlayer(true, true, 1, TwoHeroes(), new Niku.Models.Data.PlayerHelperData { id = 1 });
			CoopSessionService.New().MakeCoopSession(hostPlayer, (metadata, session) => host = session);
			RunUntil(() => host != null);
			Assert.True(host.IsInRoom);
			// The guest joins the room the game's server made, with its room token.
			var guestPlayer = new CoopPlayer(false, true, 2, TwoHeroes(), new Niku.Models.Data.PlayerHelperData { id = 2 });
			CoopSessionService.New().JoinCoopSession(guestPlayer, host.roomData, (metadata, session) => guest = session);
			RunUntil(() => guest != null, host);
			Assert.True(guest.IsInRoom);
			RunUntil(() => host.playerDeck.battlePlayers.Count == 2, host);

			// The host ends the turn with the game state, the guest with none; both get the host's seed and the guest reads the state.
			bool hostSynced = false, guestSynced = false;
			host.OnGameStateSyncedDelegate += seed => hostSynced = true;
			guest.OnGameStateSyncedDelegate += seed => guestSynced = true;
			int state = 4242;
			var hostStream = new ByteStream();
			hostStream.Write(ref state);
			host.SyncrhonizeState(hostStream);
			guest.ReadyToSyncState();
			RunUntil(() => hostSynced && guestSynced, host, guest);
			int guestState = 0;
			guest.lastGameStateStream.Read(ref guestState);
			Assert.Equal(4242, guestState);
			Assert.Equal(1, guest.syncCount);
		}

		/// <summary>A custom event as another client's InternalLoadBalancingClient wraps it: serial, cache number, data and receivers.</summary>
		static EventData Wrapped(int actorNr, int serial, int cacheNumber, int data)
		{
			var envelope = new ExitGames.Client.Photon.Hashtable();
			envelope["S"] = serial;
			envelope["T"] = cacheNumber;
			envelope["D"] = data;
			envelope["G"] = (byte)ReceiverGroup.All;
			var photonEvent = new EventData { Code = (byte)MultiplayerEvent.TURN_INFO };
			photonEvent.Parameters[ParameterCode.ActorNr] = actorNr;
			photonEvent.Parameters[ParameterCode.Data] = envelope;
			return photonEvent;
		}

		[Fact]
		public void EventSerialsLetEachEventThroughOnceFromItsSenderAndTheCurrentCache()
		{
			EngineLoop.Reset();
			var client = new InternalLoadBalancingClient(ConnectionProtocol.Udp);
			var delivered = new List<int>();
			client.IsCustomEventDelegate = code => code == (byte)MultiplayerEvent.TURN_INFO;
			client.OnEventDelegate = e => delivered.Add((int)e[ParameterCode.Data]);
			Crittercism.HandledExceptions.Clear();

			client.OnEvent(Wrapped(2, (2 << 16) + 1, 0, 10));
			client.OnEvent(Wrapped(2, (2 << 16) + 1, 0, 11));   // the same serial again
			client.OnEvent(Wrapped(2, (3 << 16) + 2, 0, 12));   // a serial of another actor
			client.OnEvent(Wrapped(2, (2 << 16) + 4, 0, 13));   // 2 and 3 went missing
			Assert.Equal(new[] { 10, 13 }, delivered);
			Assert.Contains(Crittercism.HandledExceptions, e => e.Message == "Event went missing! [pId 2] 131074 ~ 131075");

			// After the cache slides, events of the older cache number are thrown away.
			client.SlideCache();
			client.OnEvent(Wrapped(2, (2 << 16) + 5, 0, 14));
			client.OnEvent(Wrapped(2, (2 << 16) + 6, 1, 15));
			// A turn the room kept for all (AddToRoomCacheGlobal) comes to a player who joins later from actor 0.
			client.OnEvent(Wrapped(0, (2 << 16) + 7, 1, 16));
			Assert.Equal(new[] { 10, 13, 15, 16 }, delivered);
		}

		[Fact]
		public void AMatchingCancelLeftPendingOutlivesARestartAndClearsOnceTheServerTakesThePenalty()
		{
			EngineLoop.Reset();
			StartSignedIn();
			// Tag matching is done and enemy matching begins: leaving now costs the penalty.
			PVPMatchingCancelHelper.SetTagMatchingCancelFlag(false);
			PVPMatchingCancelHelper.SetEnemyMatchingCancelFlag(true);
			// A flag made afresh, as on the next run, reads what was stored.
			var enemyFlag = new PVPMatchingCancelHelper.CancelPenaltyFlag("niku_enemy_matching_cancel_penalty_flag");
			var tagFlag = new PVPMatchingCancelHelper.CancelPenaltyFlag("niku_tag_matching_cancel_penalty_flag");
			Assert.True(enemyFlag.IsTrue);
			Assert.False(tagFlag.IsTrue);

			// The PvP menu opens and sends the pending cancel; the server's answer clears it.
			PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
			RunUntil(() => !enemyFlag.IsTrue);
			Assert.False(tagFlag.IsTrue);
		}
	}
}
