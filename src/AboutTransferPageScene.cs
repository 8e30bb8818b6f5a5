/*
 * A page whose own back button appears only while the launch group scene is current, since
 * isShowCommonScene is false there; going back puts up a black page shield, which is removed by
 * the callback passed to BackPageSceneInner.
 */
using Beltelio;
using Beltelio.Scene;
using Niku.Service;
using System;
using UnityEngine;

public class AboutTransferPageScene : PageSceneRoot
{
    [SerializeField]
    private GameObject backButtonObj;

    public override bool isShowCommonScene
    {
        get
        {
            return SceneRoot.sceneManager.currentGroupScene.GetType() != typeof(LaunchGroupScene);
        }
    }

    public override string pageCode
    {
        get
        {
            return "dhg-b001";
        }
    }

    public override void OnPressBackKey()
    {
        this.BackPageScene();
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);

        this.backButtonObj.SetActive(!this.isShowCommonScene);
    }

    public override void BackPageScene()
    {
        SceneRoot.shieldManager.ShowBlackPageShield();
        this.BackPageSceneInner(delegate ()
        {
            SceneRoot.shieldManager.HideBlackPageShield();
        });
    }
}
