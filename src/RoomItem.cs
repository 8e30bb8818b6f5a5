/*
 * List entry for one room, exposing its label text and the ListItemParam it was set up with.
 */
using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;

public class RoomItem : ListItemBase {
	public UILabel roomLabel;

	public int itemId { get; internal set; }

	public string text {
		get {
			return this.roomLabel.text;
		}
		set {
			this.roomLabel.text = value;
		}
	}

	public ListItemParam param {
		get {
			return this.listItemParam;
		}
	}
}
