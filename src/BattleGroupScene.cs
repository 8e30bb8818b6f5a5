/*
 * Group scene for the battle pages. Its top page is the battle menu, it plays BGM_14 with a
 * one-second fade, and Format turns off room tags after the base formatting.
 */
using System;
using UnityEngine;
using Niku;
using Niku.Models.Data;
using Beltelio;

public class BattleGroupScene : GroupSceneRoot
{
    public override Type topPageSceneType
    {
        get
        {
            return typeof(BattleMenuPageScene);
        }
    }

    public override GroupSceneBgmSetting bgmSetting
    {
        get
        {
            return new GroupSceneBgmSetting() { bgmId = BgmId.BGM_14, fadeDuration = 1.0f };
        }
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void Format()
    {
        base.Format();

        Debug.Log(name + "#Format -in-");

        roomTagManager.useRoomTag = false;
    }
}
