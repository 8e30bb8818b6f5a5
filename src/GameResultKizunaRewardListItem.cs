/*
 * Shows one hero's kizuna result row: icon, player name, kizuna text, an optional "+N" quest bonus
 * and up to rewardIconList.Count reward icons. SetData stores the data, and UpdateDisplay redraws
 * the whole row from it.
 */
using System.Collections.Generic;

using UnityEngine;

using Niku.Models.Data;

public class GameResultKizunaRewardListItem : ListItemBase
{
    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel kizunaLabel;

    [SerializeField]
    private UILabel kizunaPlusLabel;

    [SerializeField]
    private UIGrid rewardsGrid;

    [SerializeField]
    private List<RewardIcon> rewardIconList;

    /// <summary>
    /// Exposed through widget so the owning list can read or change this row's widget.
    /// </summary>
    [SerializeField]
    private UIWidget _widget;

    private KizunaRewardData kizunaRewardData = new KizunaRewardData();

    private PlayerHeroData playerHeroData;

    private static BattleSectionData battleSectionData {
        get {
            return SectionDataManager.instance.battleSectionData;
        }
    }

    private string playerName = string.Empty;

    public UIWidget widget {
        get {
            return _widget;
        }
    }

    public void SetData(PlayerHeroData playerHeroData, KizunaRewardData kizunaRewardData, string playerName)
    {
        // A null reward object is replaced by a fresh instance instead of being stored as null.
        this.kizunaRewardData = kizunaRewardData != null ? kizunaRewardData : new KizunaRewardData();
        this.playerHeroData = playerHeroData;
        this.playerName = playerName;

        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        // Without hero data the row is left exactly as it was last drawn.
        if (playerHeroData == null) {
            return;
        }

        playerHeroIcon.SetPlayerHeroData(playerHeroData);
        nameLabel.text = playerName;
        kizunaLabel.text = playerHeroData.kizunaText;

        // Only a kizuna of exactly 99 enables the color tween; other values get plain white text.
        bool isMaxKizuna = playerHeroData.kizuna == 99;
        TweenColor tweenColor = kizunaLabel.GetComponent<TweenColor>();

        if (tweenColor != null) {
            tweenColor.tweenFactor = 0f;
            kizunaLabel.color = isMaxKizuna ? tweenColor.from : Color.white;

            tweenColor.enabled = isMaxKizuna;
        }

        kizunaPlusLabel.gameObject.SetActive(false);

        // The "+N" label appears only outside return matches, and only when the quest has a
        // KizunaUp sub-event. The first such event found supplies N.
        if (!battleSectionData.isReturnMatch) {
            var questSubEventDataList = QuestSubEventData.GetDataListByQuestData(battleSectionData.playerQuestData.questData);

            foreach (QuestSubEventData aQuestSubEvent in questSubEventDataList) {
                if (aQuestSubEvent.typeEnum == QuestSubEventData.Type.KizunaUp) {
                    kizunaPlusLabel.gameObject.SetActive(true);
                    kizunaPlusLabel.text = "+" + aQuestSubEvent.value;
                    break;
                }
            }
        }

        // 一旦全てのアイコンを非表示にする。
        rewardIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));

        // rewardIconList must hold at least as many icons as there are rewards; the list is
        // indexed directly by reward position.
        for (int i = 0; i < kizunaRewardData.rewardList.Count; i++) {
            RewardData reward = kizunaRewardData.rewardList[i];
            RewardIcon icon = rewardIconList[i];
            icon.gameObject.SetActive(true);
            icon.SetRewardData(reward);
        }

        // The grid is asked to lay itself out again after icons were shown or hidden.
        rewardsGrid.repositionNow = true;
    }
}
