/// <summary>
/// Sets a sprite to the combo icon for a combo's icon and rank, once the combo atlas arrives
/// asynchronously. It tries combo_type_icon_{icon}_{rank}, then rank 0 of the same icon, then
/// combo_type_icon_0_0. A null sprite is ignored.
/// </summary>
public class ComboIconHelper
{
    private const string ComboIconSpriteNameFormat = "combo_type_icon_{0}_{1}";

    public static void SetSpriteName(UISprite targetSprite, Niku.Models.Data.ComboData comboData)
    {
        SetSpriteName(targetSprite, comboData.icon, comboData.rank);
    }

    private static void SetSpriteName(UISprite targetSprite, int icon, int rank)
    {
        if (targetSprite != null)
        {
            Beltelio.Singleton<AssetBundleManager>.Instance.GetComboIconAtlas((UIAtlas atlas) =>
            {
                targetSprite.atlas = atlas;
                UISpriteData comboIconSpriteData = null;
                // For icon 2 and rank 3, the name tried first is combo_type_icon_2_3.
                comboIconSpriteData = targetSprite.atlas.GetSprite(System.String.Format(ComboIconSpriteNameFormat, icon, rank));
                if (comboIconSpriteData == null)
                {
                    comboIconSpriteData = targetSprite.atlas.GetSprite(System.String.Format(ComboIconSpriteNameFormat, icon, 0));
                }
                if (comboIconSpriteData == null)
                {
                    // This is the last fallback; the code after it needs this sprite to exist in
                    // the atlas.
                    comboIconSpriteData = targetSprite.atlas.GetSprite(System.String.Format(ComboIconSpriteNameFormat, 0, 0));
                }
                // The stored name is the atlas entry's own name.
                targetSprite.spriteName = comboIconSpriteData.name;
            });
        }
    }
}
