// Stand-in for UnityEngine.Texture2D: a 2D image of the given size; holds no pixels.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		static Texture2D white, black;
		public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "white" }); } }
		public static Texture2D blackTexture { get { return black ?? (black = new Texture2D(4, 4) { name = "black" }); } }

		// It holds no pixels, so every pixel reads as blank (transparent).
		public Color GetPixel(int x, int y) { return new Color(0f, 0f, 0f, 0f); }
	}
}
