/*
 * Shows one co-op participant's hero, or an empty "recruiting" slot, as a list cell. SetCoopHero
 * fills the visuals and stores the press and long-press callbacks; ClearCoopHero puts every
 * visual, callback and the drag collider back to the empty state. Whether a slot is filled is read
 * back from the unknown sprite's active state.
 */
using Niku.Models.Data;
using System;
using UnityEngine;

public class CoopPlayerListItem : ListItemBase
{
    private const string PlayerNumSpriteNameFormat = "num_multi{0}P";

    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;

    [SerializeField]
    private UISprite playerSprite;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UISprite unknownSprite;

    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UIPanel panel;

    [SerializeField]
    private BoxCollider dragCollider;

    [SerializeField]
    private PressAnimationEffect animationEffect;

    [HideInInspector]
    public int listIndex = -1;

    private Action onLongPress;

    private Action<int, bool> onPress;

    public void CancelPressAnimationEffect()
    {
        animationEffect.CancelEffect();
    }

    public void SetDepth(bool isFront)
    {
        // Depth 35 draws this cell above cells left at depth 0; Invalidate with children refreshes
        // the child widgets for the change.
        panel.depth = (isFront ? 35 : 0);
        panel.Invalidate(includeChildren: true);
    }

    public void SetToPressedSize()
    {
        base.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void SetCoopHero(CoopPlayer coopPlayer, int playerNumber, int heroIndex, Action onLongPress, bool isCanDrag, Action<int, bool> onPress = null)
    {
        playerHeroIcon.SetPlayerHeroData(coopPlayer.playerHeroDataList[heroIndex]);
        playerSprite.spriteName = string.Format("num_multi{0}P", playerNumber);
        playerSprite.gameObject.SetActive(value: true);
        nameLabel.text = coopPlayer.name;
        unknownSprite.gameObject.SetActive(value: false);
        levelLabel.enabled = true;
        // A player's heroes after the first are dimmed: heroIndex 0 shows a white number and full
        // alpha, while indexes 1 and up get a grey number and half-alpha name and icon.
        bool isDimmed = heroIndex > 0;
        playerSprite.color = (isDimmed ? Color.gray : Color.white);
        nameLabel.color = Color.yellow;
        nameLabel.alpha = (isDimmed ? 0.5f : 1f);
        playerHeroIcon.widget.alpha = (isDimmed ? 0.5f : 1f);
        this.onLongPress = onLongPress;
        this.onPress = onPress;
        // Dragging is possible only when the caller allows it; cleared slots always disable it.
        dragCollider.enabled = isCanDrag;
    }

    public void ClearCoopHero()
    {
        playerHeroIcon.SetPlayerHeroData(PlayerHeroDataGenerated.Null);
        playerHeroIcon.HideEquipIcon();
        playerSprite.gameObject.SetActive(value: false);
        nameLabel.text = "参加者受付中";
        unknownSprite.gameObject.SetActive(value: true);
        levelLabel.enabled = false;
        playerSprite.color = Color.white;
        nameLabel.color = Color.white;
        nameLabel.alpha = 1f;
        playerHeroIcon.widget.alpha = 1f;
        onPress = null;
        onLongPress = null;
        dragCollider.enabled = false;
    }

    public void OnLongPressHeroIcon()
    {
        // Long press acts only on filled slots, and the stored callback runs before the hero
        // detail opens.
        if (!unknownSprite.gameObject.activeSelf)
        {
            onLongPress.Call();
            HeroDetailPageScene.Show(playerHeroIcon.playerHeroData, HeroDetailPageMode.PlayerHero);
        }
    }

    public void OnPress(bool isDown)
    {
        // Reports this cell's listIndex and press state to the callback from SetCoopHero;
        // ClearCoopHero sets that callback to null.
        onPress.Call(listIndex, isDown);
    }
}
