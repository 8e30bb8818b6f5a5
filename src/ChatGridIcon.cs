/*
 * A single clickable speech-line slot that shows its slot number, balloon sprite and line text,
 * and tracks whether it is the picked one. Assigning new data always resets it to the Default
 * state, and a click is forwarded to whatever callback the owning panel set.
 */
using Niku.Models.Data;
using System;
using UnityEngine;

public class ChatGridIcon : ListItemBase
{
    public enum State
    {
        Default,
        Picked
    }

    [SerializeField]
    private UISprite pickSprite;

    [SerializeField]
    private UISprite baloonSprite;

    [SerializeField]
    private UILabel serifLabel;

    [SerializeField]
    private UILabel indexLabel;

    /// <summary>
    /// Set by ChatEditPanel.SetOnClickIcon; OnClick passes this icon to it.
    /// </summary>
    public System.Action<ChatGridIcon> onClickIcon;

    public PlayerBattleSerifData playerBattleSerifData { get; private set; }

    public ChatGridIcon.State state { get; private set; }

    public void SetIndex(int index)
    {
        this.indexLabel.text = "設定" + index;
    }

    /// <summary>
    /// Store the data before drawing, because the sprite and label read it back from the property;
    /// ClearDisplay then drops any Picked highlight left over from the previous data.
    /// </summary>
    public void SetPlayerBattleSerifData(PlayerBattleSerifData playerBattleSerifData)
    {
        this.playerBattleSerifData = playerBattleSerifData;
        this.ClearDisplay();
        BattleSerifIconHelper.SetSprite(this.baloonSprite, this.playerBattleSerifData.battleSerifData, null);
        this.serifLabel.text = this.playerBattleSerifData.battleSerifData.serif;
    }

    public void ClearDisplay()
    {
        this.SetState(ChatGridIcon.State.Default);
    }

    /// <summary>
    /// The pick sprite is the only visual difference between the two states.
    /// </summary>
    public void SetState(ChatGridIcon.State state)
    {
        this.state = state;
        this.pickSprite.gameObject.SetActive(state == ChatGridIcon.State.Picked);
    }

    public override void OnClick()
    {
        base.OnClick();
        // Runs the base click handling first, then hands the icon to onClickIcon through
        // ActionExtensions.Call.
        ActionExtensions.Call<ChatGridIcon>(this.onClickIcon, this);
    }
}
