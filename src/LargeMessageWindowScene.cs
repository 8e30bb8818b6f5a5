/*
 * Shows a message window with an optional title, optional icon, a body, a note and one or two
 * buttons. Open stores the arguments, replaces a missing icon name with the "clear" marker and
 * adds the scene. InitWithParam wraps the buttons, lays out the icon and body according to which
 * of title and icon exist, and sets up the dialog. A click stores the caller's action as
 * onCloseAction and closes the window, and PostClose drops the stored actions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class LargeMessageWindowScene : WindowSceneRoot
{
    [SerializeField]
    private Dialog dialog;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite iconSprite;

    [SerializeField]
    private UILabel bodyLabel;

    /// <summary>
    /// This is the caller's original click action for button 1, saved by InitWithParam before its
    /// onClicked is replaced.
    /// </summary>
    protected Action _onButton1Clicked;

    protected Action _onButton2Clicked;

    public static bool existsActive
    {
        get
        {
            return sceneManager.IsActive<LargeMessageWindowScene>();
        }
    }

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

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)(sceneParams);

        List<Button.Params> buttonParamsList = new List<Button.Params>();
        // The caller's Params object is changed in place, so its onClicked now points at this
        // window's handler and the original action survives only in _onButton1Clicked.
        if (this.sceneParams.buttonParams1 != null)
        {
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParamsList.Add(this.sceneParams.buttonParams1);
        }
        else
        {
            buttonParamsList.Add(new Button.Params(null, OnButton1Click));
        }

        if (this.sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;
            buttonParamsList.Add(this.sceneParams.buttonParams2);
        }

        bool isExistTitle = !string.IsNullOrEmpty(this.sceneParams.title);
        // "clear" is the marker Open puts in place of a null or empty icon name, so this is false
        // exactly when Open was given no icon.
        bool isExistIcon = (this.sceneParams.iconSpriteName != "clear");

        // Layout only runs when both labels are assigned; otherwise the icon and body keep their
        // current positions.
        if (bodyLabel != null && titleLabel != null)
        {
            // Without a title the icon anchor is off and the icon takes the title's place at the
            // top.
            iconSprite.GetComponent<UIAnchor>().enabled = isExistTitle;

            if (!isExistTitle)
            {
                iconSprite.cachedTransform.localPosition = titleLabel.cachedTransform.localPosition;
            }

            UIAnchor anchor = bodyLabel.GetComponent<UIAnchor>();
            // The body anchors under the icon if there is one, with a 15 px gap, or else under the
            // title with a 30 px gap. With neither, it is unanchored and moved to the title's
            // position.
            anchor.enabled = isExistTitle || isExistIcon;
            anchor.container = isExistIcon ? iconSprite.cachedGameObject : titleLabel.cachedGameObject;

            anchor.pixelOffset = isExistIcon ? new UnityEngine.Vector2(0, -15.0f) : new UnityEngine.Vector2(0, -30.0f);

            if (!anchor.enabled)
            {
                bodyLabel.cachedTransform.localPosition = titleLabel.cachedTransform.localPosition;
            }
        }

        iconSprite.cachedGameObject.SetActive(isExistIcon);
        iconSprite.spriteName = this.sceneParams.iconSpriteName;
        iconSprite.MakePixelPerfect();

        dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList, this.sceneParams.note);
    }

    protected override void PostClose()
    {
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        base.PostClose();
    }

    public static void Open(string title, string iconSpriteName, string body, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false, string note = null)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.title = title;
        if (iconSpriteName == null || iconSpriteName == string.Empty)
        {
            iconSpriteName = "clear";
        }
        sceneParams.iconSpriteName = iconSpriteName;
        sceneParams.body = body;
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.buttonParams2 = buttonParams2;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        sceneParams.note = note;

		// isActivating is true from here until AddScene's completion callback runs.
		isActivating = true;
		sceneManager.AddScene<LargeMessageWindowScene>(delegate()
		{
			isActivating = false;
		}, 
		sceneParams);
    }

	public static bool isActivating{
		get;private set;
	}

    protected virtual void OnButton1Click()
    {
        onCloseAction = _onButton1Clicked;
        Close();
    }

    protected virtual void OnButton2Click()
    {
        onCloseAction = _onButton2Clicked;
        Close();
    }

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public string title = string.Empty;
        public string iconSpriteName = string.Empty;
        public string body = string.Empty;
        public string note = string.Empty;
        public Button.Params buttonParams1;
        public Button.Params buttonParams2;
    }

}
