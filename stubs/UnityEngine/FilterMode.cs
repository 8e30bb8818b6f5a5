// Stand-in for UnityEngine.FilterMode: how a texture is sampled when it is scaled.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
}
