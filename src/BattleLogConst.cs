/// <summary>
/// Holds the text and binary record marker bytes, the standard Base64 alphabet and the 256-entry
/// XOR key table the log encoder reads.
/// </summary>
internal static class BattleLogConst
{
	internal const byte BinaryEncodingKey = 255;

	internal const byte TextEncodingKey = 254;
		
	internal static readonly char[] Base64CharTable = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/".ToCharArray();
		
	// 256 byte の鍵テーブル
	internal static readonly byte[] XorKeys = new byte[256];
}
