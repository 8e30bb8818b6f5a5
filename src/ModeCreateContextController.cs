/*
 * Runs the room-creation lobby screen against the shared client from CoopMockScene. Enabling it
 * subscribes to the client's event and operation-response callbacks; for the room master it also
 * fills its own slot, shows the start and test buttons and publishes a random starting setup as
 * room properties. Join and Leave events redraw the name labels, with players placed in ascending
 * actor-ID order. Start or Test closes the room, raises a GameStart event with the test settings
 * and starts the game locally; other players start when that event arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ModeCreateContextController : MonoBehaviour {
	public UILabel[] playerNameLabels;
	public GameObject startButton;
	public GameObject cancelButton;
	public GameObject testButton;
	CoopMockScene _mockScene;
	NikuPhotonClient _client;
	/// <summary>
	/// Test settings edited in OnGUI and sent along with GameStart.
	/// </summary>
	int _testCount = 100;
	int _turnPerTest = 50;

	void OnEnable() {
		_mockScene = CoopMockScene.instance;
		_client = _mockScene.client;
		_client.OnEventCallback += OnEvent;
		_client.OnOperationResponseCallback += OnOperationResponse;

		if(_mockScene.isRoomMaster) {
			playerNameLabels[0].text = "ME";
			startButton.SetActive(true);
			testButton.SetActive(true);
			SetupRoomProperties();
		}
	}

	/// <summary>
	/// Pairs with OnEnable; without it, each enable would add another handler.
	/// </summary>
	void OnDisable() {
		_client.OnEventCallback -= OnEvent;
		_client.OnOperationResponseCallback -= OnOperationResponse;
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(0f, 400f, 200f, 400f));
		// TryParse sets the value to 0 when the text does not parse, so a cleared field sends 0.
		int.TryParse(GUILayout.TextField(_testCount.ToString(), GUILayout.MinWidth(100f), GUILayout.MinHeight(60f)), out _testCount);
		int.TryParse(GUILayout.TextField(_turnPerTest.ToString(), GUILayout.MinWidth(100f), GUILayout.MinHeight(60f)), out _turnPerTest);
		GUILayout.EndArea();
	}

	void OnEvent(EventData eventData) {
		switch(eventData.Code) {
		case (byte)EventCode.GameStart:
			// The event content is the Hashtable built in StartGame.
			_mockScene.StartGame((Hashtable)eventData.Parameters[ParameterCode.CustomEventContent]);
			break;
		case (byte)EventCode.Join: 
			ParseJoiningPlayerData(eventData);
			break;
		case (byte)EventCode.Leave: 
			ParseLeavingPlayerData(eventData);
			break;
		case (byte)EventCode.PropertiesChanged:
			ParseNewProperties(eventData);
			break;
		}
	}

	void OnOperationResponse(OperationResponse response) {
		switch(response.OperationCode) {
		case (byte)OperationCode.RaiseEvent: 
		// RaiseEvent shares the default branch: any operation with a nonzero return code is
		// logged.
		default:
			if(response.ReturnCode != 0) {
				CoopMockScene.instance.Log(response.ToStringFull());
			}
			break;
		}
	}

	void ParseNewProperties(EventData eventData) {

	}

	void ParseJoiningPlayerData(EventData eventData) {
		int newPlayerId = (int)eventData.Parameters[ParameterCode.ActorNr];
		int myPlayerId = _client.LocalPlayer.ID;
		// The joining player's own Join event carries the full actor list, so every slot is filled
		// at once; the label array must hold at least as many entries as players.
		if(newPlayerId == myPlayerId) {
			List<int> playerIdList = new List<int>((int[])eventData.Parameters[ParameterCode.ActorList]);
			playerIdList.Sort();
			int index = 0;
			foreach(int playerId in playerIdList) {
				playerNameLabels[index++].text = playerId == myPlayerId ? "ME" : "(PLAYER " + playerId;
			}
		} else {
			int index = 0;
			// When someone else joins, only the new player's slot is written, at its position
			// among the sorted room players.
			List<int> playerIdList = _client.CurrentRoom.Players.Keys.ToList();
			playerIdList.Sort();
			foreach(int playerId in playerIdList) {
				if(playerId == newPlayerId) {
					playerNameLabels[index].text = "PLAYER " + newPlayerId;
				}
				index++;
			}
		}
	}

	void ParseLeavingPlayerData(EventData eventData) {
		int myPlayerId = _client.LocalPlayer.ID;
		int index = 0;
		List<int> playerIdList = _client.CurrentRoom.Players.Keys.ToList();
		playerIdList.Sort();
		foreach(int playerId in playerIdList) {
			playerNameLabels[index++].text = playerId == myPlayerId ? "ME" : "PLAYER " + playerId;
		}
		// Slots past the remaining players are blanked.
		for(; index < playerNameLabels.Length; index++) {
			playerNameLabels[index].text = "----------";
		}
	}

	void SetupRoomProperties() {
		Hashtable propsToSet = new Hashtable();
		// Four fixed character positions.
		Vector2[] characterPositions = new Vector2[] {
			new Vector2(-200f, -50f), new Vector2(-100f, -100f), new Vector2(100f, -100f), new Vector2(200f, -50f)
		};
		propsToSet["CPA"] = characterPositions;
		int enemyCount = 6;
		Vector2[] enemyPositions = new Vector2[enemyCount];
		int[] enemyTypes = new int[enemyCount];
		for(int i = 0; i < enemyCount; i++) {
			// Six enemies within radius 200 of the origin; Range(4, 14) gives types 4 to 13, since
			// the integer maximum is excluded.
			enemyPositions[i] = Random.insideUnitCircle * 200f;
			enemyTypes[i] = Random.Range(4, 14);
		}
		propsToSet["EPA"] = enemyPositions;
		propsToSet["ET"] = enemyTypes;
		// For the same reason, the seed is never int.MaxValue.
		propsToSet["RS"] = Random.Range(int.MinValue, int.MaxValue);
		_client.OpSetCustomPropertiesOfRoom(propsToSet);
	}
	//-------------
	// Handle Event
	//-------------	
	public void CancelButton() {
		_mockScene.LeaveRoom();
	}

	public void StartButton() {
		StartGame();
	}

	public void TestButton() {
		StartGame(true);
	}

	void StartGame(bool testMode = false) {
		// Closing and hiding the room keeps new players from joining or listing it.
		_client.CurrentRoom.IsOpen = false;
		_client.CurrentRoom.IsVisible = false;
		Hashtable hashPropery = new Hashtable();
		hashPropery["TM"] = testMode;
		hashPropery["TC"] = _testCount;
		hashPropery["TP"] = _turnPerTest;
		_client.OpRaiseEvent((byte)EventCode.GameStart, hashPropery, true, null);
		// The master starts the game directly rather than through its own event.
		_mockScene.StartGame(hashPropery);
	}
}
