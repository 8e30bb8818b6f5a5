/*
 * Shows a fading consent window whose three buttons each record a caller-supplied callback and
 * then close the window. Open packs the callbacks into SceneParams and asks the scene manager to
 * add the scene. InitWithParam receives those parameters and hides the panel, and StartScene then
 * fades it in over 0.2 seconds. Close raises the shield, fades out over 0.2 seconds and then calls
 * the base close. OnClose lowers the shield again.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class AgreementWindowScene : WindowSceneRoot
{
    [SerializeField]
    private UIPanel panel;

    #region プロパティ
    // 利用規約ウィンドウが表示中かどうか
    public static bool existsActive { get { return SceneRoot.sceneManager.IsActive<AgreementWindowScene>(); } }

    private SceneParams sceneParams { get { return (SceneParams)_sceneParamsBase; } set { _sceneParamsBase = value; } }
    #endregion

    #region 初期化
    /// <summary>
    /// The hardware back key counts as declining.
    /// </summary>
    protected override void BackKeyAction()
    {
        OnClickNo();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        // The panel starts invisible so that the tween in StartScene can fade it in from zero.
        panel.alpha = 0.0f;
    }

    public override void StartScene()
    {
        base.StartScene();
        HOTween.To(panel, 0.2f, new TweenParms().Prop("alpha", 1.0f));
    }
    #endregion

    #region 外部メソッド
    public static void Open(
        Action onClickShowAgreement = null,
        Action onClickYes = null,
        Action onClickNo = null,
        Action  onCloseComplete = null)
    {
        var sceneParams = new SceneParams();
        sceneParams.onClickShowAgreement = onClickShowAgreement;
        sceneParams.onClickYes = onClickYes;
        sceneParams.onClickNo = onClickNo;
        sceneParams.onCloseComplete = onCloseComplete;
        // onCloseComplete and isDelayButtonEvent are not declared in SceneParams below, so they
        // come from SceneParamsBase.
        sceneParams.isDelayButtonEvent = true;

        sceneManager.AddScene<AgreementWindowScene>(null, sceneParams);
    }

    /// <summary>
    /// CAUTION: 基本的にシーン遷移による終了はしないで下さい
    ///   ユーザ操作やプロダクトポリシーによって発行された「終了」トリガー以外ではこのメソッドを呼ばないで下さい
    /// </summary>
    public override void Close()
    {
        // The shield stays up for the whole fade-out and is hidden only in OnClose, after
        // base.Close has run.
        shieldManager.ShowClearSuperShield();
        StartCoroutine(CloseExecute());
    }

    private IEnumerator CloseExecute()
    {
        var tweenYield = HOTween.To(panel, 0.2f, new TweenParms().Prop("alpha", 0.0f));
        // base.Close is deferred until the alpha tween has reached zero.
        yield return StartCoroutine(tweenYield.WaitForCompletion());

        base.Close();
    }

    protected override void OnClose()
    {
        shieldManager.HideClearSuperShield();
        base.OnClose();
    }

    #endregion

    #region アクション

    /// <summary>
    /// 「利用規約」ボタンが押された際の処理。
    /// </summary>
    public void OnClickShowAgreement()
    {
        // The chosen callback is stored in onCloseAction instead of being called here, so it is
        // tied to the close rather than to the click.
        onCloseAction = sceneParams.onClickShowAgreement;
        Close();
    }

    /// <summary>
    /// YESボタンが押された際の処理。
    /// </summary>
    public void OnClickYes()
    {
        onCloseAction = sceneParams.onClickYes;
        Close();
    }

    /// <summary>
    /// NOボタンが押された際の処理。
    /// </summary>
    public void OnClickNo()
    {
        onCloseAction = sceneParams.onClickNo;
        Close();
    }
    #endregion
    #region シーンパラメータ
    public class SceneParams : SceneParamsBase
    {
        public Action onClickShowAgreement;
        public Action onClickYes;
        public Action onClickNo;
    }
    #endregion
}
