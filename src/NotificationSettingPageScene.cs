/*
 * Runs the notification settings page, which mirrors seven SettingsManager flags onto switches.
 * Values are loaded when the page initializes and written back only on leaving through
 * BackPageScene or the OK button, after which local push schedules are rebuilt. The push switch is
 * the one that takes effect at once, through PushNotification.notificationEnabled. TermAsync then
 * tells SettingsManager to announce the change.
 */
using System;
using UnityEngine;

public class NotificationSettingPageScene : PageSceneRoot
{
    private const string HELD = "が開催されています！";

    [SerializeField]
    private Switch notificationSwitch;

    [SerializeField]
    private Switch localNotificationSwitch;

    [SerializeField]
    private Switch raidSwitch;

    [SerializeField]
    private Switch onslaughtSwitch;

    [SerializeField]
    private Switch iwaoSwitch;

    [SerializeField]
    private Switch natigronSwitch;

    [SerializeField]
    private Switch colosseumSwitch;

    public static bool testFlag = false;

    // -----------------------------------------
    // implements PageSceneRoot
    // -----------------------------------------

    public override string pageCode
    {
        get
        {
            return "sti-b001";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(OtherMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "通知設定";
        }
    }

    // -----------------------------------------
    // SceneRoot overrides
    // -----------------------------------------

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
        LoadSetting();
        // The change handlers are attached only after LoadSetting has set each switch's starting
        // position.
        notificationSwitch.onValueChanged = OnChangeNotificationSwitch;
        localNotificationSwitch.onValueChanged = OnLocalNotificationSwitch;
        raidSwitch.onValueChanged = OnLocalNotificationRaidSwitch;
        onslaughtSwitch.onValueChanged = OnLocalNotificationOnslaughtSwitch;
        iwaoSwitch.onValueChanged = OnLocalNotificationIwaoHeldSwitch;
        natigronSwitch.onValueChanged = OnLocalNotificationNachiguronHeldSwitch;
    }

    public override void TermAsync(Action onComplete)
    {
        base.TermAsync(onComplete);
        // The settings-changed notice is fired after the base termination has started, following
        // any save already made on the way out.
        SettingsManager.instance.FireSettingChanged();
    }

    private void LoadSetting()
    {
        notificationSwitch.SetIsOn(SettingsManager.instance.notificationEnable);
        localNotificationSwitch.SetIsOn(SettingsManager.instance.localNotificationEnable);
        raidSwitch.SetIsOn(SettingsManager.instance.localNotificationRaidEnable);
        onslaughtSwitch.SetIsOn(SettingsManager.instance.localNotificationOnslaughtEnable);
        iwaoSwitch.SetIsOn(SettingsManager.instance.localNotificationIwaoEnable);
        natigronSwitch.SetIsOn(SettingsManager.instance.localNotificationNatigronEnable);
        colosseumSwitch.SetIsOn(SettingsManager.instance.localNotificationColisseumEnable);
    }

    /// <summary>
    /// All seven flags are written together, and local notifications are then reset so that
    /// schedules rebuild from the new values.
    /// </summary>
    private void SaveSetting()
    {
        SettingsManager.instance.notificationEnable = notificationSwitch.isOn;
        SettingsManager.instance.localNotificationEnable = localNotificationSwitch.isOn;
        SettingsManager.instance.localNotificationRaidEnable = raidSwitch.isOn;
        SettingsManager.instance.localNotificationOnslaughtEnable = onslaughtSwitch.isOn;
        SettingsManager.instance.localNotificationIwaoEnable = iwaoSwitch.isOn;
        SettingsManager.instance.localNotificationNatigronEnable = natigronSwitch.isOn;
        SettingsManager.instance.localNotificationColisseumEnable = colosseumSwitch.isOn;
        LocalNotificationHelper.ResetAllLocalPushNotification();
    }

    private void OnChangeNotificationSwitch(Switch sw)
    {
        // Switching on sets PushNotification.notificationEnabled to true.
        PushNotification.notificationEnabled = sw.isOn;
    }

    private void OnLocalNotificationSwitch(Switch sw)
    {
    }

    private void OnLocalNotificationRaidSwitch(Switch sw)
    {
    }

    private void OnLocalNotificationOnslaughtSwitch(Switch sw)
    {
    }

    private void OnLocalNotificationIwaoHeldSwitch(Switch sw)
    {
    }

    private void OnLocalNotificationNachiguronHeldSwitch(Switch sw)
    {
    }

    /// <summary>
    /// Leaving by the back path always saves first.
    /// </summary>
    public override void BackPageScene()
    {
        SaveSetting();
        base.BackPageScene();
    }

    /// <summary>
    /// Calls base.BackPageScene directly rather than this page's override, so the settings are
    /// saved once and not twice.
    /// </summary>
    public void OnClickOkButton()
    {
        SaveSetting();
        base.BackPageScene();
    }

    public void OnPushNotificationRegistered(string token)
    {
        DebugScreen.Log("#OnPushNotificationRegistered", false);
        DebugScreen.Log("#token=" + token, false);
        // The registered token is stored in BaseScene.pushToken for other code to read.
        BaseScene.pushToken = token;
    }

    public void OnPushMessageReceived(string message)
    {
        DebugScreen.Log("#OnPushMessageReceived", false);
        DebugScreen.Log("#message=" + message, false);
    }
}
