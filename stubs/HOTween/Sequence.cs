// Stand-in for HOTween's Sequence: tweens, intervals and callbacks placed on one time line. It is created
// paused and runs when played; the tweens in it move with it and no longer on their own.
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float time;
			public ABSTweenComponent component;
			public TweenDelegate.TweenCallback callback;
			public TweenDelegate.TweenCallbackWParms callbackWParms;
			public object[] parms;
		}

		readonly List<Item> items = new List<Item>();
		float renderedTime = -1f;

		public Sequence() : this(null) { }

		public Sequence(SequenceParms parms)
		{
			TakeParms(parms);
			isPaused = true;
		}

		internal override bool HasTarget(object target) { return false; }

		internal override bool IsEmptyContent() { return items.Count == 0; }

		static float Length(ABSTweenComponent c) { return c.delay + (c.loops < 0 ? c.duration : c.fullDuration); }

		void Place(Item item, float end)
		{
			items.Add(item);
			if (end > duration) duration = end;
		}

		public float Append(IHOTweenComponent twMember) { return Insert(duration, twMember); }

		public float AppendInterval(float duration) { this.duration += duration; return this.duration; }

		public float AppendCallback(TweenDelegate.TweenCallback callback) { return InsertCallback(duration, callback); }

		public float AppendCallback(TweenDelegate.TweenCallbackWParms callback, params object[] callbackParms)
		{
			Place(new Item { time = duration, callbackWParms = callback, parms = callbackParms }, duration);
			return duration;
		}

		public float Insert(float time, IHOTweenComponent twMember)
		{
			var c = (ABSTweenComponent)twMember;
			TweenRunner.Remove(c);
			c.owner = this;
			c.isPaused = false;
			Place(new Item { time = time, component = c }, time + Length(c));
			return duration;
		}

		public float InsertCallback(float time, TweenDelegate.TweenCallback callback)
		{
			Place(new Item { time = time, callback = callback }, time);
			return duration;
		}

		public float Prepend(IHOTweenComponent twMember)
		{
			var c = (ABSTweenComponent)twMember;
			Shift(Length(c));
			return Insert(0f, twMember);
		}

		public float PrependInterval(float duration) { Shift(duration); return this.duration; }

		void Shift(float by)
		{
			foreach (var item in items) item.time += by;
			duration += by;
		}

		internal override void Startup() { }

		internal override void Render(float cycleTime, int incrementalLoop, bool backward)
		{
			var ordered = items.OrderBy(i => i.time).ToList();
			if (backward)
			{
				ordered.Reverse();
				foreach (var item in ordered)
					if (item.component != null) item.component.GoTo(cycleTime - item.time - item.component.delay);
				renderedTime = -1f;
				return;
			}
			if (cycleTime < renderedTime) renderedTime = -1f;
			foreach (var item in ordered)
			{
				if (destroyed) return;
				if (item.component != null) { item.component.GoTo(cycleTime - item.time - item.component.delay); continue; }
				if (item.time <= renderedTime || item.time > cycleTime) continue;
				if (item.callback != null) item.callback();
				if (item.callbackWParms != null) item.callbackWParms(new TweenEvent(this, item.parms));
			}
			renderedTime = cycleTime;
		}

		internal override void OnKilled()
		{
			foreach (var item in items) if (item.component != null) item.component.Kill();
		}
	}
}
