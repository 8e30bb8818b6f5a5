/*
 * List row for one battle serif owned by the player. SetUp resets the pick state, casts the item
 * value to PlayerBattleSerifData, and fills the title, text and balloon sprite from it. Callers
 * set the pick, new and in-use indicators separately through SetState, SetNew and SetUsing.
 */
using UnityEngine;

using Niku.Models.Data;

public class ChatListItem : ListItemBase
{
    public enum State
    {
        Default,
        Picked
    }


    [SerializeField] UILabel titleText;
    [SerializeField] UILabel chatText;
    [SerializeField] UILabel usedText;
    [SerializeField] UISprite balloonSprite;
    [SerializeField] GameObject pickSprite;

    [SerializeField] GameObject usingSprite;
    [SerializeField] GameObject settingButton;
    [SerializeField] GameObject usedButton;

    [SerializeField] GameObject newIcon;

    #region public
    public PlayerBattleSerifData playerBattleSerifData { get; private set; }
    public State state { get; private set; }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        ClearDisplay();

        // itemValue must be a PlayerBattleSerifData; any other type makes this cast throw.
        playerBattleSerifData = (PlayerBattleSerifData)listItemParam.itemValue;

        titleText.text = playerBattleSerifData.battleSerifData.title;
        chatText.text = playerBattleSerifData.battleSerifData.serif;
        BattleSerifIconHelper.SetSprite(balloonSprite, playerBattleSerifData.battleSerifData);
    }

    public void ClearDisplay()
    {
        SetState(State.Default);
    }

    public void SetState(State state)
    {
        this.state = state;
        // Only Picked shows the pick sprite; Default hides it.
        pickSprite.SetActive(state == State.Picked);
    }

    public void SetNew(bool isNew)
    {
        this.newIcon.SetActive(isNew);
    }

    public void SetUsing(bool isUsing, int listIndex)
    {
        this.usedButton.SetActive(isUsing);
        this.settingButton.SetActive(!isUsing);

        this.usingSprite.SetActive(isUsing);

        // For example, listIndex 2 gives the label 設定2. When the row is not in use, the label text
        // is left as it was.
        if (isUsing)
        {
            this.usedText.text = "設定" + listIndex;
        }
    }
    #endregion public
}
