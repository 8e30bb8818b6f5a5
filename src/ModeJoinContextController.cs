using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;

public class ModeJoinContextController : MonoBehaviour {
	public ListContainer roomList;
	NikuPhotonClient _client;

	void OnEnable() {
		_client = CoopMockScene.instance.client;
	}

	/// <summary>
	/// Grows the list toward the room count (clearing it first when rooms went away), then rebinds
	/// every item to the current room info.
	/// </summary>
	void LateUpdate() {
		bool rebuildFlag = false;
		int roomCount = _client.RoomsCount;
		while(roomList.Count != roomCount) {
			rebuildFlag = true;
			if(roomCount > roomList.Count) {
				var param = new ListItemParam(itemValue: null, onSelect: OnSelectRoom);
				roomList.Add<RoomItem>(param);
			} else if(roomCount < roomList.Count) {
				roomList.Clear();
			}
		}
		if(rebuildFlag) {
			int index = 0;
			// Item index follows RoomInfoList enumeration order, not any sorting.
			foreach(RoomInfo room in _client.RoomInfoList.Values) {
				var item = roomList.GetItemAt(index) as RoomItem;
				item.SetUp(new ListItemParam(room, OnSelectRoom));
				item.text = room.Name.Substring(0,10);
				index++;
			}
		}
	}

	void OnSelectRoom(ListItemParam roomParam) {
		CoopMockScene.instance.JoinRoom(roomParam.itemValue as RoomInfo);
	}

	//------------
	// Handle Event
	//------------
	public void CancelButton() {
		CoopMockScene.instance.LeaveRoom();
	}
}
