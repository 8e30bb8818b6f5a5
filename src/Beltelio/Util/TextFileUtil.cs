using System.IO;
using UnityEngine;

namespace Beltelio.Util {
	/// <summary>
	/// Text files under the app's document and cache folders.
	/// </summary>
	public static class TextFileUtil {
		static string documentPath;
		static string cachePath;

		/// <summary>
		/// Reads both folders once, so that later calls work off the main thread too.
		/// </summary>
		public static void Touch() {
			DocumentPath();
			CachePath();
		}

		public static string DocumentPath() {
			if (documentPath == null) {
				documentPath = Application.persistentDataPath;
				Directory.CreateDirectory(documentPath);
			}
			return documentPath;
		}

		public static string CachePath() {
			if (cachePath == null) {
				cachePath = Application.temporaryCachePath;
				Directory.CreateDirectory(cachePath);
			}
			return cachePath;
		}

		/// <summary>
		/// Creates an empty file in place of any old one; false when it cannot be written.
		/// </summary>
		public static bool CreateNewFile(string path) {
			try {
				File.WriteAllBytes(path, new byte[0]);
				return true;
			} catch (IOException) {
				return false;
			}
		}

		public static string ReadAllFromFile(string path) {
			return File.ReadAllText(path);
		}

		public static void WriteAllToFile(string path, string text) {
			File.WriteAllText(path, text);
		}

		/// <summary>
		/// Reads a file written in StringUtil's compressed form.
		/// </summary>
		public static string ReadTextFromCompressFile(string path) {
			return StringUtil.CompressedDataToText(File.ReadAllBytes(path));
		}

		/// <summary>
		/// Deletes a data file of the document folder by the name it was saved under; those files
		/// end in ".dat" (JsonExporter.GetFilePath).
		/// </summary>
		public static void DeleteDocumentDirectoryFile(string filename) {
			File.Delete(Path.Combine(DocumentPath(), filename + ".dat"));
		}
	}
}
