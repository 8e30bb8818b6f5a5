/*
 * Shows one mission's text, with the colour and string picked by PanelMissionHelper from the panel
 * id and the mission's 1–9 position.
 */
using UnityEngine;

public class PanelMissionRewardItem : MonoBehaviour
{
    public string MissionLabelText { get { return missionLabel.text; } }

    private const string SpriteName = "txt_challenge_{0}_{1}";
    [SerializeField] private UILabel missionLabel;
    public void SetParameters(int panelID, int missionId)
    {
        missionLabel.color = PanelMissionHelper.GetMissionTextColorByID(panelID);
        missionLabel.text = PanelMissionHelper.GetMissionTextStringByID(panelID, missionId);
    }
}
