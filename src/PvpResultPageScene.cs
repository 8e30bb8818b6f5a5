/*
 * After a PVP battle, shows the reward panel and then, when needed, the friend-request panel,
 * before returning to the PVP menu.
 */
using UnityEngine;
using System;

public class PvpResultPageScene : PageSceneRoot
{
    public override string pageCode
    {
        get
        {
            return "pcl-a001";
        }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(PvpGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(PvpPageScene); }
    }

    public override bool isShowCommonScene { get { return false; } }

    [SerializeField]
    private PvpRewardPanel pvpRewardPanel;
    [SerializeField]
    private PvpFriendRequestPanel pvpFriendRequestPanel;

    private PVPSectionData pvpSectionData;

    public override void InitAsync(Action onComplete)
    {
        pvpSectionData = sectionDataManager.pvpSectionData;

        // Both panels start hidden and get the section data before base init; the friend panel's
        // StartPage makes it visible later.
        pvpRewardPanel.gameObject.SetActive(false);
        pvpFriendRequestPanel.gameObject.SetActive(false);

        pvpRewardPanel.SetPvpSectionData(pvpSectionData);
        pvpFriendRequestPanel.SetPvpSectionData(pvpSectionData);

        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        pvpRewardPanel.StartPage();
        // When the reward panel finishes, the friend-request panel starts if the tag partner is
        // not yet a friend; otherwise the page exits straight to the PVP menu.
        pvpRewardPanel.onFinishPage = pvpFriendRequestPanel.isNeedToShow ?
            new Action(pvpFriendRequestPanel.StartPage) : OnClickExitButton;
        pvpFriendRequestPanel.onClickExitButton = OnClickExitButton;
    }

    private void OnClickExitButton()
    {
        sceneManager.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
    }
}
