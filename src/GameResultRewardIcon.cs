/*
 * Shows one reward slot with a background and description sprite. A valid reward shows its icon in
 * white, while a null, empty or None-type reward hides the icon and greys the slot.
 * SetDescriptionSprite chooses between two description images.
 */
using UnityEngine;
using Beltelio.Scene;

using Niku.Models.Data;

public class GameResultRewardIcon : BaseScript
{
    [SerializeField]
    private RewardIcon rewardIcon;

    [SerializeField]
    private UIWidget _widget;

    [SerializeField]
    private UISprite _bgSprite;

    [SerializeField]
    private UISprite _descriptionSprite;

    [SerializeField]
    private GameObject glowObject;

    private RewardData rewardData = new RewardData();

    public UIWidget widget {
        get {
            return _widget;
        }
    }

    public void SetRewardData(RewardData rewardData)
    {
        this.rewardData = rewardData;

        // Valid means non-null, not flagged isNull and an item type other than None.
        bool isValid = (this.rewardData != null && !rewardData.isNull && !(rewardData.itemTypeEnum == ItemType.None));

        rewardIcon.gameObject.SetActive(isValid);

        if (isValid) {
            rewardIcon.SetRewardData(this.rewardData);
            _bgSprite.color = Color.white;
            _descriptionSprite.color = Color.white;
        } else {
            _bgSprite.color = Color.gray;
            _descriptionSprite.color = Color.gray;
        }

        rewardIcon.gameObject.SetActive(isValid);

        // The glow object is optional and follows validity only when assigned.
        if (glowObject != null) {
            glowObject.SetActive(isValid);
        }
    }

    public void SetDescriptionSprite(StageClearCountRewardData stageClearCountRewardData, bool isWarsTower = false)
    {
        // The tower variant also resizes the sprite to its pixel size and moves it to y = -90. The
        // other branch only swaps the sprite name, leaving any earlier size and position as they
        // were.
        if (isWarsTower) {
            _descriptionSprite.spriteName = "ttl_through";
            _descriptionSprite.MakePixelPerfect();
            _descriptionSprite.transform.localPosition = new Vector2(0, -90f);
        }
        else {
            _descriptionSprite.spriteName = "ttl_clearCount";
        }
    }
}
