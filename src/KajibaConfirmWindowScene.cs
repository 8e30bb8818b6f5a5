/*
 * Asks the player to confirm a point exchange for one item before it goes ahead. InitWithParam
 * fills the icon and a confirmation text from the item data. Yes runs the caller's
 * onExchangeSuccess and closes, while No and the back key close with no follow-up action.
 */
using UnityEngine;
using System;

using Niku.Models.Data;

public class KajibaConfirmWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public KajibaPointExchangeItemData kajibaExchangeItemData;
        public Action onExchangeSuccess;
    }

    [SerializeField]
    protected KajibaExchangeIcon kajibaExchangeIcon;

    [SerializeField]
    private UILabel kajibaExchangeTextLabel;

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)(_sceneParamsBase);
        }
        set
        {
            _sceneParamsBase = value;
        }
    }

    protected override void BackKeyAction()
    {
        OnButtonNoClick();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)(sceneParams);

        KajibaPointExchangeItemData kajibaPointExchangeItemData = this.sceneParams.kajibaExchangeItemData;
        kajibaExchangeIcon.SetKajibaPointExchangeItemData(kajibaPointExchangeItemData, false);

        bool isCharacter = kajibaPointExchangeItemData.itemTypeEnum == ItemType.Hero;
        // The text is wrapped in NGUI color markup and ends with a confirmation question. Heroes
        // show the title name, then the name; other items show the name, then the amount with its
        // unit.
        string message = string.Format("[ffff00]{0}\n{1}[-]\nでよろしいですか?", isCharacter ? @kajibaPointExchangeItemData.titleName : @kajibaPointExchangeItemData.name, isCharacter ? @kajibaPointExchangeItemData.name : @kajibaPointExchangeItemData.itemAmountAndUnit);
        kajibaExchangeTextLabel.text = message;
    }

    public static void Open(KajibaPointExchangeItemData kajibaPointExchangeItemData, Action onExchangeSuccess)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.kajibaExchangeItemData = kajibaPointExchangeItemData;
        sceneParams.onExchangeSuccess = onExchangeSuccess;

        sceneManager.AddScene<KajibaConfirmWindowScene>(null, sceneParams);
    }

    public void OnButtonYesClick()
    {
        // The exchange callback runs before the window starts closing.
        sceneParams.onExchangeSuccess.Call();
        Close();
    }

    public void OnButtonNoClick()
    {
        // Clearing the delay flag and onCloseAction before Close means a cancelled exchange leaves
        // no pending close action.
        sceneParams.isDelayButtonEvent = false;
        onCloseAction = null;
        Close();
    }
}
