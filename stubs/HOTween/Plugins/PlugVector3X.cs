// Stand-in for HOTween's PlugVector3X: tweens only the x of a Vector3 property.
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3X : ABSTweenPlugin
	{
		public PlugVector3X(float endValue) : base(endValue, false) { }
		public PlugVector3X(float endValue, bool isRelative) : base(endValue, isRelative) { }

		internal override float[] EndFrom(float[] start, bool relative)
		{
			var end = (float[])start.Clone();
			end[0] = (relative || isRelative ? start[0] : 0f) + (float)endValue;
			return end;
		}
	}
}
