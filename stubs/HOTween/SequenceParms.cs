// Stand-in for HOTween's SequenceParms: how a sequence runs (loops, update, time scale, callbacks).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int loops) { this.loops = loops; return this; }
		public SequenceParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public SequenceParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
		public SequenceParms TimeScale(float timeScale) { this.timeScale = timeScale; return this; }
		public SequenceParms Id(string id) { this.id = id; return this; }
		public SequenceParms IntId(int intId) { this.intId = intId; return this; }
		public SequenceParms AutoKill(bool active) { autoKill = active; return this; }
		public SequenceParms OnStart(TweenDelegate.TweenCallback function) { onStart = function; return this; }
		public SequenceParms OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return this; }
		public SequenceParms OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return this; }
		public SequenceParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}
}
