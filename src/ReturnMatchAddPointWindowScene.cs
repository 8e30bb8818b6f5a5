/*
 * A confirmation window for adding points in a return match. Open builds SceneParams with
 * callbacks and passes them to the scene manager, which hands them to InitWithParam. That sets the
 * button and description text from the player's crystal count. When the player has crystals, OK
 * runs onOk and closes. With zero crystals, OK replaces the close callback, so a prompt to jump to
 * the crystal purchase page appears after the window closes.
 */
using UnityEngine;
using System;
using Beltelio;
using Niku.Models.Data;
using Holoville.HOTween;

public class ReturnMatchAddPointWindowScene : WindowSceneRoot
{
    /// <summary>
    /// Adds the OK callback to the base parameters.
    /// </summary>
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public Action onOk;
    }
    
    [SerializeField] protected UILabel okButtonLabel;
    [SerializeField] protected UISprite okButtonSprite;
    [SerializeField] protected UILabel descriptionLabel;


    /// <summary>
    /// Hides the base property and casts the shared _sceneParamsBase storage to this window's type.
    /// </summary>
    new private SceneParams sceneParams
    {
        get { return (SceneParams) _sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public override void InitWithParam(object sceneParams)
    {
        // The object passed in must be a SceneParams, or the cast throws.
        this.sceneParams = (SceneParams) sceneParams;

        UpdateDisplay();
    }


    protected override void BackKeyAction()
    {
        base.BackKeyAction();
        Close();
    }
    

    private void UpdateDisplay()
    {
        var isCrystalEmpty = SceneRoot.playerDataManager.playerData.crystal == 0;
        var descriptionText = "※別途スタミナが必要となります。\n※交換は1日1回までとなります。\n昼12:00に交換回数がリセットされます。";

        // With zero crystals, the button reads "追加する" and a red warning is put before the usual
        // description.
        okButtonLabel.text = isCrystalEmpty ? "追加する" : "OK";

        descriptionLabel.text = isCrystalEmpty ? "[ff0000]※超人玉がありません。[-]\n" + descriptionText : descriptionText;

        // Shows the button in its off sprite when the player has crystals but
        // ReturnMatchHelper.CanExchange is false.
        if (SceneRoot.playerDataManager.playerData.crystal != 0 && !ReturnMatchHelper.CanExchange)
        {
            okButtonSprite.spriteName = "btn_bgOff";
        }
    }


    public static void Open(Action onOk = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams()
        {
            onOk = onOk,
            onCloseComplete = onCloseComplete,
            isDelayButtonEvent = isDelayButtonEvent,
        };

        SceneRoot.sceneManager.AddScene<ReturnMatchAddPointWindowScene>(null, sceneParams);
    }


    public void OnClickOkButton()
    {
        if (SceneRoot.playerDataManager.playerData.crystal != 0)
        {
            sceneParams.onOk.Call();
            Close();
        }
        else
        {
            // In this branch the callback given to Open is replaced, so the purchase prompt opens
            // once this window has finished closing.
            sceneParams.onCloseComplete = () =>
            {
                // クリスタル購入確認ウィンドウを開く
                ShowConfirmBuyHeroBallWindow();
            };
            //閉じるだけ
            Close();
        }
    }


    public void OnClickCancelButton()
    {
        Close();
    }


    // 超人玉が無いときは、超人玉の購入画面へ移動する。
    private static void ShowConfirmBuyHeroBallWindow()
    {
        // "いいえ" has no action; "はい" jumps to the crystal list page.
        LargeMessageWindowScene.Open("超人玉がありません", "icn_chojindama",
            "超人玉の購入画面に\n移動しますか？", new Button.Params("いいえ",null), new Button.Params("はい", OnClickConfirmBuyHeroBallWindowYes));
    }
    
    private static void OnClickConfirmBuyHeroBallWindowYes()
    {
        // Moves to HeroBallListPageScene with a black-out transition.
        Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<HeroBallListPageScene>();
    }
}
