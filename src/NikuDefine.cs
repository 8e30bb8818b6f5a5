/// <summary>
/// 定義.
/// </summary>
public static class NikuDefine
{
	/// <summary>
	/// ChrStatus のステータスフラグ (setStatusFlag / clrStatusFlag). SP_DISP_NONE is the bit that
	/// the turn start sets as 描画無し; TO_TOP is CHR_USESTS_EXPRI, the extra draw priority that the
	/// special moves set; SP_JUMP and NEW_BORN are the ChrStatus bits of those names.
	/// </summary>
	public static class STS_FLAG
	{
		public const ulong SP_DISP_NONE = 1UL << 26;	// 描画無し
		public const ulong TO_TOP = 1UL << 27;			// 最前面
		public const ulong SP_JUMP = 1UL << 49;			// 必殺技でジャンプ中
		public const ulong NEW_BORN = 1UL << 57;		// 出現直後
	}
}
