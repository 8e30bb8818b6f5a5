/*
 * Gates entry to a stage on rarity and attribute limits. Both public overloads reduce a single
 * hero or a deck to a highest rarity and a list of attributes, and the private check compares them
 * with the stage's quest data. When a limit is broken, it opens a message window and returns
 * without calling onCheckOk; otherwise onCheckOk is called.
 */
using System;
using System.Collections.Generic;
using Niku;
using Beltelio;
using Niku.Models.Data;

public class BattleLimitCheckHelper
{
    static BattleSectionData battleSectionData
    {
        get
        {
            return SectionDataManager.instance.battleSectionData;
        }
    }

    public static void CheckLimit(PlayerHeroData checkedHeroData, StageData stageData, Action onCheckOk)
    {
        List<HeroAttribute> attributeList = new List<HeroAttribute>() { checkedHeroData.heroAttribute };
        CheckLimit(checkedHeroData.rarity, attributeList, stageData, onCheckOk);
    }

    public static void CheckLimit(IDeckData checkedDeckData, StageData stageData, Action onCheckOk)
    {
        CheckLimit(checkedDeckData.GetMaxRarity(), checkedDeckData.GetHeroAttributeList(), stageData, onCheckOk);
    }

    static void CheckLimit(int checkedRarity, List<HeroAttribute> checkedAttributeList, StageData stageData, Action onCheckOk)
    {
        int maxRarity = stageData.questData.maxRarity;
        // Any sub-event flagged isRarity5AndBelow sets the cap to 5, replacing the quest's own cap
        // even when that was lower or 0.
        if (stageData.stageSubEventDataList.Find((StageSubEventData aData) => aData.isRarity5AndBelow) != null)
        {
            maxRarity = 5;
        }

        // A cap of 0 means no rarity limit. For example, cap 5 with a ★6 deck opens the window,
        // while cap 0 lets any rarity through.
        if (maxRarity != 0 && checkedRarity > maxRarity)
        {
            ShowRarityOverWindow(maxRarity);
            return;
        }

        HeroAttribute allowedAttribute = stageData.questData.allowedHeroAttribute;
        if (allowedAttribute != HeroAttribute.None)
        {
            // Every attribute must equal the allowed one, so a deck with a single different
            // attribute fails. HeroAttribute.None skips this check.
            bool hasNotAllowedAttribute = checkedAttributeList.Exists((HeroAttribute aAttr) => aAttr != allowedAttribute);
            if (hasNotAllowedAttribute)
            {
                ShowNotAllowedAttributeWindow(allowedAttribute);
                return;
            }
        }

        onCheckOk.Call();
    }

    static void ShowRarityOverWindow(int belowRarity)
    {
        MessageWindowScene.Open("レア度制限オーバー", string.Format("このバトルには、★{0}以下の\n超人のみ参加できます", belowRarity), new Button.Params("閉じる"), null, null, null, true, false);
    }

    static void ShowNotAllowedAttributeWindow(HeroAttribute heroAttribute)
    {
        MessageWindowScene.Open("属性制限", string.Format("このバトルには、{0}属性の\n超人のみ参加できます", heroAttribute.GetName()), new Button.Params("閉じる"), null, null, null, true, false);
    }
}
