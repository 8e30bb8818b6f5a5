/*
 * Reports launch, resume, analytics and custom milestone events to an ad tracking SDK, tagging
 * each event with the player code from ApplicationLogic. Each method creates a new reporter per
 * call, and failures are only logged, so the game carries on. The one-time analytics send is
 * guarded by a persisted flag. Custom events are first checked with IsCustomEventSent and are
 * queued again if sending fails.
 */
using UnityEngine;
using Mobage.Ad;
using Beltelio.Util;


public class MobageAdEventSender
{
    /// <summary>
    /// The setter stores the given value. The assignment in SendAnalytics therefore
    /// sets the flag to true, and the send happens only once.
    /// </summary>
    public static bool isMobageSendAnalytics {
        get { return PlayerPrefsX.GetBool("mobage_send_analytics"); }
        set { PlayerPrefsX.SetBool("mobage_send_analytics", value); }
    }

    /// <summary>
    /// FoxブラウザからMobageのランチイベントを送信を送信する。
    /// </summary>
    public static void SendLaunchEventWithFox()
    {
        var launchEvent = new LaunchEvent(); 
        launchEvent.UserId = ApplicationLogic.instance.playerCode;
        DebugScreen.Log("MobageAdEventSender#SendLaunchEventWithFox UserId=" + launchEvent.UserId);

        AdEventReporter adEventReporter = new AdEventReporter();
        // On success, the response supplies a tracking URL that is passed to FoxPlugin together
        // with the platform's advertising identifier.
        adEventReporter.SendLaunchEvent(launchEvent, (bool isBrowserAdTrackingNeeded, string browserAdTrackingURL) =>
        {
            DebugScreen.Log("sendLaunchEvent Success isBrowserAdTrackingNeeded=" + isBrowserAdTrackingNeeded);
            DebugScreen.Log("sendLaunchEvent isBrowserAdTrackingNeeded=" + isBrowserAdTrackingNeeded);
            DebugScreen.Log("sendLaunchEvent browserAdTrackingURL=" + browserAdTrackingURL);
			
            // On platforms that are neither iOS nor Android, the id stays empty and the conversion
            // is still sent.
            string id = string.Empty;
            if(Config.isIOS)
            {
                id = GetIdfaPlugin.GetIdfa();
                DebugScreen.Log("IDFA = " + id);
            }
            else if(Config.isAndroid)
            {
                id = GetAdvertisingID.GetAdId();
                DebugScreen.Log("AdvertisingID = " + id);
            }
            FoxPlugin.sendConversion(browserAdTrackingURL, id);
		
        }, (AdError error) =>
        {
            //プレインストールしたケースなので、トラッキングセット失敗しても処理は止めない。
            DebugScreen.Log("sendLaunchEvent Error:" + error.Code);
        });

    }


    /// <summary>
    /// MobageのResumeEventを送信する
    /// </summary>
    public static void SendResumeEvent()
    {
        ResumeEvent resumeEvent = new ResumeEvent();
        resumeEvent.UserId = ApplicationLogic.instance.playerCode;
        DebugScreen.Log("MobageAdEventSender#SendResumeEvent UserId=" + resumeEvent.UserId);
        AdEventReporter adEventReporter = new AdEventReporter();
        adEventReporter.SendAnalyticsEvent(resumeEvent, () =>
        {
            DebugScreen.Log("sendResumeEvent Success");
        }, (AdError error) =>
        {
            //プレインストールしたケースなので、トラッキングセット失敗しても処理は止めない。
            DebugScreen.Log("sendResumeEvent Error:" + error.Code);
        });
    }

    /// <summary>
    /// 起動時に 1回だけ IDFAを取得してMobageサーバーにPOSTする。
    /// </summary>
    public static void SendAnalytics()
    {
        // The flag is set before the send, so a send that fails is not retried on later launches.
        if (isMobageSendAnalytics == false)
        {
            isMobageSendAnalytics = true;//起動時に 1回だけ送信する
            var reporter = new AdEventReporterHelper(ApplicationLogic.instance.playerCode);
            reporter.SendAnalyticsEvent("game_YOUR_GAME_ID_idfa_log");
        }
    }

    /// <summary>
    /// SignupCompleteEventを送信する
    /// </summary>
    public static void SendSignupCompleteEvent()
    {
        // Goes through SendCustomEvent, so a repeat call for an event already marked as sent only
        // logs.
        SendCustomEvent("SIGNUP_COMPLETE");
    }

    /// <summary>
    /// TutorialCompleteEventを送信する
    /// </summary>
    public static void SendTutorialCompleteEvent()
    {
        SendCustomEvent("TUTORIAL_COMPLETE");
    }

    /// <summary>
    /// CustomEventを送信する
    /// </summary>
    private static void SendCustomEvent(string eventId)
    {
        CustomEvent customEvent = new CustomEvent(eventId);
        customEvent.UserId = ApplicationLogic.instance.playerCode;
        DebugScreen.Log("MobageAdEventSender#SendCustomEvent eventId=" + eventId + " UserId=" + customEvent.UserId);
        AdEventReporter adEventReporter = new AdEventReporter();
        // Events that IsCustomEventSent reports as already sent are logged and not sent again.
        if (!adEventReporter.IsCustomEventSent(customEvent))
        {
            adEventReporter.SendCustomEvent(customEvent, () =>
                {
                    DebugScreen.Log("SendCustomEvent " +  eventId + " Success");
                }, (AdError error) =>
                {
                    DebugScreen.Log("SendCustomEvent " +  eventId + " Error:" + error);
                    //失敗時は未送信のイベントをキューイングして後で送信するようにしとく
                    AdEventReporter.EnqueueUnsentEvent(customEvent);
                });
        }
        else
        {
            DebugScreen.Log("SendCustomEvent Failed eventId=" + eventId + " UserId=" + customEvent.UserId);
        }
    }
}
