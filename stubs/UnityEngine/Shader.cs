// Stand-in for UnityEngine.Shader: a shader known by its name; compiles nothing.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
