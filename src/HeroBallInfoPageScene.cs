/*
 * Shows the player's paid and free counts, read from playerDataManager once in InitAsync, so later
 * changes appear only when the page is initialized again. By default it opens in MyPageGroupScene
 * and is reached from OtherMenuPageScene.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class HeroBallInfoPageScene : PageSceneRoot
{
    [SerializeField]
    private UILabel paidHeroBallLabel;
    [SerializeField]
    private UILabel freeHeroBallLabel;

    public override string pageCode
    {
        get
        {
            return "cdm-a001";
        }
    }

    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override System.Type defaultTransitionSource
    {
        get
        {
            return typeof(OtherMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "超人玉確認";
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);
        var playerData = SceneRoot.playerDataManager.playerData;
        // For example, a paidCrystal of 30 gives the text 購入分：30個.
        paidHeroBallLabel.text = "購入分：" + playerData.paidCrystal + "個";
        freeHeroBallLabel.text = "無料配布分：" + playerData.freeCrystal + "個";
    }
}
