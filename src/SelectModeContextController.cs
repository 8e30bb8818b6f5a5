/*
 * Blocks repeat clicks: once CreateRoomMode or JoinRoomMode returns true, both buttons are ignored
 * until the object is disabled or enabled again; a false return allows another try.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

public class SelectModeContextController : MonoBehaviour {
	bool _processingCommand;

	void OnEnable() {
		_processingCommand = false;
	}

	void OnDisable() {
		_processingCommand = false;
	}

	public void CreateRoom() {
		if(_processingCommand) {
			return;
		}
		_processingCommand = CoopMockScene.instance.CreateRoomMode();
	}

	public void JoinRoom() {
		if(_processingCommand) {
			return;
		}
		_processingCommand = CoopMockScene.instance.JoinRoomMode();
	}
}
