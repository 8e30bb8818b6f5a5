// Stand-in for the engine's PNG reading and writing (Texture2D.LoadImage, EncodeToPNG): 8-bit grey,
// grey+alpha, RGB and RGBA PNGs without interlacing, deflated by System.IO.Compression. Rows are kept
// bottom row first, as the engine keeps a texture's pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	static class ImageConversion
	{
		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		static int ReadInt(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		/// <summary>Decodes a PNG; false, and nothing set, for data it doesn't read.</summary>
		internal static bool TryDecodePng(byte[] data, out int width, out int height, out Color[] pixels)
		{
			width = height = 0; pixels = null;
			if (data == null || data.Length < 33) return false;
			// Data without the PNG signature, such as a JPG, which the engine's LoadImage also
			// reads, makes this stub give false.
			for (int i = 0; i < 8; i++) if (data[i] != signature[i]) return false;
			int w = 0, h = 0, channels = 0;
			var idat = new MemoryStream();
			for (int pos = 8; pos + 8 <= data.Length;)
			{
				int length = ReadInt(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (length < 0 || start + length > data.Length) return false;
				if (type == "IHDR")
				{
					w = ReadInt(data, start); h = ReadInt(data, start + 4);
					int bitDepth = data[start + 8], colorType = data[start + 9], interlace = data[start + 12];
					channels = colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : colorType == 6 ? 4 : 0;
					// A palette image (colour type 3), which the engine reads, makes this stub
					// give false.
					if (bitDepth != 8 || channels == 0 || interlace != 0) return false;
				}
				else if (type == "IDAT") idat.Write(data, start, length);
				else if (type == "IEND") break;
				pos = start + length + 4;
			}
			if (w <= 0 || h <= 0) return false;
			int stride = w * channels;
			var raw = new byte[(stride + 1) * h];
			idat.Position = 0;
			using (var z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0, n;
				while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
				if (read < raw.Length) return false;
			}
			var prev = new byte[stride];
			var row = new byte[stride];
			var result = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = raw[y * (stride + 1)];
				for (int x = 0; x < stride; x++)
				{
					int a = x >= channels ? row[x - channels] : 0, b = prev[x], c = x >= channels ? prev[x - channels] : 0;
					int v = raw[y * (stride + 1) + 1 + x];
					switch (filter)
					{
						case 1: v += a; break;
						case 2: v += b; break;
						case 3: v += (a + b) / 2; break;
						case 4: int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); v += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break;
					}
					row[x] = (byte)v;
				}
				for (int x = 0; x < w; x++)
				{
					int i = x * channels;
					float r = row[i] / 255f, g = channels >= 3 ? row[i + 1] / 255f : r, bl = channels >= 3 ? row[i + 2] / 255f : r;
					float al = channels == 2 ? row[i + 1] / 255f : channels == 4 ? row[i + 3] / 255f : 1f;
					result[(h - 1 - y) * w + x] = new Color(r, g, bl, al);
				}
				var swap = prev; prev = row; row = swap;
			}
			width = w; height = h; pixels = result;
			return true;
		}

		/// <summary>Encodes the pixels as an 8-bit RGBA PNG.</summary>
		internal static byte[] EncodePng(int width, int height, Color[] pixels)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var line = new byte[width * 4 + 1];
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						line[1 + x * 4] = ToByte(c.r); line[2 + x * 4] = ToByte(c.g); line[3 + x * 4] = ToByte(c.b); line[4 + x * 4] = ToByte(c.a);
					}
					z.Write(line, 0, line.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(signature, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }

		static void WriteInt(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			WriteInt(head, 0, data.Length);
			var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			Array.Copy(typeBytes, 0, head, 4, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			var crc = new byte[4];
			WriteInt(crc, 0, (int)Crc(typeBytes, data));
			s.Write(crc, 0, 4);
		}

		static uint Crc(byte[] type, byte[] data)
		{
			if (crcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (var part in new[] { type, data })
				foreach (byte b in part) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
