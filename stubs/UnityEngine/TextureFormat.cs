// Stand-in for UnityEngine.TextureFormat: the pixel formats the code names, at the engine's values.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
	}
}
