/*
 * Groups the launch pages, starting at SplashPageScene and leaving the current BGM unchanged.
 */
using UnityEngine;
using System;

public class LaunchGroupScene : GroupSceneRoot
{
    #region PageSceneRoot
    public override Type topPageSceneType { get { return typeof(SplashPageScene); } }
    public override GroupSceneBgmSetting bgmSetting { get { return new GroupSceneBgmSetting { bgmId = BgmId.NoChange }; } }
    #endregion
}
