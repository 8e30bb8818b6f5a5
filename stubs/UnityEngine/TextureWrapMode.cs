// Stand-in for UnityEngine.TextureWrapMode: how a texture repeats past its edges.
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}
}
