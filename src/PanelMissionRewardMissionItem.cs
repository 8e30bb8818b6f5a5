/*
 * Switches a reward-screen mission cell between its text and a clear stamp. SetParameters fills
 * the text and puts the cell back to showing text, with its flash sprite hidden.
 */
using UnityEngine;

public class PanelMissionRewardMissionItem : MonoBehaviour
{
    [SerializeField] public LoginBonusStampAnimation stamp;
    [SerializeField] public PanelMissionRewardItem rewardItem;
    [SerializeField] public UITexture flashSprite;

    public void ShowStamp()
    {
        stamp.gameObject.SetActive(true);
        stamp.Setup(false);
        rewardItem.gameObject.SetActive(false);
    }

    public void ShowMissionText()
    {
        rewardItem.gameObject.SetActive(true);
        stamp.gameObject.SetActive(false);
    }

    public void SetParameters(int panelID, int missionId)
    {
        rewardItem.SetParameters(panelID, missionId);
        ShowMissionText();
        flashSprite.alpha = 0;
    }
}
