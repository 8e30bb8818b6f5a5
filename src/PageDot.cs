/*
 * Page indicator dot whose selected state is shown either by swapping between two sprite names or,
 * with useCustomColor, by tinting with onColor or offColor.
 */
using UnityEngine;

public class PageDot : Beltelio.Scene.BaseScript
{
    private const string SpriteNameSelectedDot    = "img_position_on_l";
    private const string SpriteNameNotSelectedDot = "img_position_off_l";

    [SerializeField]
    UISprite pageDotSprite;

    [SerializeField]
    bool useCustomColor = false;

    [SerializeField]
    Color onColor = Color.white;

    [SerializeField]
    Color offColor = Color.black;


    public bool isSelected
    {
        get
        {
            // The state is read back from the sprite name, which custom-color mode never changes.
            return pageDotSprite.spriteName == SpriteNameSelectedDot;
        }
        //setter
        set
        {
            if (!useCustomColor)
            {
                pageDotSprite.spriteName = value ? SpriteNameSelectedDot : SpriteNameNotSelectedDot;
                // Resizes the sprite to the native size of the newly set image.
                pageDotSprite.MakePixelPerfect();
            }
            else
            {
                pageDotSprite.color = value ? onColor : offColor;
            }

        }
    }
}
