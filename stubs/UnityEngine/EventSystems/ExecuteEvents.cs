// Stand-in for UnityEngine.EventSystems: sends an event to the handlers of a GameObject.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; set; }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>Calls the function on each component of the target that implements T; true when one did.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			bool any = false;
			foreach (var c in target.GetComponents<T>())
			{
				if (c is Behaviour b && !b.isActiveAndEnabled) continue;
				functor(c, eventData);
				any = true;
			}
			return any;
		}
	}
}
