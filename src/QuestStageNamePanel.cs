/*
 * Shows the quest name and the stage name of the given stage in two labels; the stage and its
 * quest data must be non-null.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class QuestStageNamePanel : BaseScript
{
    [SerializeField]
    private UILabel questNameLabel = null;

    [SerializeField]
    private UILabel stageNameLabel = null;

    public void SetStageData(StageData stageData)
    {
        this.questNameLabel.text = stageData.questData.name;
        this.stageNameLabel.text = stageData.name;
    }
}
