/*
 * Shows one hero cell in a grid. SetUp reads the hero record from the list item, resets every
 * overlay through ClearDisplay, then reapplies the using, new, lock, friend and selection marks.
 * The using and friend marks exclude each other: each setter switches the other off. SetState
 * drives the pick and mask overlays, dims the combo icon to match, and is passed on when sort
 * labels are drawn. Taps are dropped while a shield is active, and a long press opens the hero
 * detail page.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

public class PlayerHeroGridIcon : ListItemBase
{
    [SerializeField] private PlayerHeroIcon playerHeroIcon;
    [SerializeField] private UISprite pickSprite;
    [SerializeField] private UISprite maskSprite;
    [SerializeField] private UISprite usingSprite;
    [SerializeField] private UISprite friendSprite;
    [SerializeField] private UISprite protectedSprite;
    [SerializeField] private UISprite targetSprite;
    [SerializeField] private UISprite noMoneySprite;
    [SerializeField] private UISprite newSprite;
    [SerializeField] private UISprite selectCountSprite;
    [SerializeField] private UILabel selectCountIndexLabel;
    [SerializeField] private LevelParameterPanel levelParameterPanel;
    [SerializeField] private PressAnimationEffect buttonAnimationEffect;
    [SerializeField] private GameObject reserveIcon;
    [SerializeField] private GameObject materialCountLabelBackground;
    [SerializeField] private UILabel materialSelectedCountLabel;
    [SerializeField] private TweenAlpha flashingGameObject;

    public PlayerHeroData playerHeroData { get; private set; }

    public System.Action<PlayerHeroGridIcon> onClickIcon;

    public PlayerHeroGridIcon.State state { get; private set; }

    public enum State
    {
        Default,
        Picked,
        Selected,
        MaskedLight,
        MaskedHeavy,
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var playerHeroData = ((HeroGridContainer.HeroListItem)listItemParam.itemValue).heroData;
        SetPlayerHeroData(playerHeroData);

        // Friend applies only to helper-deck heroes that are in neither the current regular deck
        // nor the coliseum deck. It runs after SetPlayerHeroData because ClearDisplay there resets
        // it, and turning it on clears the using mark.
        var isFriend = playerHeroData.isHelperDeckHero && !playerHeroData.isInCurrentRegularDeck && !playerHeroData.isInCurrentColiseumDeck;
        SetFriend(isFriend);
    }

    public void SetPlayerHeroData(PlayerHeroData playerHeroData)
    {
        this.playerHeroData = playerHeroData;

        ClearDisplay();

        playerHeroIcon.SetPlayerHeroData(playerHeroData);

        // With id 0 the using mark stays off, as ClearDisplay left it.
        if (playerHeroData.id != 0)
        {
            SetUsing(playerHeroData.isInAnyPlayerDeck);
        }

        SetTarget(false);
        SetNew(playerHeroData.isNew);

        var heroData = playerHeroData.heroData;
        // The lock shows only for protected heroes that are neither sale heroes nor enhancement
        // materials.
        var isLockDisplay = playerHeroData.isProtected && !heroData.isSaleHero && !heroData.isEnhancementMaterial;
        SetLockIcon(isLockDisplay);

        SetSelectCountIndex(0, false, string.Empty);
        SetReserveIcon(false);
    }
    public void ClearDisplay()
    {
        SetState(State.Default);
        SetUsing(false);
        SetFriend(false);
        SetTarget(false);
        SetNoMoney(false);
        SetNew(false);
        SetFlashing(false);
        protectedSprite.gameObject.SetActive(false);
        SetReserveIcon(false);
        SetSelectCountIndex(0, false, string.Empty);
        levelParameterPanel.state = LevelParameterPanel.State.Level;
    }

    public void SetLockIcon(bool isProtected)
    {
        protectedSprite.gameObject.SetActive(isProtected);
    }

    public void SetUsing(bool isUsing)
    {
        // The nested call passes false, so the pair never recurses further.
        if (isUsing) { SetFriend(false); }
        usingSprite.gameObject.SetActive(isUsing);
    }

    public void SetFriend(bool isFriend)
    {
        if (isFriend) { SetUsing(false); }
        friendSprite.gameObject.SetActive(isFriend);
    }

    public void SetTarget(bool isTarget)
    {
        targetSprite.gameObject.SetActive(isTarget);
    }

    public void SetNoMoney(bool isNoMoney)
    {
        noMoneySprite.gameObject.SetActive(isNoMoney);
    }

    public void SetNew(bool isNew)
    {
        newSprite.gameObject.SetActive(isNew);
    }

    public void SetSelectCountIndex(int selectCountIndex, bool isEnhancementMaterial = false, string selectedMaterialCountText = "")
    {
        // The count sprite shows only for positive indices, though the label text is written even
        // for 0. IsSelected reads this sprite's active flag.
        bool isDisplayedSelectCount = 0 < selectCountIndex;
        selectCountSprite.gameObject.SetActive(isDisplayedSelectCount);
        selectCountIndexLabel.text = selectCountIndex.ToString();

        // The material count widgets are optional, and they show only for enhancement materials
        // with a visible count.
        if (materialCountLabelBackground != null && materialSelectedCountLabel != null)
        {
            materialCountLabelBackground.SetActive(isEnhancementMaterial && isDisplayedSelectCount);
            materialSelectedCountLabel.text = selectedMaterialCountText;
        }
    }

    public void SetReserveIcon(bool isActive)
    {
        reserveIcon.SetActive(isActive);
    }

    public bool IsSelected()
    {
        return selectCountSprite.gameObject.activeSelf;
    }

    public void SetAttributeMask(bool enable)
    {
        // Toggles the mask without changing state, so the next SetState call overrides it.
        maskSprite.gameObject.SetActive(enable);
    }

    public void SetState(PlayerHeroGridIcon.State state)
    {
        this.state = state;
        pickSprite.gameObject.SetActive(state == State.Picked);
        maskSprite.gameObject.SetActive(state == State.MaskedLight || state == State.MaskedHeavy);
        // Heavy masking uses alpha 0.8 and every other state uses 0.5, even when the mask is
        // hidden.
        maskSprite.color = (state == State.MaskedHeavy ? new Color(0.0f, 0.0f, 0.0f, 0.8f) : new Color(0.0f, 0.0f, 0.0f, 0.5f));
        // NGUI's widget alpha is the color's alpha. The combo icon therefore gets 0.2 gray under a
        // heavy mask, 0.5 under a light one, and white when the mask object is inactive.
        var alpha = 1.0f - maskSprite.alpha;
        var icon = levelParameterPanel.comboIcon;
        if (icon != null)
        {
            icon.color = (maskSprite.gameObject.activeSelf ? new Color(alpha, alpha, alpha, 1.0f) : Color.white);
        }
    }

    public void SetSortParameter(SortParameter sortParameter, LevelParameterPanel.MainLabelShowType mainLabelShowType)
    {
        levelParameterPanel.SetSortParameter(sortParameter, playerHeroData, mainLabelShowType, state);
    }

    public void SetFlashing(bool isActive)
    {
        if (flashingGameObject != null)
        {
            if (isActive)
            {
                flashingGameObject.gameObject.SetActive(true);
                flashingGameObject.enabled = true;

                // The phase comes from the fractional second of real time. At 12.3 s the factor is
                // 0.3, giving tween factor 0.6 played forward; at 12.8 s it is 0.8, giving tween
                // factor 0.4 played in reverse. Icons switched on at different moments thus start
                // from a point set by the same clock.
                var factor = RealTime.time % 1.0f;
                if (factor < 0.5f)
                {
                    flashingGameObject.tweenFactor = factor * 2;
                    flashingGameObject.PlayForward();
                }
                else
                {
                    flashingGameObject.tweenFactor = (1.0f - factor) * 2;
                    flashingGameObject.PlayReverse();
                }
            }
            else
            {
                flashingGameObject.gameObject.SetActive(false);
                flashingGameObject.enabled = false;
            }
        }
    }

    public override void OnClick()
    {
        // Taps are ignored while any shield is active; otherwise the base handling runs before the
        // callback.
        if (Singleton<ShieldManager>.Instance.isEnableAnyShield) { return; }
        base.OnClick();
        onClickIcon.Call(this);
    }

    public void OnLongPressGridIcon()
    {
        if (playerHeroData.heroId == 0) { return; }

        // Collection mode is used for collection entries, records with id 0, enhancement materials
        // and sale heroes. It writes the hero's maximum kizuna into the same data object this cell
        // holds before opening the page.
        var isHeroCollection = playerHeroData.isHeroCollection || playerHeroData.id == 0
            || playerHeroData.heroData.isEnhancementMaterial || playerHeroData.heroData.isSaleHero;

        if (isHeroCollection)
        {
            // id がないコレクションの場合はその hero の kizuna_max の値を使ってしまう。
            playerHeroData.kizuna = playerHeroData.heroData.maxKizuna;
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.HeroCollection) ;
        }
        else
        {
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero);
        }
    }

    public override void OnHideoutFromGrid()
    {
        base.OnHideoutFromGrid();
        // Hiding the cell from the grid also cancels its press animation.
        buttonAnimationEffect.CancelEffect();
    }
}
