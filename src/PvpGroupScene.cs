/*
 * Groups the PVP pages: it starts on the enemy-match page, leaves the current background music
 * unchanged, and resets the battle resume flag before the base scene starts.
 */
using System;

public class PvpGroupScene : GroupSceneRoot
{
    public override Type topPageSceneType
    {
        get
        {
            return typeof(PVPEnemyMatchPageScene);
        }
    }

    public override GroupSceneRoot.GroupSceneBgmSetting bgmSetting
    {
        get
        {
            return new GroupSceneRoot.GroupSceneBgmSetting
            {
                bgmId = BgmId.NoChange
            };
        }
    }

    public override void StartScene()
    {
        sectionDataManager.battleSectionData.InitRequiredResumeFlag();
        base.StartScene();
    }
}
