using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RealtimeTests
	{
		static int relayCount;

		/// <summary>Points the clients made next at a room server of their own.</summary>
		static void UseNewRelay()
		{
			Environment.SetEnvironmentVariable("PHOTON_SERVER", "localhost:" + (47000 + ++relayCount));
		}

		/// <summary>Runs frames, servicing the clients on each, as the scenes' Update does.</summary>
		static void Run(int frames, params LoadBalancingClient[] clients)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.RunFrame();
				foreach (var client in clients)
				{
					client.Service();
				}
			}
		}

		[Fact]
		public void CoopMockClientsMeetInARoomAndExchangeATurn()
		{
			EngineLoop.Reset();
			UseNewRelay();
			var master = new NikuPhotonClient { AppId = "mock-app", AppVersion = "0.1.1" };
			var guest = new NikuPhotonClient { AppId = "mock-app", AppVersion = "0.1.1" };
			var masterEvents = new List<EventData>();
			var guestEvents = new List<EventData>();
			master.OnEventCallback = masterEvents.Add;
			guest.OnEventCallback = guestEvents.Add;
			Assert.True(master.ConnectToRegionMaster("jp"));
			Assert.True(guest.ConnectToRegionMaster("jp"));
			Run(3, master, guest);
			Assert.Equal(ClientState.JoinedLobby, master.State);
			Assert.Equal(ClientState.JoinedLobby, guest.State);

			// The master opens a room with the mock's shared setup; the guest finds it in its lobby list.
			Assert.True(master.OpCreateRoom(string.Empty, new RoomOptions { CheckUserOnJoin = true, MaxPlayers = 4 }, TypedLobby.Default, null));
			Run(2, master, guest);
			var setup = new ExitGames.Client.Photon.Hashtable();
			setup["CPA"] = new[] { new Vector2(-200f, -50f), new Vector2(200f, -50f) };
			setup["RS"] = 12345;
			master.OpSetCustomPropertiesOfRoom(setup);
			Run(2, master, guest);
			Assert.Equal(1, guest.RoomsCount);
			var listed = new List<RoomInfo>(guest.RoomInfoList.Values)[0];
			Assert.True(guest.OpJoinRoom(listed.Name));
			Run(2, master, guest);
			Assert.Equal(ClientState.Joined, guest.State);
			Assert.Equal(2, master.CurrentRoom.PlayerCount);
			Assert.Equal(master.LocalPlayer.ID, guest.CurrentRoom.MasterClientId);
			Assert.Equal(12345, guest.CurrentRoom.CustomProperties["RS"]);
			Assert.Equal(new Vector2(200f, -50f), ((Vector2[])guest.CurrentRoom.CustomProperties["CPA"])[1]);
			Assert.Contains(masterEvents, e => e.Code == EventCode.Join && (int)e[ParameterCode.ActorNr] == guest.LocalPlayer.ID);

			// The master shoots, the guest ends the turn; each reads the other's payload back.
			var shot = new GameNextTurnInfo { randomSeed = 77, strength = 0.5f, direction = new Vector2(0.6f, 0.8f) };
			master.OpRaiseEvent((byte)NikuPhotonEventCode.NEXT_TURN, shot.Serialize(), true, null);
			Run(2, master, guest);
			var end = new GameTurnEndInfo { charaPos = new[] { new Vector2(1f, 2f) }, enemyPos = new Vector2[0], enemyHp = new[] { 30, 0 }, score = 900 };
			guest.OpRaiseEvent((byte)NikuPhotonEventCode.TURN_END, end.Serialize(), true, null);
			Run(2, master, guest);

			var received = guestEvents.Find(e => e.Code == (byte)NikuPhotonEventCode.NEXT_TURN);
			Assert.Equal(master.LocalPlayer.ID, received[ParameterCode.ActorNr]);
			var readShot = new GameNextTurnInfo((byte[])received[ParameterCode.Data]);
			Assert.Equal(77, readShot.randomSeed);
			Assert.Equal(new Vector2(0.6f, 0.8f), readShot.direction);
			var readEnd = new GameTurnEndInfo((byte[])masterEvents.Find(e => e.Code == (byte)NikuPhotonEventCode.TURN_END)[ParameterCode.Data]);
			Assert.Equal(new[] { 30, 0 }, readEnd.enemyHp);
			Assert.Equal(900, readEnd.score);
			// An event raised for the others does not come back to its sender.
			Assert.DoesNotContain(masterEvents, e => e.Code == (byte)NikuPhotonEventCode.NEXT_TURN);

			// The master leaves: the guest sees it go and takes over as master.
			master.OpLeaveRoom();
			Run(3, master, guest);
			Assert.Equal(ClientState.JoinedLobby, master.State);
			Assert.Equal(1, guest.CurrentRoom.PlayerCount);
			Assert.True(guest.LocalPlayer.IsMasterClient);
		}
	}
}
