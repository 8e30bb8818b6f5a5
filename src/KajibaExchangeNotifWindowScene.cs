/*
 * Result window shown after an exchange succeeds. Open stores the item in SceneParams and pushes
 * the scene. InitWithParam then shows the item icon with long-press details off, writes the
 * gained-item message and plays a sound effect. The OK button just closes, with no callback.
 */
using UnityEngine;
using Niku.Models.Data;

public class KajibaExchangeNotifWindowScene : WindowSceneRoot
{
    [SerializeField]
    protected KajibaExchangeIcon kajibaExchangeIcon;
    
    [SerializeField]
    private UILabel kajibaExchangeTextLabel;         // 交換品の情報

    #region Properties
    private SceneParams sceneParams
    { 
        get{ return (SceneParams)_sceneParamsBase; } 
        set{ _sceneParamsBase = value; } 
    }
    #endregion Properties

    // 初期化
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        // The message reads this item's name, so a null item reaches a null dereference even
        // though the icon alone would accept null.
        KajibaPointExchangeItemData kajibaExchangeItemData = this.sceneParams.kajibaExchangeItemData;

        // アイコン
        kajibaExchangeIcon.SetKajibaPointExchangeItemData(kajibaExchangeItemData, false);

        // 文言
        string message = string.Format("{0}{1}\nを獲得しました！", kajibaExchangeItemData.name, kajibaExchangeItemData.itemAmountAndUnit);
        // The message is the name directly followed by the amount-and-unit text, then a line break
        // and the obtained phrase.
        kajibaExchangeTextLabel.text = message;

        SoundManagerUI.Instance.PlaySE(SeId.SE_136);
    }

    public static void Open(KajibaPointExchangeItemData kajibaExchangeItemData)
    {
        SceneParams sc = new SceneParams();
        sc.kajibaExchangeItemData = kajibaExchangeItemData;

        SceneRoot.sceneManager.AddScene<KajibaExchangeNotifWindowScene>(null, sc);
    }
    #region EventHandlers

    public void OnButtonYesClick()
    {
        Close();
    }

    #endregion EventHandlers

    #region Nested Classes
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public KajibaPointExchangeItemData kajibaExchangeItemData;
    }
    #endregion Nested Classes
}
