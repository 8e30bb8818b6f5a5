/*
 * An age-selection window. Open packs the click and close callbacks into SceneParams and adds the
 * scene, and InitWithParam stores them. Each of the three age buttons, and the back button,
 * records an identifying string and then closes. Close registers OnClickAction as the close
 * action, so the recorded string reaches onClickButton through the base close path rather than at
 * click time. The back key takes the same path as the back button and yields the back string.
 */
using System;
using UnityEngine;

/// <summary>
/// Windowシーン 年齢セレクトシーン
/// </summary>
public class AgeVerificationWindowScene : WindowSceneRoot
{
	/// <summary>
	/// 15以下であることを識別するための文字列
	/// </summary>
	public const string AgeRangeTextUnder15  = "under15";
	/// <summary>
	/// 16〜19であることを識別するための文字列
	/// </summary>
	public const string AgeRangeText16until19 = "16-19";
	/// <summary>
	/// 20以上であることを識別するための文字列
	/// </summary>
	public const string AgeRangeTextOver20  = "over20";
	/// <summary>
	/// 戻るが押されたことを示す文字列
	/// </summary>
	public const string TextBack = "back";
	
	public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
		/// <summary>
		/// ボタンが押されたときのアクション
		/// </summary>
        public System.Action<string> onClickButton = null;
    }
    /// <summary>
    /// Typed view over the base _sceneParamsBase field. The getter casts, so it only works after
    /// InitWithParam has stored a SceneParams.
    /// </summary>
    private SceneParams sceneParams {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

	/// <summary>
	/// 年齢セレクトシーンがアクティブかどうかを取得します
	/// </summary>
    public static bool existsActive {
        get {
            return SceneRoot.sceneManager.IsActive<AgeVerificationWindowScene>();
        }
    }	
	
	/// <summary>
	/// 年齢セレクトシーンを開く処理
	/// </summary>
	/// <param name="onClickButton">ボタンが押されたときのアクション</param>
	/// <param name="onCloseComplete">シーンが閉じられたときのアクション</param>
    public static void Open(System.Action<string> onClickButton = null, Action onCloseComplete = null)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.onClickButton = onClickButton;
        sceneParams.onCloseComplete = onCloseComplete;
        SceneRoot.sceneManager.AddScene<AgeVerificationWindowScene>(null, sceneParams);
    }	
	
	#region SceneRootAction
    protected override void BackKeyAction()
    {
        OnClickBackButton();
    }	
	#endregion

	#region WindowSceneAction
    /// <summary>
    /// 開くときの処理
    /// </summary>
    /// <param name="sceneParams">開くときのパラメータ</param>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
    }
	
    /// <summary>
    /// 閉じるときの処理
    /// </summary>
    public override void Close()
    {
		// This is set on every close, so the string recorded by whichever button closed the window
		// is the one delivered. _selectedAgeText must therefore be assigned before Close is
		// called.
		onCloseAction = OnClickAction;
		base.Close();
    }
	
	private void OnClickAction()
	{
		this.sceneParams.onClickButton.Call(_selectedAgeText);
	}
	#endregion
	
	#region UI
	/// <summary>
	/// Holds the choice between the button press and the close callback. It stays null if Close is
	/// reached without one of the four button handlers running first.
	/// </summary>
	private string _selectedAgeText;
	
	/// <summary>
	/// 15以下の選択ボタンが押されたときの処理
	/// </summary>
	public void OnClickU15Button()
	{
		_selectedAgeText = AgeRangeTextUnder15;
        Close();
	}
	
	/// <summary>
	/// 16〜19の選択ボタンが押されたときの処理
	/// </summary>	
	public void OnClick16until19Button()
	{
		_selectedAgeText = AgeRangeText16until19;
        Close();
	}
	
	/// <summary>
	/// 20以上の選択ボタンが押されたときの処理
	/// </summary>	
	public void OnClickO20Button()
	{
		_selectedAgeText = AgeRangeTextOver20;
        Close();
	}
	
	/// <summary>
	/// 戻るボタンが押されたときの処理
	/// </summary>	
    public void OnClickBackButton()
    {
        _selectedAgeText = TextBack;
        Close();
    }
	#endregion
}
