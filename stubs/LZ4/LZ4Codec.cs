// Stand-in for LZ4s.LZ4Codec: one raw LZ4 block, no header (callers store the plain length
// themselves); compression is K4os.Compression.LZ4's.
using System;

namespace LZ4s
{
	public static class LZ4Codec
	{
		public static byte[] Encode32(byte[] input, int inputOffset, int inputLength)
		{
			var output = new byte[K4os.Compression.LZ4.LZ4Codec.MaximumOutputSize(inputLength)];
			int length = K4os.Compression.LZ4.LZ4Codec.Encode(input, inputOffset, inputLength, output, 0, output.Length);
			Array.Resize(ref output, length);
			return output;
		}

		public static byte[] Decode32(byte[] input, int inputOffset, int inputLength, int outputLength)
		{
			var output = new byte[outputLength];
			int length = K4os.Compression.LZ4.LZ4Codec.Decode(input, inputOffset, inputLength, output, 0, outputLength);
			if (length != outputLength) throw new ArgumentException("LZ4 block is corrupt");
			return output;
		}
	}
}
