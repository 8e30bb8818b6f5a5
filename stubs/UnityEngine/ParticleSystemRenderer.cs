// Stand-in for UnityEngine.ParticleSystemRenderer: a renderer that keeps its settings; draws nothing.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}
