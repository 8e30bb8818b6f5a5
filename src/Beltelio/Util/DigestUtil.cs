using UnityEngine;
using System.Text;
using System.Security.Cryptography;

namespace Beltelio.Util {
	/// <summary>
	/// ダイジェスト系のUtilクラス
	/// </summary>
	public static class DigestUtil {
		/// <summary>
		/// Two hex digits per byte, lowercase unless upper is set. A SHA-256 digest becomes 64
		/// characters, and an empty array gives an empty string.
		/// </summary>
		static string ByteArrayToHexString(byte[] data, bool upper = false) {
			string ret = string.Empty;
			string format = upper ? "{0,0:X2}" : "{0,0:x2}";
			foreach (byte b in data) {
				ret += string.Format(format, b);
			}
			return ret;
		}

		/// <summary>
		/// HMAC/SHA256を計算し、16進数表現の文字列を返す
		/// </summary>
		/// <param name="data">文字列表現</param>
		/// <param name="key">秘密鍵</param>
		public static string HmacSha256Hex(string data, byte[] key) {
			// Text is UTF-8 encoded before hashing, so non-ASCII data hashes the same on every
			// platform.
			return HmacSha256Hex(Encoding.UTF8.GetBytes(data), key);
		}

		/// <summary>
		/// HMAC/SHA256を計算し、16進数表現の文字列を返す
		/// </summary>
		/// <param name="data">文字列表現</param>
		/// <param name="key">秘密鍵</param>
		public static string HmacSha256Hex(string data, string key) {
			return HmacSha256Hex(Encoding.UTF8.GetBytes(data), Encoding.UTF8.GetBytes(key));
		}

		/// <summary>
		/// HMAC/SHA256を計算し、16進数表現の文字列を返す
		/// </summary>
		/// <param name="data">バイト列表現</param>
		/// <param name="key">秘密鍵</param>
		public static string HmacSha256Hex(byte[] data, byte[] key) {
			// Takes a key of any length; the HMAC algorithm hashes keys longer than its block
			// first.
			HMACSHA256 encoder = new HMACSHA256(key);
			byte[] ret = encoder.ComputeHash(data);
			// バイナリを16進数表記に変換して返す
			return ByteArrayToHexString(ret);
		}
	}
}
