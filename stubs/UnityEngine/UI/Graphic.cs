// Stand-in for UnityEngine.UI: the code imports the namespace and uses nothing from it; the base of its widgets stands here.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}
