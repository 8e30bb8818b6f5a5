/*
 * Sizes a widget to reserve room for the status bar on iOS 7 or later, and disables the widget on
 * everything else.
 */
using UnityEngine;

public class StatusBarDummy : Beltelio.Scene.BaseScript
{
    UIWidget widget;

    bool NeedsStatusBarOffset
    {
        get
        {
            return Config.isIOS && (IOSConfigHelper.GetIOSVersionInt()) >= 7;
        }
    }

    int GetStatusBarHeight
    {
        get
        {
            int height = 40;
            int width = Screen.width;
            int heigh = Screen.height;

            // The base height of 40 is halved to 20 for a 320 by 480 screen or for a device model
            // containing the checked name.
            if ((width == 320 && heigh == 480) ||
                SystemInfo.deviceModel.Contains("iPad")
                )
            {
                height = height / 2;
            }

            return height;
        }
    }

    public override void Awake()
    {
        base.Awake();
        widget = GetComponent<UIWidget>();
        if (NeedsStatusBarOffset)
        {
            widget.height = GetStatusBarHeight;
        }
        else
        {
            widget.enabled = false;
        }
    }
}
