/*
 * Result page that lists newly available quests, shown only when PlayerQuestData reports any.
 * SetBattleSectionData writes one entry per new quest, the episode name followed by the quest name
 * in brackets. It also clears each quest's new-appearance flag, so a quest is listed only once.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class NewQuestGameResultPage : AbstractGameResultPage {
  [SerializeField]
  private UILabel questNameLabel;

  private QuestClearResponse questClearResponse {
    get { return battleSectionData.questClearResponse; }
  }

  public override bool isNeedToShow {
    get {
      return PlayerQuestData.HasNewApperedQuest();
    }
  }

  public override void SetBattleSectionData(BattleSectionData battleSectionData) {
    base.SetBattleSectionData(battleSectionData);

    string text = string.Empty;
    List<PlayerQuestData> questList = PlayerQuestData.GetNewAppearedQuestList();

    foreach (var aQuestData in questList) {
      aQuestData.isNeedShowNewAppear = false;
      var questData = aQuestData.questData;
      var episode = EpisodeDataTypeExtesion.GetName(questData.episodeType);
      text += string.Format("{0}\n「{1}」\n", episode, questData.name);
    }
    // This removes the line break left after the last entry.
    text = text.Trim('\n');
    questNameLabel.text = text;
  }
}
