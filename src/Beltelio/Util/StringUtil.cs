/*
 * String helpers: random alphanumeric tokens from a cryptographic generator, Base64 in UTF-8 or a
 * given encoding, a per-character XOR, camelCase to snake_case, and a compressed form of text. The
 * compressed form stores the text's byte length, masked by XOR with a constant, ahead of the
 * compressed body. TextToCompressedData and CompressedDataToText are inverses and must share that
 * constant.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Beltelio.Util {
	/// <summary>
	/// 文字列処理のユーティリティクラス
	/// </summary>
	public static class StringUtil {
		private const int	magicNumber = 33221992;
		private static char[] C = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
		/// <summary>
		/// Must equal the length of C.
		/// </summary>
		private static int CLength = 62;
		
		private static RandomNumberGenerator r = RandomNumberGenerator.Create();
		
		
		/// <summary>
		/// 指定した文字数だけランダムなアルファベット及び数字を生成する
		/// <param name="n">生成する文字数</param>
		/// </summary>
		public static string GenerateRandom(int n){
			string s = string.Empty;	
			byte[] buf = new byte[1];
			for(int i=0;i<n;i++){
				int idx;
				do {
					r.GetBytes(buf);
					idx = buf[0];
				} while (idx >= CLength * 4);
				s+=C[idx % CLength].ToString();			
			}
			return s;
		}

		/// <summary>
		/// Utf8エンコーディングでBase64エンコードを実施して、
		/// その結果を返す
		/// <param name="str">Base64エンコード化実施する文字列</param>
		/// </summary>
		public static string EncodeBase64(string str) {
			return EncodeBase64(str, Encoding.GetEncoding("utf-8"));
		}

		/// <summary>
		/// Base64エンコードを実施して、その結果を返す
		/// <param name="str">Base64エンコード化実施する文字列</param>
		/// <param name="e">エンコーディング</param>
		/// </summary>
		public static string EncodeBase64(string str, Encoding e) {
			return Convert.ToBase64String(e.GetBytes(str));
		}
		
		/// <summary>
		/// 指定したBase64文字列をデコードして、その結果を返す
		/// <param name="str">デコード化実施する文字列</param>
		/// </summary>
		public static string DecodeBase64(string str) {
			return Encoding.UTF8.GetString(Convert.FromBase64String(str));
		}
		
		/// <summary>
		/// 指定したそれぞれの文字列で1文字ずつXOR演算を行った結果を返す
		/// <param name="data">元となる文字列</param>
		/// <param name="mask">マスクとなる文字列</param>
		/// </summary>
		public static string XOR(string data, string mask) {
			char[] D = data.ToCharArray();
			char[] M  = mask.ToCharArray();
			int	DL = D.Length;
			int ML = M.Length;
			
			char	d, m;
				
			List<char> res = new List<char>();
			
			for(int i=0; i<DL; i++)
			{
				d = D[i];
				// Data characters past the end of the mask are XORed with zero and pass through
				// unchanged; mask characters past the end of the data are ignored.
				m = i<ML ? M[i] : (char)0;
				res.Add((char)(d ^ m));
			}			
			return new string(res.ToArray());
		}
		/// <summary>
		/// 指定したキャメルケースの文字列を
		/// スネークケースに変換する
		/// </summary>
		/// <param name="camelStr">キャメルケースの文字列</param>
		public static string CamelToSnake(string camelStr)
		{
			var sb = new StringBuilder();
			for(int i = 0; i < camelStr.Length; i++)
			{
				var c = camelStr[i];
				if(char.IsUpper(c))
				{
					c = char.ToLower(c);
					var p = i > 0                   && char.IsLower(camelStr[i -1]);
					var q = i > 0                   && char.IsUpper(camelStr[i -1]);
					var r = i < camelStr.Length - 1 && char.IsLower(camelStr[i +1]);
					
					// An underscore goes before an uppercase letter that follows a lowercase one,
					// or that ends an uppercase run followed by a lowercase letter. Example:
					// "myHTTPServer" becomes "my_http_server", and a leading capital gets no
					// underscore.
					if(p || (q && r))
					{
						sb.Append((char)'_');
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// テキストを圧縮データに変換する
		/// <param name="text">テキスト</param>
		/// </summary>
		public static byte[] TextToCompressedData( string text ) {
			var textBytes     = UTF8Encoding.UTF8.GetBytes( text );
			// The header is the four bytes of the masked length, in BitConverter's platform byte
			// order.
			var textBytesSize = BitConverter.GetBytes( textBytes.Length ^ magicNumber );
			var compressed    = LZ4s.LZ4Codec.Encode32( textBytes, 0, textBytes.Length );

			// サイズと本体をくっつける
			var bytes = new byte[ textBytesSize.Length + compressed.Length ];
			textBytesSize.CopyTo( bytes, 0 );
			compressed.CopyTo( bytes, textBytesSize.Length );
			return bytes;
		}

		/// <summary>
		/// 圧縮データをテキストに変換する
		/// <param name="compressedData">圧縮データ</param>
		/// </summary>
		public static string CompressedDataToText( byte[] compressedData ) {
			var textBytesSize = BitConverter.ToInt32( compressedData, 0 ) ^ magicNumber;
			// The body starts after the four-byte header, and the unmasked length tells the
			// decoder the exact output size.
			var uncompressed  = LZ4s.LZ4Codec.Decode32( compressedData, 4, compressedData.Length-4, textBytesSize );
			return UTF8Encoding.UTF8.GetString(uncompressed);
		}
	}
}
