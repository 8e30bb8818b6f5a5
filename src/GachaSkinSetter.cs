/*
 * Switches the gacha animation scene's art between the friend look and the special look. It sets
 * the two background layers, every seat sprite, and the handle sprite along with the prefix used
 * by its SpriteAnimationObject. Friend gets the "normal" set, and every other type gets the
 * "special" set.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// 特別ガチャ・友情ガチャのときの切り替えが必要なリソースへの参照と制御
/// </summary>
/// <remarks>
/// ガチャ演出シーンは引数をとれないので、こっちに逃す。
/// </remarks>
public class GachaSkinSetter : BaseScript
{
    [SerializeField] private BackgroundTexture bgTexture1st;
    [SerializeField] private BackgroundTexture bgTexture2nd;
    [SerializeField] private List<UISprite> gachaSeatSpriteList;
    [SerializeField] private UISprite gachaHandleSprite;

    #region MAIN_METHOD

    /// <summary>
    /// 背景とか色々を切り替える
    /// </summary>
    /// <param name="gachaType">GachaData.Type</param>
    public void SetGachaType(GachaData.Type gachaType)
    {
        // Friend gacha is the only type that gets the normal art. Any other type, Bonus included,
        // takes the special branch.
        if (gachaType == GachaData.Type.Friend)
        {
            SetBackgroundType(BackgroundTexture.BackgroundTextureEnum.FriendGachaAnimationBG_01, BackgroundTexture.BackgroundTextureEnum.FriendGachaAnimationBG_02);
            gachaSeatSpriteList.ForEach(aSprite =>
            {
                aSprite.spriteName = "img_gacha_base_normal";
            });
            gachaHandleSprite.spriteName = "img_gacha_handle_normal_01";
            // The prefix matches the start of the sprite name set on the line above, so the
            // handle's sprite animation draws from the same set.
            gachaHandleSprite.GetComponent<SpriteAnimationObject>().prefix = "img_gacha_handle_normal_";
        }
        else
        {
            SetBackgroundType(BackgroundTexture.BackgroundTextureEnum.SpecialGachaAnimationBG_01, BackgroundTexture.BackgroundTextureEnum.SpecialGachaAnimationBG_02);
            gachaSeatSpriteList.ForEach(aSprite =>
            {
                aSprite.spriteName = "img_gacha_base_special";
            });
            gachaHandleSprite.spriteName = "img_gacha_handle_special_01";
            gachaHandleSprite.GetComponent<SpriteAnimationObject>().prefix = "img_gacha_handle_special_";
        }
    }

    /// <summary>
    /// 背景を設定
    /// </summary>
    /// <param name="firstType">手前の背景</param>
    /// <param name="secondType">奥使用の背景</param>
    private void SetBackgroundType(BackgroundTexture.BackgroundTextureEnum firstType, BackgroundTexture.BackgroundTextureEnum secondType)
    {
        Debug.Log("<color=red>------------------------</color>" + firstType + "<color=red>------------------------</color>");
        Debug.Log("<color=red>------------------------</color>" + secondType + "<color=red>------------------------</color>");
        // The first value goes to the front background and the second to the back background.
        bgTexture1st.SetTexture(firstType);
        bgTexture2nd.SetTexture(secondType);
    }
    #endregion
}
