/*
 * Shows one mission cell of a panel grid and opens its reward window when tapped. A mission counts
 * as cleared when its id is in the int list saved under a PlayerPrefsX key, and that list is read
 * again on every access.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class PanelItem : MonoBehaviour
{
    private bool isCleared = false;
    public bool IsCleared
    {
        get
        {
            return isCleared;
        }
    }
    [SerializeField] public PanelMissionRewardItem MissionLabel;
    [SerializeField] public UILabel FlashingMissionLabel;
    [SerializeField] protected GameObject ClearIcon;
    private static List<int> panelMissionIDList
    {
        get
        {
            return PlayerPrefsX.GetIntList("niku_panel_mission_id");
        }
    }

    private PanelMissionData _missionData;

    public virtual void SetPanelData(PanelMissionData data)
    {
        _missionData = data;
        // isCleared is cached here for the container's marker check. OnClick reads the saved list
        // again instead of using it.
        isCleared = panelMissionIDList.Contains(data.id);
        if (panelMissionIDList.Contains(data.id))
        {
            ClearIcon.SetActive(true);
            MissionLabel.gameObject.SetActive(false);
        }
        else
        {
            ClearIcon.SetActive(false);
            MissionLabel.gameObject.SetActive(true);
            // Converts the global mission id to its 1–9 position on the panel. For example, id 10
            // gives (9 % 9) + 1 = 1, and id 18 gives 9.
            MissionLabel.SetParameters(data.panelId, ((data.id-1) % 9) + 1);
            FlashingMissionLabel.text = MissionLabel.MissionLabelText;
        }
    }

    public void OnClick()
    {
        bool isClear = panelMissionIDList.Contains(_missionData.id);
        // Cancel and challenge buttons appear only for a challengeable, uncleared mission.
        // Otherwise the window has a single close button.
        bool canStart = _missionData.canChallenge && !isClear;
        RewardWindowScene.Open(
            _missionData.title,
            _missionData.description,
            PanelMissionRewardData.GetDataByPanelMissionRewardNumber(_missionData.panelMissionRewardNumber).rewardData,
            isClear,
            canStart ? new Button.Params("キャンセル") : null,
            canStart ? new Button.Params("チャレンジする", delegate { _missionData.ChallengeMission(); }) : new Button.Params("閉じる"),
            null,
            true,
            RewardWindowScene.SceneParams.WindowType.Default
        );
    }
}
