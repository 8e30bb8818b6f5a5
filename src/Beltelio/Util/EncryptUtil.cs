using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Beltelio.Util {
	/// <summary>
	/// 暗号化のUtilクラス
	/// </summary>
	public class EncryptUtil {
		/// <summary>
		/// TripleDESの暗号化を行う
		/// </summary>
		/// <returns>暗号化された文字列</returns>
		/// <param name="Message">本文</param>
		/// <param name="Passphrase">パスワード</param>
		public static string EncryptString(string Message, string Passphrase) {
			byte[] Results;
			UTF8Encoding UTF8 = new UTF8Encoding();

			// Step 1. We hash the passphrase using MD5
			// We use the MD5 hash generator as the result is a 128 bit byte array
			// which is a valid length for the TripleDES encoder we use below
			MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
			// The same passphrase always yields the same key. Mode and padding must match
			// DecryptString exactly for the round trip to work.
			byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

			// Step 2. Create a new TripleDESCryptoServiceProvider object
			TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();

			// Step 3. Setup the encoder
			TDESAlgorithm.Key = TDESKey;
			TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
			TDESAlgorithm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

			byte[] DataToEncrypt = UTF8.GetBytes(Message);
			try {
				// Step 4. Attempt to encrypt the string
				ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
				Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
			}
			finally {
				// Clear the TripleDes and Hashprovider services of any sensitive information
				TDESAlgorithm.Clear();
				HashProvider.Clear();
			}

			// TripleDES uses 8-byte blocks with PKCS7, so the ciphertext grows to the next
			// multiple of 8: 5 bytes become 8, and 8 bytes become 16.
			return Convert.ToBase64String(Results);
		}

		/// <summary>
		/// TripleDESの復号を行う
		/// </summary>
		/// <returns>復号された文字列</returns>
		/// <param name="Message">本文</param>
		/// <param name="Passphrase">パスワード</param>
		public static string DecryptString(string Message, string Passphrase) {
		byte[] Results;
		UTF8Encoding UTF8 = new UTF8Encoding();

		// Step 1. We hash the passphrase using MD5
			// We use the MD5 hash generator as the result is a 128 bit byte array
		// which is a valid length for the TripleDES encoder we use below
		MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
		byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

		// Step 2. Create a new TripleDESCryptoServiceProvider object
		TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();

		// Step 3. Setup the decoder
		TDESAlgorithm.Key = TDESKey;
		TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
		TDESAlgorithm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

		// Invalid Base64 throws here, before the try. A wrong passphrase usually surfaces as a
		// padding CryptographicException from TransformFinalBlock.
		byte[] DataToDecrypt = Convert.FromBase64String(Message);
		try {
			// Step 4. Attempt to decrypt the string
			ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
			Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
		}
		finally {
			// Clear the TripleDes and Hashprovider services of any sensitive information
			TDESAlgorithm.Clear();
			HashProvider.Clear();
		}

		return UTF8.GetString(Results);
		}
		
		
		/// <summary>
		/// AESで暗号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">暗号化すべきバイト配列</param>
		/// <param name="keys">暗号化のキーと、そのベクトル</param>
		/// <returns>暗号化されたバイト配列</returns>
		public static Byte[] AESEncryptBytes(Byte[] sourceBytes, Byte[] keys)
		{
			// The first half goes to Key and the rest to IV, so an odd length gives IV the extra
			// byte. 32 bytes split into 16 and 16.
			Byte[] Key = new Byte[keys.Length / 2];
			System.Array.Copy(keys, 0, Key, 0, Key.Length);
			
			Byte[] IV = new Byte[keys.Length - Key.Length];
			System.Array.Copy(keys, Key.Length, IV, 0, IV.Length);			
			
			return AESEncryptBytes(sourceBytes, IV, Key);
		}

		/// <summary>
		/// AESで暗号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">暗号化すべきバイト配列</param>
		/// <param name="strKey">暗号化のキーに変換されるパスワード</param>
		/// <returns>暗号化されたバイト配列</returns>
		public static Byte[] AESEncryptBytes(Byte[] sourceBytes, string strKey)
		{
			Byte[] keyByte = null;
			Byte[] byteIV = null;
			
			ConvertStringToKeys(strKey, out keyByte, out byteIV);
			
			return AESEncryptBytes(sourceBytes, keyByte, byteIV);
		}

		/// <summary>
		/// Each char gives two bytes, its low and its high byte. Key takes the low byte at even i,
		/// IV at odd i. Only the first 8 chars are read, shorter strings repeat, and an empty
		/// string throws DivideByZeroException. "AB" gives Key 41 00 42 00… and IV 00 41 00 42….
		/// </summary>
		public static void ConvertStringToKeys(string strKey, out Byte[] Key, out Byte[] IV)
		{
			Key = new Byte[16];
			IV = new Byte[16];
			
			for(int i = 0; i < Key.Length; i++)
			{
				int charIdx = (i / 2) % strKey.Length;
				
				// KeyとIVは交互に見ます
				// これによってパスワード１６バイト分でKeyとIV合わせて３２バイト分の用意ができます
				Key[i] = (i % 2) == 0 ? (Byte)strKey[charIdx] : (Byte)(strKey[charIdx] >> 8);
				IV[i]  = (i % 2) == 1 ? (Byte)strKey[charIdx] : (Byte)(strKey[charIdx] >> 8);
			}
		}
		
		/// <summary>
		/// AESで暗号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">暗号化すべきバイト配列</param>
		/// <param name="key">暗号化のキー</param>
		/// <param name="IV">暗号化のベクトル</param>
		/// <returns>暗号化されたバイト配列</returns>
		public static Byte[] AESEncryptBytes(Byte[] sourceBytes, Byte[] key, Byte[] IV)
		{
			// サービスプロバイダのインスタンスを作成
			RijndaelManaged rijndael = new RijndaelManaged();
			
			// 設定を行う
			rijndael.BlockSize = 128;
			// Block size is 128 bits, so IV must be exactly 16 bytes or its setter throws.
			rijndael.KeySize = 128;
			rijndael.IV = IV;
			rijndael.Key = key;
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
		
			// AES暗号化のインスタンスを生成
			using (ICryptoTransform encryptor = rijndael.CreateEncryptor())
			{
				// PKCS7 always adds padding: 32 bytes in gives 48 out, 0 bytes gives 16.
				Byte[] encrypted = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
				return encrypted;
			}			
		}

		/// <summary>
		/// AESで暗号化する（文字列）
		/// </summary>
		/// <param name="sourceString">暗号化すべき文字列</param>
		/// <param name="key">暗号化のキー</param>
		/// <param name="IV">暗号化のベクトル</param>
		/// <returns>暗号化されたバイト列</returns>
		public static Byte[] AESEncryptString(string sourceString, Byte[] key, Byte[] IV)
		{
			// Copies the raw UTF-16 code units in memory order, two bytes per char ("ab" gives 4
			// bytes). Only AESDecryptBytesToString reverses this; a UTF-8 decode does not.
			Byte[] sourceBytes = new Byte[sourceString.Length * 2];
			System.Buffer.BlockCopy(sourceString.ToCharArray(), 0, sourceBytes, 0, sourceBytes.Length);
			
			return AESEncryptBytes(sourceBytes, key, IV);
		}

		/// <summary>
		/// AESで暗号化する（文字列）
		/// </summary>
		/// <param name="sourceString">暗号化すべき文字列</param>
		/// <param name="keyString">暗号化のキーに変換されるパスワード</param>
		/// <returns>暗号化されたバイト列</returns>
		public static Byte[] AESEncryptString(string sourceString, string keyString)
		{
			Byte[] sourceBytes = new Byte[sourceString.Length * 2];
			System.Buffer.BlockCopy(sourceString.ToCharArray(), 0, sourceBytes, 0, sourceBytes.Length);
			
			Byte[] keyByte = null;
			Byte[] byteIV = null;
			
			ConvertStringToKeys(keyString, out keyByte, out byteIV);
			
			return AESEncryptBytes(sourceBytes, keyByte, byteIV);			
		}
		
		/// <summary>
		/// AESで暗号化する（文字列）
		/// </summary>
		/// <param name="sourceString">暗号化すべき文字列</param>
		/// <param name="keyString">暗号化のキーに変換されるパスワード</param>
		/// <returns>暗号化された文字列、BASE64文字列</returns>
		public static string AESEncryptStringToBase64(string sourceString, string keyString)
		{			
			return Convert.ToBase64String(AESEncryptString(sourceString, keyString));
		}

		/// <summary>
		/// AESで復号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">復号すべきバイト配列</param>
		/// <param name="keys">暗号化のキーと、そのベクトル</param>
		/// <returns>復号されたバイト配列</returns>
		public static Byte[] AESDecryptBytes(Byte[] sourceBytes, Byte[] keys)
		{
			Byte[] Key = new Byte[keys.Length / 2];
			System.Array.Copy(keys, 0, Key, 0, Key.Length);
			
			Byte[] IV = new Byte[keys.Length - Key.Length];
			System.Array.Copy(keys, Key.Length, IV, 0, IV.Length);			
			
			return AESDecryptBytes(sourceBytes, IV, Key);
		}
		
		/// <summary>
		/// AESで復号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">復号すべきバイト配列</param>
		/// <param name="strKey">暗号化されたバイトを戻すパスワード</param>
		/// <returns>復号されたバイト配列</returns>
		public static Byte[] AESDecryptBytes(Byte[] sourceBytes, string strKey)
		{
			Byte[] keyByte = null;
			Byte[] byteIV = null;
			
			ConvertStringToKeys(strKey, out keyByte, out byteIV);
			
			return AESDecryptBytes(sourceBytes, keyByte, byteIV);
		}

		/// <summary>
		/// AESで復号化する（バイト配列）
		/// </summary>
		/// <param name="sourceBytes">復号すべきバイト配列</param>
		/// <param name="key">暗号化のキー</param>
		/// <param name="IV">暗号化のベクトル</param>
		/// <returns>復号されたバイト配列</returns>
		public static Byte[] AESDecryptBytes(Byte[] sourceBytes, Byte[] key, Byte[] IV)
		{
			// サービスプロバイダのインスタンスを作成
			RijndaelManaged rijndael = new RijndaelManaged();
			
			// 設定を行う
			rijndael.BlockSize = 128;
			rijndael.KeySize = 128;
			rijndael.IV = IV;
			rijndael.Key = key;
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
		
			// AES復号のインスタンスを生成
			using (ICryptoTransform encryptor = rijndael.CreateDecryptor())
			{
				// A wrong key or IV usually fails the padding check here and throws
				// CryptographicException.
				Byte[] encrypted = encryptor.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
				return encrypted;
			}
		}
		
		/// <summary>
		/// 暗号配列を文字配列デコードを実施する
		/// </summary>
		/// <param name="sourceBytes">暗号化されたバイト配列</param>
		/// <param name="key">キー部分</param>
		/// <param name="IV">ベクトル指定部分</param>
		/// <returns>デコードされた結果としる文字列</returns>
		public static string AESDecryptBytesToString(Byte[] sourceBytes, Byte[] key, Byte[] IV)
		{
			Byte[] encrypted = AESDecryptBytes(sourceBytes, key, IV);
			
			// Expects an even byte count, as AESEncryptString produces. With an odd count,
			// BlockCopy overruns the char buffer and throws.
			char[] bytesToString = new char[encrypted.Length / 2];
			
			System.Buffer.BlockCopy(encrypted, 0, bytesToString, 0, encrypted.Length);
			return new string(bytesToString);
		}

		/// <summary>
		/// 暗号配列を文字配列デコードを実施する
		/// </summary>
		/// <param name="sourceBytes">暗号化されたバイト配列</param>
		/// <param name="keyString">キー変換に利用する文字列</param>
		/// <returns>デコードされた結果としる文字列</returns>
		public static string AESDecryptBytesToString(Byte[] sourceBytes, string keyString)
		{
			Byte[] keyByte = null;
			Byte[] byteIV = null;
			
			ConvertStringToKeys(keyString, out keyByte, out byteIV);
			
			return AESDecryptBytesToString(sourceBytes, keyByte, byteIV);
		}
				
		/// <summary>
		/// Base64形式の文字列を復号する
		/// </summary>
		/// <param name="sourceBase64">Base64形式の文字列</param>
		/// <param name="keyString">復号キー変換に利用する文字列</param>
		/// <returns>復号結果</returns>
		public static string AESDecryptBase64ToString(string sourceBase64, string keyString)
		{
			// Undoes AESEncryptStringToBase64 only when the same key string is used.
			Byte[] byteArray = Convert.FromBase64String(sourceBase64);
			return AESDecryptBytesToString(byteArray, keyString);
		}

		/// <summary>
		/// SimpleXorアルゴリズムで暗号化する
		/// </summary>
		/// <param name="sourceString">暗号化前の文字列</param>
		/// <param name="keyString">キーにする文字列</param>
		/// <returns>暗号化された文字列</returns>
		public static string SimpleXorEncrypt(string sourceString, string keyString)
        {
            Byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);
            Byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(keyString);

            for(int i = 0; i < sourceBytes.Length; i++)
            {
                // The key repeats every keyBytes.Length bytes, and an empty key throws
                // DivideByZeroException. XOR undoes itself, so SimpleXorDecrypt runs the identical
                // loop.
                sourceBytes[i] = (Byte)(sourceBytes[i] ^ keyBytes[i % keyBytes.Length]);
             }

            return Convert.ToBase64String(sourceBytes);
        }  
		
		/// <summary>
		/// SimpleXorアルゴリズムで復号する
		/// </summary>
		/// <param name="base64String">暗号化された後の文字列</param>
		/// <param name="keyString">キーにする文字列</param>
		/// <returns>復号された文字列</returns>
		public static string SimpleXorDecrypt(string base64String, string keyString)
        {
			Byte[] sourceBytes = System.Convert.FromBase64String(base64String);
            Byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(keyString);

            for(int i = 0; i < sourceBytes.Length; i++)
            {
                sourceBytes[i] = (Byte)(sourceBytes[i] ^ keyBytes[i % keyBytes.Length]);
             }

            // With the wrong key, invalid UTF-8 sequences decode as replacement characters instead
            // of throwing.
            return System.Text.Encoding.UTF8.GetString(sourceBytes);
        } 
	}
}
