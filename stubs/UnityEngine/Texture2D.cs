// Stand-in for UnityEngine.Texture2D: a 2D image of the given size. Its pixels are kept once set or
// loaded (bottom row first); before that every pixel reads as blank (transparent). Apply uploads
// nothing, as nothing is drawn.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		static Texture2D white, black;
		public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "white" }); } }
		public static Texture2D blackTexture { get { return black ?? (black = new Texture2D(4, 4) { name = "black" }); } }

		public Color GetPixel(int x, int y)
		{
			if (pixels == null || x < 0 || y < 0 || x >= width || y >= height) return new Color(0f, 0f, 0f, 0f);
			return pixels[y * width + x];
		}

		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		public Color[] GetPixels()
		{
			return pixels != null ? (Color[])pixels.Clone() : new Color[width * height];
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != width * height) throw new System.ArgumentException("Array size must be width * height");
			pixels = (Color[])colors.Clone();
		}

		public void Apply() { }

		/// <summary>Reads PNG data (see ImageConversion) and takes its size and pixels; false when the data isn't read.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			Color[] loaded;
			if (!ImageConversion.TryDecodePng(data, out w, out h, out loaded)) return false;
			width = w; height = h; pixels = loaded;
			return true;
		}

		public byte[] EncodeToPNG()
		{
			return ImageConversion.EncodePng(width, height, GetPixels());
		}
	}
}
