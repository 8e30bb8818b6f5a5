// Stand-in for HOTween's Tweener: moves named properties or fields of one target from their present values
// to the given ones (or back from them, for From) with the named ease. A destroyed engine object ends it.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		readonly List<PropertyTween> props = new List<PropertyTween>();
		internal float shakePeriod;

		public object target { get; private set; }
		public EaseType easeType { get; set; }
		public AnimationCurve easeCurve { get; set; }
		public bool isFrom { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.isFrom = isFrom;
			this.duration = duration;
			TakeParms(parms);
			easeType = parms.easeType;
			easeCurve = parms.easeCurve;
			foreach (var p in parms.props)
			{
				var prop = PropertyTween.Find(target, p.name, p.value, p.relative);
				if (prop == null) continue;
				props.Add(prop);
				if (isFrom) prop.SetFrom();
			}
		}

		internal override bool HasTarget(object target) { return ReferenceEquals(this.target, target); }

		internal override bool IsEmptyContent() { return props.Count == 0; }

		internal override void Startup() { foreach (var p in props) p.Startup(); }

		internal override void Render(float cycleTime, int incrementalLoop, bool backward)
		{
			if (target is Object unityObject && unityObject == null) { Kill(); return; }
			float t = duration > 0f ? Mathf.Clamp01(cycleTime / duration) : 1f;
			float factor = shakePeriod > 0f
				? (1f - t) * Mathf.Sin(2f * Mathf.PI * t * duration / shakePeriod)
				: Easing.Apply(easeType, easeType == EaseType.AnimationCurve || easeCurve != null ? easeCurve : null, t);
			foreach (var p in props) p.Render(incrementalLoop + factor);
		}
	}
}
