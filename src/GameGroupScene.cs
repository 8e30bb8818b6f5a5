/*
 * Group scene whose top page is GamePageScene. It keeps the current BGM and resets the battle
 * section's required-resume flag before starting.
 */
using System;
using UnityEngine;

public class GameGroupScene : GroupSceneRoot
{
    
    public override Type topPageSceneType {
        get {
            return typeof(GamePageScene);
        }
    }
    
    public override GroupSceneBgmSetting bgmSetting {
         get {
            return new GroupSceneBgmSetting{
            bgmId = BgmId.NoChange
            };
        }
    }
    
    public override void StartScene()
    {
        // The flag is reset before the base StartScene runs.
        SceneRoot.sectionDataManager.battleSectionData.InitRequiredResumeFlag();
        base.StartScene();
    }
    
}
