// Stand-in for UnityEngine.Font: a font known by its name; renders nothing.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
