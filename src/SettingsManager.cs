/*
 * Keeps the player's local settings as boolean flags in PlayerPrefsX, one key per flag. Each
 * setter saves at once, and each getter supplies the value used when its key is unset. Push
 * notifications also depend on a build config switch, and GetLocalnotificationEnable maps a local
 * notification type to the flag that gates it. Setters raise no event; callers that change
 * settings call FireSettingChanged to notify onSettingChanged listeners.
 */
using System;

/// <summary>
/// 設定関係のデータ管理クラス（ローカル保存のパラメータ）
/// </summary>
public class SettingsManager
{
    #region インスタンス

    /// <summary>
    /// SettingsManagerのインスタンス.
    /// </summary>
    public static SettingsManager instance{ get { return SingletonContainer.GetInstance<SettingsManager>(); } }

    /// <summary>
    /// BGMのボリューム On/Off
    /// </summary>
    public bool bgmEnable{
        // Defaults to true, so sound is on for a fresh install until the player turns it off.
        get{ return PlayerPrefsX.GetBool("niku_bgm_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_bgm_enable", value); }
    }

    /// <summary>
    /// SEのボリューム On/Off
    /// </summary>
    public bool seEnable{
        get{ return PlayerPrefsX.GetBool("niku_se_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_se_enable", value); }
    }

    /// <summary>
    /// プッシュ通知 On/Off
    /// </summary>
    public bool notificationEnable{
        // Config.disablePush overrides the stored choice: when it is set, this reads false
        // whatever the player saved, while the setter still stores the choice.
        get{ return PlayerPrefsX.GetBool("niku_notification_enable", true) && !Config.disablePush; }
        set{ PlayerPrefsX.SetBoolAndSave("niku_notification_enable", value); }
    }

    /// <summary>
    /// 共闘申請 警告描画 On/Off
    /// </summary>
    public bool coopWarningEnable
    {
        // The coop warning and both coop vibration flags default to on, so each must be turned off
        // explicitly.
        get{ return PlayerPrefsX.GetBool("niku_coop_warning_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_coop_warning_enable", value); }
    }

    /// <summary>
    /// 共闘申請 警告バイブ On/Off
    /// </summary>
    public bool coopVibrationEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_coop_vibration_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_coop_vibration_enable", value); }
    }

    /// <summary>
    /// 共闘メンバ募集バイブ On/Off
    /// </summary>
    public bool coopRoomVibrationEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_coop_room_vibration_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_coop_room_vibration_enable", value); }
    }

    /// <summary>
    /// 5SRのガチャのボイス On/Off
    /// </summary>
    public bool fiveStarEnable
    {
        // On by default, while the four-star counterpart below defaults to off.
        get{ return PlayerPrefsX.GetBool("five_star_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("five_star_enable", value); }
    }

    /// <summary>
    /// 4SRのガチャのボイス On/Off
    /// </summary>
    public bool fourStarEnable
    {
        // Off by default, so this voice plays only after the player enables it.
        get{ return PlayerPrefsX.GetBool("four_star_enable", false); }
        set{ PlayerPrefsX.SetBoolAndSave("four_star_enable", value); }
    }

    /// <summary>
    /// ローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationEnable
    {
        // Unlike the flags above, the local notification getters pass no default, so an unset key
        // reads as PlayerPrefsX.GetBool's own default.
        get{ return PlayerPrefsX.GetBool("niku_local_notification_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_enable", value); }
    }

    /// <summary>
    /// 猛襲ローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationOnslaughtEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_local_notification_onslaught_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_onslaught_enable", value); }
    }

    /// <summary>
    /// 急襲ローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationRaidEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_local_notification_raid_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_raid_enable", value); }
    }

    /// <summary>
    /// イワオローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationIwaoEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_local_notification_iwao_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_iwao_enable", value); }
    }

    /// <summary>
    /// 秘伝のたれローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationNatigronEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_local_notification_natigron_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_natigron_enable", value); }
    }

    /// <summary>
    /// 闘技場ローカル通知（通知センター）On/Off
    /// </summary>
    public bool localNotificationColisseumEnable
    {
        get{ return PlayerPrefsX.GetBool("niku_local_notification_colisseum_enable"); }
        set{ PlayerPrefsX.SetBoolAndSave("niku_local_notification_colisseum_enable", value); }
    }

    /// <summary>
    /// 外部ブラウザで通常ウィキを開く On/Off
    /// </summary>
    public bool wikiBrowserEnable{
        get{ return PlayerPrefsX.GetBool("wiki_browser_enable", true); }
        set{ PlayerPrefsX.SetBoolAndSave("wiki_browser_enable", value); }
    }

    /// <summary>
    /// 死闘迷宮挑戦中の通知 On/Off
    /// </summary>
    public bool difficultBattleNotification{
        get{ return PlayerPrefsX.GetBool("difficult_battle_notification", true); }
        set{ PlayerPrefsX.SetBoolAndSave("difficult_battle_notification", value); }
    }

    #endregion

    #region パブリックメソッド

    /// <summary>
    /// 各種設定の変更を通知する
    /// </summary>
    public void FireSettingChanged(){
        // The setters never call this, so listeners learn of a change only when a caller invokes
        // it.
        onSettingChanged.Call();
    }

    /// <summary>
    /// プレイヤーの設定に基づいたローカル通知の on/off を返す
    /// </summary>
    public bool GetLocalnotificationEnable(LocalNotificationType type)
    {
        // Stays false for any type not listed in the switch.
        var ret = false;
        // Each case reads its property at call time, so the answer reflects the latest saved
        // value.
        switch (type)
        {
        // Both of these types read the onslaught flag, so one setting controls both.
        case LocalNotificationType.Moushu:
        case LocalNotificationType.Gekishu:
            ret = localNotificationOnslaughtEnable;
            break;
        case LocalNotificationType.Kyushu:
            ret = localNotificationRaidEnable;
            break;
        case LocalNotificationType.Iwao:
            ret = localNotificationIwaoEnable;
            break;
        case LocalNotificationType.Natigron:
            ret = localNotificationNatigronEnable;
            break;
        case LocalNotificationType.Colosseum:
            ret = localNotificationColisseumEnable;
            break;
        // Stamina-full notices use the general local notification flag rather than a dedicated
        // one.
        case LocalNotificationType.StaminaFull:
            ret = localNotificationEnable;
            break;
        }
        return ret;
    }

    #endregion

    #region コールバック/デリゲート/イベント

    /// <summary>
    /// Raised only through FireSettingChanged.
    /// </summary>
    public event Action onSettingChanged;

    #endregion
}
