// Stand-in for HOTween (Holoville.HOTween): the entry point of the tween library. Filled by the screens part.
namespace Holoville.HOTween
{
	public static class HOTween
	{
	}
}

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent
	{
	}
}

namespace Holoville.HOTween.Plugins
{
	public abstract class ABSTweenPlugin
	{
	}
}
