/*
 * Requests a new transfer code from the server and, on the response, hands it to the result page
 * through that page's static field before sliding to it; the back button shows only outside the
 * common scene.
 */
using UnityEngine;

public class MakeTransferCodePageScene : PageSceneRoot
{
    [SerializeField]
    private GameObject backButtonObj;

    public override string pageCode { get { return "dhg-c001"; } }
    public override bool isShowCommonScene { get { return !SceneRoot.sceneManager.currentGroupScene.GetType().Equals(typeof(LaunchGroupScene)); } }
    public override string pageTitle { get { return "パスワード発行"; } }

    #region Public Methods

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);

        backButtonObj.SetActive(!isShowCommonScene);
    }

    public void OnClickMakeTransferCodeButton()
    {
        Niku.Service.SystemServiceGenerated.New().RequestTransfer(response =>
        {
            // Assigned before the page change, so the result page has this response when it
            // initializes.
            MakeTransferCodeResultPageScene.response = response;

            ChangePageSceneWithSlideFade<MakeTransferCodeResultPageScene>();
        });
    }

    #endregion
}
