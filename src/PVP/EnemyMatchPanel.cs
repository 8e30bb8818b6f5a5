/*
 * Fills one opponent card with the player's name, their title-grade icon in small size, and as
 * many hero slots as the hero list and both slot arrays allow. If the player has more heroes than
 * background sprites, the hero ids are recorded as a Crittercism breadcrumb and the extra heroes
 * are not shown.
 */
namespace PVP
{
    using UnityEngine;

    using Beltelio;
    using Beltelio.Scene;
    using Niku;
    using Niku.Models.Data;

    public class EnemyMatchPanel : BaseScript
    {
        /// <summary>
        /// Takes the hero attribute's integer value, so attribute 3 gives "bg_charaCenter_3".
        /// </summary>
        private const string BG_SPRITE_NAME_FORMAT = "bg_charaCenter_{0}";

        [SerializeField]
        private UILabel playerNameLabel;

        [SerializeField]
        private UISprite[] bgSprite;

        [SerializeField]
        private UITexture[] heroTexture;

        [SerializeField]
        private ShougoGradeIcon gradeIcon;

        public void SetPlayerData(PvpPlayer pvpPlayer)
        {
            playerNameLabel.text = pvpPlayer.playerHelperData.name;

            if(pvpPlayer.playerHeroDataList.Count > bgSprite.Length)
            {
                string heroIds = "playerHeroIds :";
                for(int i = 0; i < pvpPlayer.playerHeroDataList.Count; i++)
                {
                    heroIds += " " + pvpPlayer.playerHeroDataList[i].id;
                }

                Crittercism.LeaveBreadcrumb(string.Format("EnemyMatchPanel#SetPlayerData : {0} bgSprite length : {1}", heroIds, bgSprite.Length));
            }

            // Takes the smallest of the hero count and the two array lengths. For example, 5
            // heroes with 3 sprites and 4 textures fill 3 slots. Slots beyond that count keep
            // their previous sprite and texture.
            int slotCount = Mathf.Min(pvpPlayer.playerHeroDataList.Count, Mathf.Min(bgSprite.Length, heroTexture.Length));
            for (int i = 0; i < slotCount; i++)
            {
                PlayerHeroData playerHeroData = pvpPlayer.playerHeroDataList[i];
                bgSprite[i].spriteName = string.Format(BG_SPRITE_NAME_FORMAT, (int)playerHeroData.heroAttribute);
                heroTexture[i].SetHeroFullTexture(playerHeroData.heroId);
            }

            gradeIcon.SetShougoData(pvpPlayer.shougoPoint, ShougoHelper.IconSize.S);
        }
    }
}
