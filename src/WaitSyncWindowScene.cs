/*
 * Modal window that shows a title and body while the game waits for something to finish. Open
 * fills SceneParams, raises the static isActivating flag and asks the scene manager to add the
 * window. InitWithParam lowers the flag and copies the text into the labels. Together these let
 * callers tell apart a window that has been requested but not yet initialised from one that is
 * already active.
 */
using UnityEngine;

public class WaitSyncWindowScene : WindowSceneRoot {
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel bodyLabel;

    #region SceneParams
    public class SceneParams : SceneParamsBase
    {
		public Button.Params buttonParams1;
		public Button.Params buttonParams2;
		public Button.Params buttonParams3;
		
        public string title = string.Empty;
        public string body = string.Empty;
    }
    #endregion

    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    public static bool existsActive
    {
        get{ return sceneManager.IsActive<WaitSyncWindowScene>();}
    }

    /// <summary>
    /// True from the moment Open requests the scene until InitWithParam runs for it. Callers can
    /// check this to avoid opening a second window during that gap.
    /// </summary>
    public static bool isActivating
    {
        get;
        private set;
    }

    public override void InitWithParam (object sceneParams)
    {
        isActivating = false;
        this.sceneParams = (SceneParams)sceneParams;

        this.titleLabel.text = this.sceneParams.title;
        this.bodyLabel.text = this.sceneParams.body;
    }

	public static void Open(string title, string body,
		System.Action onCloseComplete = null)
	{
		var sceneParams = new SceneParams ();
		sceneParams.title = title;
		sceneParams.body = body;
		sceneParams.onCloseComplete = onCloseComplete;
		// The flag is raised before AddScene, so it is already true if initialisation happens
		// during that call.
		isActivating = true;
		sceneManager.AddScene<WaitSyncWindowScene>(null, sceneParams);
	}
}
