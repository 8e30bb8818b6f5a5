/*
 * Confirmation window for enlarging the hero box with crystals. The chosen crystal count,
 * currentCost, starts at 1 if the player has any crystals and at 0 otherwise. The increase and
 * decrease buttons step it, refreshing the labels and button looks, and each crystal adds
 * heroCapacityExpand slots. OK opens a second message window and closes this one. That window's
 * outcome either calls onClickOkButton with the count or reopens this window with the same
 * parameters. Cancel and the back key close with no close action.
 */
using System;
using Niku.Models.Data;
using UnityEngine;

/// <summary>
/// 拡張確認シーン.
/// </summary>
public class HeroBoxEnlargeConfirmWindowScene : WindowSceneRoot
{
    /// <summary>
    /// メッセージを表示するラベル.
    /// </summary>
    [SerializeField] private UILabel messageLabel;

    /// <summary>
    /// 増加ボタンのイメージ.
    /// </summary>
    [SerializeField] private UISprite increaseButtonSprite;

    /// <summary>
    /// 減少ボタンのイメージ.
    /// </summary>
    [SerializeField] private UISprite decreaseButtonSprite;

    /// <summary>
    /// 消費する超人玉の数.
    /// </summary>
    [SerializeField] private UILabel costLabel;

    /// <summary>
    /// 消費する超人玉で拡張が行われる数.
    /// </summary>
    [SerializeField] private UILabel currentAmountLabel;

    /// <summary>
    /// OKボタンのイメージ.
    /// </summary>
    [SerializeField] private UISprite okButtonSprite;

    /// <summary>
    /// 0で表現されているコストの値.
    /// </summary>
    private int currentCost = 0;

    /// <summary>
    /// 現在の手持ちの超人玉の数.
    /// </summary>
    private int currentCrystalAmount = 0;

    /// <summary>
    /// 超人BOXの拡張数
    /// </summary>
    private int heroCapacityExpand = 0;

    /// <summary>
    /// シーンパラメータ.
    /// </summary>
    private class SceneParams : SceneParamsBase
    {
        /// <summary>
        /// ユーザの基礎情報のレスポンス
        /// </summary>
        public PlayerNormalData playerNormalData;
        /// <summary>
        /// 超人BOXの拡張数
        /// </summary>
        public int heroCapacityExpand;
        /// <summary>
        /// 超人BOXの拡張上限
        /// </summary>
        public int heroCapacityMax;
        /// <summary>
        /// OKボタンのイベント.
        /// </summary>
        public Action<int> onClickOkButton;
    }
    /// <summary>
    /// シーンパラメータ.
    /// </summary>
    private SceneParams sceneParams
    {
        get
        {
            // Casting getter that is valid only after InitWithParam has stored the SceneParams
            // built by Open.
            return (SceneParams)_sceneParamsBase;
        }
        set
        {
            _sceneParamsBase = value;
        }
    }

    /// <summary>
    /// コストが最低コスト以上かつ現在の拡張数で超えて拡張を行いたいかどうか.
    /// </summary>
    private bool isCanUpgrade
    {
        get
        {
            // OK is enabled only when at least one crystal is chosen and the current box is below
            // heroCapacityMax.
            return currentCost > 0 && heroCapacity < boxMaxValue;
        }
    }

    /// <summary>
    /// コストが現在のコスト+1以上で現在の一人あたりの拡張数かけて現在コスト+1したあとに
    /// BOXの上限数を超えないかどうか.
    /// </summary>
    private bool isCanIncrease
    {
        get
        {
            // Example with 3 crystals, 5 slots each, box 100 and max 110. At cost 1, 3 >= 2 and
            // 110 >= 2*5+100 = 110, so the count can go to 2. At cost 2, 110 >= 115 fails, so 2 is
            // the top.
            return currentCrystalAmount >= currentCost + 1 && boxMaxValue >= (currentCost + 1) * heroCapacityExpand + heroCapacity;
        }
    }

    /// <summary>
    /// コストが最低コスト以上.
    /// </summary>
    private bool isCanDecrease
    {
        get
        {
            // This is the same test as OK, so the count can step down to 0, which then disables
            // both OK and decrease.
            return isCanUpgrade;
        }
    }

    /// <summary>
    /// BOXの拡張上限数.
    /// </summary>
    private int boxMaxValue
    {
        get { return this.sceneParams.heroCapacityMax; }
    }

    /// <summary>
    /// 超人BOXの拡張数
    /// </summary>
    private int currentExpandValue
    {
        get { return this.currentCost * this.heroCapacityExpand; }
    }

    /// <summary>
    /// 超人BOX現在値.
    /// </summary>
    private int heroCapacity
    {
        get { return this.sceneParams.playerNormalData.heroCapacity; }
    }

    #region SceneAction

    protected override void BackKeyAction()
    {
        OnClickCancelButton();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        PlayerNormalData playerNormalData = this.sceneParams.playerNormalData;

        currentCrystalAmount = playerNormalData.crystal;
        heroCapacityExpand = this.sceneParams.heroCapacityExpand;
        //使えるクリスタルがある場合、コストを1にする
        if (currentCrystalAmount > 0)
        {
            // With no crystals the count starts at 0, which leaves both OK and increase disabled.
            currentCost = 1;
        }
        else
        {
            currentCost = 0;
        }

        // メッセージを作る
        const string message = "超人玉を１個使用して、\n超人BOXを{0}体拡張できます。\n\n現在最大：{1}体\n最大{2}まで拡張できます。";
        // The message shows slots per crystal, the current box size and the max. It is built once
        // here and is not refreshed by the count buttons.
        messageLabel.text = string.Format(message, heroCapacityExpand, heroCapacity, boxMaxValue);
        UpdateCountDisplay();
    }
    #endregion
    
    /// <summary>
    /// シーンを開く処理.
    /// </summary>
    /// <param name="playerNormalData">ユーザ一般のデータ</param>
    /// <param name="onClickOkButton">OKボタンを押した時の処理.</param>
    public static void Open(PlayerNormalData playerNormalData, int heroCapacityExpand, int heroCapacityMax, Action<int> onClickOkButton)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.playerNormalData = playerNormalData;
        sceneParams.heroCapacityExpand = heroCapacityExpand;
        sceneParams.heroCapacityMax = heroCapacityMax;
        sceneParams.onClickOkButton = onClickOkButton;
        sceneParams.isDelayButtonEvent = true;
        SceneRoot.sceneManager.AddScene<HeroBoxEnlargeConfirmWindowScene>(sceneParam: sceneParams);
    }
    
    /// <summary>
    /// いじったら結果を表示するのを行う.
    /// </summary>
    public void UpdateCountDisplay()
    {
        // 超人玉による拡張が行われる数は、現在のコスト*一人あたりの拡張する数で求められる.
        currentAmountLabel.text = currentExpandValue.ToString() + "体";

        // 超人玉を使用するのはコストと同じ
        costLabel.text = string.Format("使用する超人玉：[EDBF2DFF]{0}[-]個", currentCost);

        // OKボタンの押せるか押せないか
        okButtonSprite.spriteName = isCanUpgrade ? "btn_red_l_bg" : "btn_bgOff";
        // 増加ボタンの押せるか押せないか
        increaseButtonSprite.alpha = isCanIncrease ? 1f : 0.5f;
        // 減少ボタンの押せるか押せないか
        decreaseButtonSprite.alpha = isCanDecrease ? 1f : 0.5f;
    }
    
    /// <summary>
    /// OKボタンが押された時の処理.
    /// </summary>
    public void OnClickOkButton()
    {
        if (isCanUpgrade)
        {
            //「次へ」ボタンが押された時の判定用bool
            bool isOK = false;
            //ブロックしている処理待ちなので、パラメータスタック
            var _sceneParams = this.sceneParams;
            // The reopen in onOKAction rebuilds the window from these copies, because it runs
            // after this window has closed.
            var _currentCost = this.currentCost;
            // Handed to MessageWindowScene.Open after the button params. It reads isOK, which only
            // the OK button's action sets, so any outcome other than OK reopens this window.
            System.Action onOKAction = () =>
            {
                //「次へ」ボタンが押されたらシーン切り替え、押されてなかったら元に戻す
                if (isOK)
                {
                    _sceneParams.onClickOkButton(_currentCost);
                }
                else
                {
                    SceneRoot.sceneManager.AddScene<HeroBoxEnlargeConfirmWindowScene>(sceneParam: _sceneParams);
                }
            };
            
            MessageWindowScene.Open(
                "超人BOX拡張",
                string.Format("超人玉{0}個を使用して\n超人BOXを{1}体拡張しますか?", _currentCost, this.currentExpandValue),
                new Button.Params("キャンセル"),
                new Button.Params("OK", () => { isOK = true; }),
                null,
                onOKAction,
                false,
                false);
            // This window closes while the message is shown, and reopening it is left to
            // onOKAction.
            Close();
        }
    }

    /// <summary>
    /// キャンセルボタンが押された時の処理.
    /// </summary>
    public void OnClickCancelButton()
    {
        // Clearing onCloseAction before Close means a cancel close triggers no close action.
        onCloseAction = null;
        Close();
    }

    /// <summary>
    /// 増加ボタンが押されたときの処理.
    /// </summary>
    public void OnClickIncreaseButton()
    {
        if (isCanIncrease)
        {
            // Steps only while isCanIncrease holds, then refreshes the labels and button states.
            ++currentCost;
            UpdateCountDisplay();
        }
    }

    /// <summary>
    /// 減少ボタンが押されたときの処理.
    /// </summary>
    public void OnClickDecreaseButton()
    {
        if (isCanDecrease)
        {
            // The count can reach 0 but not go below it, since isCanDecrease requires currentCost
            // > 0.
            --currentCost;
            UpdateCountDisplay();
        }
    }
}
