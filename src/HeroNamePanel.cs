/*
 * Sets a hero's title and name labels and picks the name background. A non-empty title gets the
 * title-variant sprite placed at y 19; otherwise the plain sprite sits at y 0. This is the same
 * layout rule as HeroDetailNamePanel, without the card number and stars.
 */
using UnityEngine;
using Beltelio.Scene;
using Niku.Models.Data;

/// <summary>
/// ヒーロー名を表示するパネル.
/// </summary>
public class HeroNamePanel : BaseScript {

    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UISprite nameBackground;

    public void SetHeroName(string title, string name)
    {
        var isAppliedHeroTitle = !string.IsNullOrEmpty(title);
        titleLabel.text = isAppliedHeroTitle ? title : string.Empty;
        nameLabel.text = name;

        if (isAppliedHeroTitle)
        {
            nameBackground.spriteName = "bg_chojinName02";
            // MakePixelPerfect after the sprite swap resizes the widget to the new sprite before
            // it is positioned.
            nameBackground.MakePixelPerfect();
            nameBackground.transform.localPosition = new Vector3(-6.0f, 19.0f, 0.0f);
        }
        else
        {
            nameBackground.spriteName = "bg_chojinName";
            nameBackground.MakePixelPerfect();
            nameBackground.transform.localPosition = new Vector3(-6.0f, 0.0f, 0.0f);
        }        
    }
}
