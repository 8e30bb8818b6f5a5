/*
 * Draws a hero icon with a level, kizuna or max-level caption and an equipment rank badge.
 * Initialization runs from Awake, or lazily from SetPlayerHeroData, so data can be set before
 * Awake has run. It makes sure a UIWidget exists and looks up the optional max-level icon. The
 * widget is invalidated every frame.
 */
using UnityEngine;
using Niku.Models.Data;

public class PlayerHeroIcon : Beltelio.Scene.BaseScript
{
    [SerializeField] protected HeroIcon heroIcon;
    [SerializeField] protected UILabel levelLabel;
    [SerializeField] protected GameObject maxObject;

    public UIWidget widget { get; private set; }

    public HeroIcon Icon { get { return this.heroIcon; } }

    public UILabel LevelLabel { get { return this.levelLabel; } }

    public PlayerHeroData playerHeroData { get; private set; }

    public System.Action onClick;

    private bool initialized;

    public LevelMaxIcon levelMaxIcon { get; set; }

    public void Update()
    {
        widget.Invalidate(true);
    }

    public override void Awake()
    {
        base.Awake();
        Initialize();
    }

    private void Initialize()
    {
        // Adds a UIWidget when none exists, so Update has one to invalidate.
        widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            widget = gameObject.AddComponent<UIWidget>();
        }

        if (maxObject != null)
        {
            levelMaxIcon = maxObject.SafeGetComponent<PlayerHeroLevelMaxIcon>();
        }
        initialized = true;
    }

    public virtual void SetPlayerHeroData(PlayerHeroData playerHeroData, bool showLevel = true, bool showKizuna = false)
    {
        if (!initialized)
        {
            Initialize();
        }

        this.playerHeroData = playerHeroData;
        heroIcon.SetHeroData(this.playerHeroData.heroData);

        // レベルを表示しない時
        if (!showLevel)
        {
            levelLabel.text = string.Empty;
            if (levelMaxIcon != null) { levelMaxIcon.gameObject.SetActive(false); }
            // Both early returns, here and for kizuna, skip the equipment badge update below,
            // which leaves the badge as an earlier call set it.
            return;
        }

        // 絆を表示する時
        if (showKizuna)
        {
            levelLabel.text = "絆" + playerHeroData.kizuna.ToString();
            if (levelMaxIcon != null) { levelMaxIcon.gameObject.SetActive(false); }
            return;
        }

        // 通常のレベル表示
        if (levelMaxIcon != null) { levelMaxIcon.gameObject.SetActive(false); }
        if (levelMaxIcon != null)
        {
            // At max level the label is emptied and the max icon is shown instead, flagged when
            // status is also maxed.
            levelLabel.text = this.playerHeroData.isLevelMax ? string.Empty : "Lv." + this.playerHeroData.level;
            levelMaxIcon.gameObject.SetActive(this.playerHeroData.isLevelMax);
            levelMaxIcon.isStatusMax = this.playerHeroData.isStatusMax;
        }
        else
        {
            levelLabel.text = "Lv." + this.playerHeroData.level;
        }

        // 装備アイコンの表示
        heroIcon.EquipmentIconSprite.spriteName = string.Format("icn_cjn_item_{0}", playerHeroData.equipmentRankMax);
        // The sprite name embeds equipmentRankMax; for example, rank 3 gives icn_cjn_item_3. A
        // rank of 0 or below hides the badge.
        heroIcon.EquipmentIconSprite.gameObject.SetActive(playerHeroData.equipmentRankMax > 0);
        heroIcon.EquipmentIconSprite.MakePixelPerfect();
    }

    public void HideEquipIcon()
    {
        // アイコン表示非表示
        heroIcon.EquipmentIconSprite.gameObject.SetActive(false);
        heroIcon.EquipmentFrameSprite.gameObject.SetActive(false);
    }

    public void OnClick()
    {
        onClick.Call();
    }

    public void OnLongPressHeroIcon()
    {
        Debug.Log(name + "#OnLongPressHeroIcon -in-");
        if (playerHeroData.heroId == 0) { return; }
        // Unlike the grid cell's long press, only enhancement materials and sale heroes open
        // collection mode. That mode overwrites kizuna with the hero's maximum in the shared data
        // object.
        if (playerHeroData.heroData.isEnhancementMaterial || playerHeroData.heroData.isSaleHero)
        {
            // id がないコレクションの場合はその hero の kizuna_max の値を使ってしまう。
            playerHeroData.kizuna = playerHeroData.heroData.maxKizuna;
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.HeroCollection);
        }
        else
        {
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero);
        }
    }
}
