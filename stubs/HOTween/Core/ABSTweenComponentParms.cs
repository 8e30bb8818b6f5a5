// Stand-in for HOTween's ABSTweenComponentParms: the settings that TweenParms and SequenceParms share.
namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponentParms
	{
		internal UpdateType updateType = HOTween.defUpdateType;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal float delay;
		internal float timeScale = 1f;
		internal string id = "";
		internal int intId = -1;
		internal bool autoKill = true;
		internal bool paused;
		internal TweenDelegate.TweenCallback onStart, onUpdate, onStepComplete, onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
	}
}
