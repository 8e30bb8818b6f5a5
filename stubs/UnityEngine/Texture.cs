// Stand-in for UnityEngine.Texture: an image's size and name; holds no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
}
