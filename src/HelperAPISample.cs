/*
 * Test screen for ad event reporting, where every action only shows a message and sends through a
 * new helper. Awake builds a payload with player_grade 1 and player_level 10 and sends a launch
 * event straight away. It then registers three buttons, for a custom event, an analytics event and
 * resending queued events. Each action creates its own helper for the same fixed user id. Most
 * actions attach the shared payload; the custom event and the resend action do not. When the app
 * resumes, it sends a resume event and then retries queued events.
 */
using System.Collections.Generic;

using UnityEngine;
using Mobage;
using Mobage.Core.Base.Ui;
using Mobage.Ad;

public class HelperAPISample : TestUi
{
	Dictionary<string,string> payload;
	/// <summary>
	/// Fixed sample id passed to every helper instance.
	/// </summary>
	private string appSpecificUserId = "u1234567";
	public  HelperAPISample ()
	{
	}

	void Awake () {
		showMessage("SendLaunchEvent on Awake. Please Check Log");
		// 設定するパラメータを作成する
		payload = new Dictionary<string, string>();
		payload.Add ("player_grade", "1");
		payload.Add ("player_level", "10");
		
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendLaunchEvent ();

		AddAction ("CustomEvent", SendCustomEvent);
		AddAction ("AnalyticsEvent", SendAnalyticsEvent);
		AddAction ("ResendEvent", TryToResendQueuedEvents);
	}

	void SendLaunchEvent () {
		showMessage("SendLaunchEvent Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendLaunchEvent ();
	}

	void SendLaunchEventWithoutBrowserTracking () {
		showMessage("SendLaunchEventWithoutBrowserTracking Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendLaunchEventWithoutBrowserTracking ();
	}

	void SendLaunchEventWithFOX () {
		showMessage("SendLaunchEventWithFOX Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendLaunchEventWithFOX ();
	}

	void SendResumeEvent () {
		showMessage("SendResumeEvent Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendResumeEvent ();
	}

	void SendCustomEvent () {
		showMessage("SendCustomEvent Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		// No payload is set here, so the custom event goes out without grade or level.
		helper.SendCustomEvent ("TUTORIAL_COMPLETE");
	}
	
	void SendAnalyticsEvent () {
		showMessage("SendAnalyticsEvent Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.SetPayload (payload);
		helper.SendAnalyticsEvent ("ANALYTICS_SAMPLE");
	}

	void TryToResendQueuedEvents () {
		showMessage("TryToResendQueuedEvents Run. Please Check Log");
		AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
		helper.TryToResendQueuedEvents ();
	}


	void OnApplicationPause (bool pauseStatus) {
		// アプリからフォアグラウンドに戻ってきた時の挙動をサンプルとして記載しています
		if(!pauseStatus){
			showMessage("SendResumeEvent OnApplicationPause. Please Check Log");
			AdEventReporterHelper helper = new AdEventReporterHelper(appSpecificUserId);
			helper.SetPayload (payload);
			helper.SendResumeEvent ();
			// Retries after the resume event is queued, so events that failed earlier are sent
			// again on each resume.
			helper.TryToResendQueuedEvents ();
		}
	}
}
