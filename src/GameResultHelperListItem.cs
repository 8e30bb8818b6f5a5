/*
 * Shows one support-helper row on the result screen: leader hero icon, name, rank and a
 * friend-request button. A click on that button raises onClickFriendRequest with the row itself,
 * so one handler can serve every row.
 */
using System;
using UnityEngine;

public class GameResultHelperListItem : ListItemBase
{
    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;

    [SerializeField]
    private UILabel rankLabel;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UIButton friendRequestButton;

    [SerializeField]
    private UILabel buttonLabel;

    [SerializeField]
    private UISprite firstSupportLabel;

    public Niku.Models.Data.PlayerHelperData playerHelperData {
        get;
        private set;
    }

    public event Action<GameResultHelperListItem> onClickFriendRequest;

    /// <summary>
    /// Stores the helper for later lookup through playerHelperData and re-enables the friend
    /// button. A reused row therefore starts enabled again even if it was disabled for a previous
    /// helper.
    /// </summary>
    public void SetData(Niku.Models.Data.PlayerHelperData playerHelperData)
    {
        this.playerHelperData  = playerHelperData;

        playerHeroIcon.SetPlayerHeroData(this.playerHelperData.leaderPlayerHero);
        nameLabel.text = this.playerHelperData.name;
        // A rank of 25 is shown as "Rank.25".
        rankLabel.text = "Rank." + this.playerHelperData.rank;

        SetFriendRequestButtonActive(true);
    }

    public void SetFriendRequestButtonActive(bool isActive)
    {
        friendRequestButton.isEnabled = isActive;
        // The label is recoloured by hand to the button's own default or disabled color, so its
        // text matches the button's enabled state.
        buttonLabel.color = isActive ? friendRequestButton.defaultColor : friendRequestButton.disabledColor;
    }

    public void SetFirstSupportLabelActive(bool isActive)
    {
        firstSupportLabel.gameObject.SetActive(isActive);
    }

    public void OnClickFriendRequestButton()
    {
        // Without subscribers the click does nothing.
        if (onClickFriendRequest != null) {
            onClickFriendRequest(this);
        }
    }
}
