/*
 * List row for a tag-match room: it takes the room data from its list parameter and shows the
 * host's deck heroes and the room name.
 */
using Niku.Models.Data;
using UnityEngine;

public class PVPTagMatchingRoomListItem : ListItemBase
{
	[SerializeField]
	private PlayerHeroIcon[] hostHeroIcons;

	[SerializeField]
	private UILabel nameLabel;

	private ColiseumTagRoomData roomData;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		roomData = (ColiseumTagRoomData)listItemParam.itemValue;
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		// Loops over the room's heroes, so hostHeroIcons needs at least that many entries.
		for (int i = 0; i < roomData.playerDeckHeros.Count; i++)
		{
			hostHeroIcons[i].SetPlayerHeroData(roomData.playerDeckHeros[i]);
		}
		nameLabel.text = roomData.name;
	}
}
