// Stand-in for HOTween's ABSTweenPlugin: a property's end value given in a special form (one axis only, ...).
namespace Holoville.HOTween.Plugins.Core
{
	public abstract class ABSTweenPlugin
	{
		internal readonly object endValue;
		internal readonly bool isRelative;

		protected ABSTweenPlugin(object endValue, bool isRelative) { this.endValue = endValue; this.isRelative = isRelative; }

		/// <summary>The value, as floats, that the property reaches from the given start.</summary>
		internal abstract float[] EndFrom(float[] start, bool relative);
	}
}
