/*
 * Shows one open co-op room as a list cell. On SetUp it takes the RoomData from the item param and
 * shows the first deck hero as the leader icon, along with the room name and its quest and stage
 * names.
 */
using Niku.Models.Data;
using UnityEngine;

public class CoopRoomListItem : ListItemBase
{
    [SerializeField]
    private PlayerHeroIcon leaderHeroIcon;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel questNameLabel;

    [SerializeField]
    private UILabel stageNameLabel;

    private RoomData roomData;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // itemValue must be a RoomData or the cast throws.
        roomData = (RoomData)listItemParam.itemValue;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        // The first deck hero is shown as the room's leader.
        PlayerHeroData playerHeroData = roomData.playerDeckHeros[0];
        leaderHeroIcon.SetPlayerHeroData(playerHeroData);
        nameLabel.text = roomData.name;
        questNameLabel.text = roomData.questData.name;
        stageNameLabel.text = roomData.stageData.name;
    }
}
