// Stand-in for the ad SDK's helper (namespace Mobage.Ad): builds the events for one app user, with the payload
// it is given, and hands them to AdEventReporter, which keeps them and sends nothing.
using System.Collections.Generic;

namespace Mobage.Ad
{
	public class AdEventReporterHelper
	{
		readonly string userId;
		Dictionary<string, string> payload;
		readonly AdEventReporter reporter = new AdEventReporter();

		public AdEventReporterHelper(string appSpecificUserId) { userId = appSpecificUserId; }

		public void SetPayload(Dictionary<string, string> payload) { this.payload = payload; }

		T Event<T>(T e) where T : AdEvent { e.UserId = userId; e.Payload = payload; return e; }

		public void SendLaunchEvent() { reporter.SendLaunchEvent(Event(new LaunchEvent()), (needed, url) => { }, error => { }); }
		public void SendLaunchEventWithoutBrowserTracking() { SendLaunchEvent(); }
		public void SendLaunchEventWithFOX() { SendLaunchEvent(); }
		public void SendResumeEvent() { reporter.SendAnalyticsEvent(Event(new ResumeEvent()), () => { }, error => { }); }
		public void SendAnalyticsEvent(string name) { reporter.SendAnalyticsEvent(Event(new AnalyticsEvent(name)), () => { }, error => { }); }

		public void SendCustomEvent(string eventId)
		{
			var customEvent = Event(new CustomEvent(eventId));
			if (!reporter.IsCustomEventSent(customEvent)) reporter.SendCustomEvent(customEvent, () => { }, error => AdEventReporter.EnqueueUnsentEvent(customEvent));
		}

		public void TryToResendQueuedEvents()
		{
			var queued = new List<CustomEvent>(AdEventReporter.UnsentEvents);
			AdEventReporter.UnsentEvents.Clear();
			foreach (var e in queued) reporter.SendCustomEvent(e, () => { }, error => AdEventReporter.EnqueueUnsentEvent(e));
		}
	}
}
