/// <summary>
/// Sets a sprite to the battle dialogue icon for a balloon type. The atlas is fetched
/// asynchronously, and the result is reported through the optional callback: true when the sprite
/// name exists, false otherwise.
/// </summary>
public class BattleSerifIconHelper
{
    private const string BattleSerifIconSpriteNameFormat = "battleserif_type_icon_{0}";
    public static void SetSprite(UISprite targetSprite, Niku.Models.Data.BattleSerifData battleSerifData, System.Action<bool> callback = null)
    {
        SetSprite(targetSprite, battleSerifData.balloonType, callback);
    }

    private static void SetSprite(UISprite targetSprite, int iconTypeNumber, System.Action<bool> callback = null)
    {
        if (targetSprite != null)
        {
            Beltelio.Singleton<AssetBundleManager>.Instance.GetBattleSerifIconAtlas((UIAtlas atlas)=>
            {
                targetSprite.atlas = atlas;
                UISpriteData elementIconSpriteData = null;
                // For balloonType 3, the name looked up is battleserif_type_icon_3.
                elementIconSpriteData = targetSprite.atlas.GetSprite(System.String.Format(BattleSerifIconSpriteNameFormat, iconTypeNumber));
                if (elementIconSpriteData != null)
                {
                    targetSprite.spriteName = elementIconSpriteData.name;
                    callback.Call(true);
                }
                else
                {
                    // The atlas stays assigned even when the sprite is missing, and the previous
                    // spriteName is left unchanged.
                    callback.Call(false);
                }
            });
        }
        else
        {
            // A null sprite reports false at once, without fetching the atlas.
            callback.Call(false);
        }
    }
}
