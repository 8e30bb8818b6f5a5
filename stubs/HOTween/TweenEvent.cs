// Stand-in for HOTween's TweenEvent: what a callback with parameters receives.
namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public IHOTweenComponent tween { get; private set; }
		public object[] parms { get; private set; }

		internal TweenEvent(IHOTweenComponent tween, object[] parms) { this.tween = tween; this.parms = parms; }
	}
}
