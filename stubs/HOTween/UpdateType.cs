// Stand-in for HOTween's UpdateType: in which of the engine's updates a tween advances.
namespace Holoville.HOTween
{
	public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
}
