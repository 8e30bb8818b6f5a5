/*
 * Picks the battle background: a coroutine waits one frame if the texture is not yet initialised,
 * then sets the wars-tower background when the current quest is a wars tower, and the
 * inspector-chosen default otherwise. It reads the battle section data through the shared manager.
 * It stops without changing the texture when that data is null.
 */
using System.Collections;
using Niku.Models.Data;
using UnityEngine;

public class BattleBackgroundChanger : MonoBehaviour
{
    #region field (Editor)
#pragma warning disable 649
    /// <summary>
    /// デフォルト背景
    /// </summary>
    [SerializeField]
    BackgroundTexture.BackgroundTextureEnum defaultEnum;
#pragma warning restore
    #endregion field (Editor)

    private BattleSectionData battleSectionData
    {
        get
        {
            return SectionDataManager.instance.battleSectionData;
        }
    }

    #region public
    public IEnumerator UpdateBackgroundTexture(BackgroundTexture backgroundTexture)
    {
        // The wait is a single frame and IsInit is not checked again afterwards.
        if (!backgroundTexture.IsInit)
        {
            yield return null;
        }

        if (battleSectionData == null)
        {
            yield break;
        }

        // A null playerQuestData falls through to the default background.
        if (battleSectionData.playerQuestData != null && battleSectionData.playerQuestData.isWarsTower)
        {
            backgroundTexture.SetTexture(BackgroundTexture.BackgroundTextureEnum.Bg_wars_tower);
        }
        else
        {
            backgroundTexture.SetTexture(this.defaultEnum);
        }

        yield return null;
    }
    #endregion public
}
