// Stand-in for HOTween's TweenParms: what a tween changes (named properties or fields and their end values)
// and how (ease, delay, loops, update, callbacks), set by chained calls.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal EaseType easeType = HOTween.defEaseType;
		internal AnimationCurve easeCurve;

		public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }
		public TweenParms Prop(string propName, object endVal, bool isRelative) { props.Add((propName, endVal, isRelative)); return this; }
		public TweenParms NewProp(string propName, object endVal) { props.Clear(); return Prop(propName, endVal); }
		public TweenParms NewProp(string propName, object endVal, bool isRelative) { props.Clear(); return Prop(propName, endVal, isRelative); }

		public TweenParms Ease(EaseType easeType) { this.easeType = easeType; easeCurve = null; return this; }
		public TweenParms Ease(AnimationCurve animationCurve) { easeType = EaseType.AnimationCurve; easeCurve = animationCurve; return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms Loops(int loops) { this.loops = loops; return this; }
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public TweenParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
		public TweenParms TimeScale(float timeScale) { this.timeScale = timeScale; return this; }
		public TweenParms Id(string id) { this.id = id; return this; }
		public TweenParms IntId(int intId) { this.intId = intId; return this; }
		public TweenParms AutoKill(bool active) { autoKill = active; return this; }
		public TweenParms OnStart(TweenDelegate.TweenCallback function) { onStart = function; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return this; }
		public TweenParms OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] funcParms) { onCompleteWParms = function; onCompleteParms = funcParms; return this; }
	}
}
