/*
 * Shows a maintenance notice with a title, a body and one button, next to a small character sprite
 * that alternates between a bow pose and a stay pose. Open packs the arguments and adds the scene.
 * InitWithParam wraps the button so that a click sets the caller's action as onCloseAction and
 * closes the window, then starts the animation coroutine. PostClose drops the stored action, and
 * instance is fetched from SingletonContainer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MaintenanceWindowScene : WindowSceneRoot
{
    [SerializeField]
    protected Dialog dialog;

    [SerializeField]
    protected UISprite miniCharacterSprite;

    [SerializeField]
    private UIWidget backgroundWidget;

    protected Action _onButton1Clicked;

    public static MaintenanceWindowScene instance
    {
        get
        {
            return SingletonContainer.GetInstance<MaintenanceWindowScene>();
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

    public static bool existsActive
    {
        get
        {
            return sceneManager.IsActive<MaintenanceWindowScene>();
        }
    }

    /// <summary>
    /// These are the sprite names the animation swaps between on miniCharacterSprite.
    /// </summary>
    private static string bowCharacterSpriteName = @"mini_bow";
    private static string stayCharacterSpriteName = @"mini_stay";

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)(sceneParams);

        List<Button.Params> buttonParamsList = new List<Button.Params>();
        if (this.sceneParams.buttonParams1 != null)
        {
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParamsList.Add(this.sceneParams.buttonParams1);
        }
        else
        {
            // Without params the button is labelled "OK" and only closes the window.
            buttonParamsList.Add(new Button.Params("OK", OnButton1Click));
        }

        dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList);
        // The coroutine runs on this MonoBehaviour, so it stops when its GameObject is deactivated
        // or destroyed.
        StartCoroutine(miniCharacterAnimation());
    }

    protected override void PostClose()
    {
        _onButton1Clicked = null;
        base.PostClose();
    }

    public static void Open(string title, string body, Button.Params buttonParams1 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.title = title;
        sceneParams.body = body;
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;

        sceneManager.AddScene<MaintenanceWindowScene>(null, sceneParams);
    }

    /// <summary>
    /// One cycle sets the bow sprite, waits one frame and then 0.5 s, sets the stay sprite, waits
    /// one frame and then 0.5 s. Each pose therefore lasts about half a second, and the coroutine
    /// then starts a new copy of itself to loop.
    /// </summary>
    IEnumerator miniCharacterAnimation()
    {
        string animationName = bowCharacterSpriteName;
        miniCharacterSprite.spriteName = animationName;
        // Yielding a string makes Unity wait one frame; the yielded value itself is not used.
        yield return animationName;

        yield return new WaitForSeconds(0.5f);

        animationName = stayCharacterSpriteName;
        miniCharacterSprite.spriteName = animationName;
        yield return animationName;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(miniCharacterAnimation());
    }

    private void OnButton1Click()
    {
        onCloseAction = _onButton1Clicked;
        Close();
    }

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public string title = string.Empty;
        public string body = string.Empty;
        public Button.Params buttonParams1;
    }
}
