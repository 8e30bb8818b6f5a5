/*
 * Lets the player choose two room options with toggles. Both toggles start off on init. OK hands
 * their values to onPropertiesSelected once closing completes, while Back or the back key calls
 * onBackToSelectMode and closes.
 */
using UnityEngine;

public class RoomPropertiesSelectWindow : WindowSceneRoot
{
    /// <summary>シーンパラメータ</summary>
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }
    new public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        /// <summary>部屋作成時の特殊効果選択時の処理</summary>
        public System.Action<bool, bool> onPropertiesSelected;
        public System.Action onBackToSelectMode;
    }

    /// <summary>インスペクタに設定するトグル</summary>
    [SerializeField]
    private UIToggle lvlMaxToggle;

    [SerializeField]
    private UIToggle kzn30Toggle;

    public override void OnPressBackKey()
    {
        OnClickBackButton();
    }

    #region implements SeceneRoot

    /// <summary>初期化</summary>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        // The toggles are reset on every open, so a previous choice is not carried over.
        lvlMaxToggle.value = false;
        kzn30Toggle.value = false;
    }

    #endregion implements SceneRoot

    #region public

    /// <summary>特殊設定選択ウィンドウを開く</summary>
    /// <param name="OnPropertiesSelected">特殊設定を選択した時の処理</param>
    public static void Open(System.Action<bool, bool> OnPropertiesSelected, System.Action OnBackToSelectMode = null)
    {
        var param = new RoomPropertiesSelectWindow.SceneParams();
        param.onPropertiesSelected = OnPropertiesSelected;
        param.onBackToSelectMode = OnBackToSelectMode;
        SceneRoot.sceneManager.AddScene<RoomPropertiesSelectWindow>(null, param);
    }

    #endregion public


    #region ボタンコールバック
    public void OnClickOk()
    {
        // The toggle values are read when the close completes, and this replaces any
        // onCloseComplete set earlier. onPropertiesSelected is called without a null check.
        this.sceneParams.onCloseComplete = () => this.sceneParams.onPropertiesSelected(lvlMaxToggle.value, kzn30Toggle.value);
        this.Close();
    }

    public void OnClickBackButton()
    {
        ActionExtensions.Call(this.sceneParams.onBackToSelectMode);
        this.Close();
    }
    #endregion
}
