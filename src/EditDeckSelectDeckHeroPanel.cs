/*
 * Displays one deck slot's hero and its stats from a PlayerHeroData. A tap on the icon passes the
 * stored slot index to onClickHeroIcon, which the owning deck panel sets.
 */
using System;
using Beltelio;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class EditDeckSelectDeckHeroPanel : BaseScript
{
    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;

    [SerializeField]
    private UISprite typeSprite;

    [SerializeField]
    private UILabel kizunaValueLabel;

    [SerializeField]
    private UISprite comboIconSprite;

    [SerializeField]
    private UILabel attackLabel;

    [SerializeField]
    private UILabel speedLabel;

    [SerializeField]
    private UILabel specialNameLabel;

    [SerializeField]
    private UILabel tagSpecialNameLabel;

    public Action<int> onClickHeroIcon;

    public PlayerHeroData playerHeroData { get; private set; }

    public int index { get; private set; }

    /// <summary>
    /// The index is kept so a later tap can report which slot was touched. Every label is
    /// overwritten on each call, so the same panel can show another hero.
    /// </summary>
    public void SetPlayerHeroData(PlayerHeroData playerHeroData, int index)
    {
        this.playerHeroData = playerHeroData;
        this.index = index;
        playerHeroIcon.SetPlayerHeroData(this.playerHeroData, true, false);
        typeSprite.spriteName = this.playerHeroData.attackTypeEnum.GetIconSpriteName();
        ComboIconHelper.SetSpriteName(comboIconSprite, this.playerHeroData.comboData);
        kizunaValueLabel.text = this.playerHeroData.kizunaText;
        attackLabel.text = this.playerHeroData.attack.ToString();
        speedLabel.text = this.playerHeroData.speed.ToString();
        specialNameLabel.text = this.playerHeroData.specialData.name;
        tagSpecialNameLabel.text = this.playerHeroData.tagSpecialData.name;
    }

    public void OnClickHeroIcon()
    {
        onClickHeroIcon.Call(index);
    }
}
