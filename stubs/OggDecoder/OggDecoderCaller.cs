// Stand-in for the native Ogg Vorbis decoder plugin behind MeldaNia.Sound.OggDecoderCaller: the same calls,
// decoded by the NVorbis package.
using System;
using System.IO;
using System.Runtime.InteropServices;
using NVorbis;

namespace MeldaNia.Sound
{
	/// <summary>
	/// Oggデコーダの呼び出し口。デコードは NVorbis が行う。
	/// A handle stands for one open stream until CloseResource. The open calls return 0 on success and
	/// -1 when the file or the data can't be read as Ogg Vorbis.
	/// </summary>
	public static class OggDecoderCaller
	{
		public static int OpenResourceFromFile(string oggFilePath, out IntPtr handle, out int lengthSamples, out int channels, out int frequency)
		{
			return Open(() => new VorbisReader(oggFilePath), out handle, out lengthSamples, out channels, out frequency);
		}

		public static int OpenResourceFromMemory(byte[] oggData, int length, out IntPtr handle, out int lengthSamples, out int channels, out int frequency)
		{
			return Open(() => new VorbisReader(new MemoryStream(oggData, 0, length), true), out handle, out lengthSamples, out channels, out frequency);
		}

		private static int Open(Func<VorbisReader> open, out IntPtr handle, out int lengthSamples, out int channels, out int frequency)
		{
			handle = IntPtr.Zero;
			lengthSamples = channels = frequency = 0;
			VorbisReader reader;
			try
			{
				reader = open();
			}
			catch (Exception)
			{
				return -1;
			}
			handle = GCHandle.ToIntPtr(GCHandle.Alloc(reader));
			lengthSamples = (int)reader.TotalSamples;
			channels = reader.Channels;
			frequency = reader.SampleRate;
			return 0;
		}

		/// <summary>
		/// Decodes up to samples frames (channels interleaved) into data from the index offset on, after
		/// moving to the frame position when it is not -1. Returns the frames decoded, 0 at the end.
		/// </summary>
		public static int ReadResource(IntPtr handle, float[] data, int samples, int position, int offset)
		{
			VorbisReader reader = (VorbisReader)GCHandle.FromIntPtr(handle).Target;
			if (position > -1)
			{
				reader.SamplePosition = position;
			}
			return reader.ReadSamples(data, offset, samples * reader.Channels) / reader.Channels;
		}

		public static void CloseResource(IntPtr handle)
		{
			GCHandle gcHandle = GCHandle.FromIntPtr(handle);
			((VorbisReader)gcHandle.Target).Dispose();
			gcHandle.Free();
		}
	}
}
