// Stand-in for UnityEngine.Shader: a shader known by name; compiles and draws nothing.
namespace UnityEngine
{
	public class Shader : Object
	{
		public int renderQueue { get; set; } = 2000;

		/// <summary>The build ships no shaders, so a lookup makes a named one.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
