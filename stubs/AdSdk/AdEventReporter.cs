// Stand-in for the ad SDK's event reporter (namespace Mobage.Ad): it takes the launch, resume, analytics and
// custom events and keeps them, and sends nothing. A taken custom event counts as sent; no browser ad tracking
// is asked for.
using System;
using System.Collections.Generic;

namespace Mobage.Ad
{
	public class AdEventReporter
	{
		/// <summary>Every event taken, in order.</summary>
		public static readonly List<AdEvent> TakenEvents = new List<AdEvent>();
		/// <summary>Custom events queued to be sent later.</summary>
		public static readonly List<CustomEvent> UnsentEvents = new List<CustomEvent>();

		public void SendLaunchEvent(LaunchEvent launchEvent, Action<bool, string> onSuccess, Action<AdError> onError)
		{
			TakenEvents.Add(launchEvent);
			onSuccess(false, string.Empty);
		}

		public void SendAnalyticsEvent(AdEvent analyticsEvent, Action onSuccess, Action<AdError> onError)
		{
			TakenEvents.Add(analyticsEvent);
			onSuccess();
		}

		public bool IsCustomEventSent(CustomEvent customEvent)
		{
			return TakenEvents.Exists(e => e is CustomEvent c && c.EventId == customEvent.EventId && c.UserId == customEvent.UserId);
		}

		public void SendCustomEvent(CustomEvent customEvent, Action onSuccess, Action<AdError> onError)
		{
			TakenEvents.Add(customEvent);
			onSuccess();
		}

		public static void EnqueueUnsentEvent(CustomEvent customEvent) { UnsentEvents.Add(customEvent); }
	}

	public class AdEvent
	{
		public string UserId { get; set; }
		public Dictionary<string, string> Payload { get; set; }
	}

	public class LaunchEvent : AdEvent { }
	public class ResumeEvent : AdEvent { }

	public class AnalyticsEvent : AdEvent
	{
		public AnalyticsEvent(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class CustomEvent : AdEvent
	{
		public CustomEvent(string eventId) { EventId = eventId; }
		public string EventId { get; private set; }
	}

	public class AdError
	{
		public int Code { get; set; }
	}
}
