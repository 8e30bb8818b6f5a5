/// <summary>
/// ステータスフラグ (ChrStatus.chkStatusFlag / setStatusFlag) under the names the obstacle checks
/// use: Rebirth is ChrStatus.CHR_USESTS_REBIRTH, NonChara the CHR_USESTS_LEAVEON of a piece that
/// has left the ring.
/// </summary>
public enum E_ChrStatus : ulong
{
	NonChara = 1UL << 22,	// コマが居ない
	Rebirth = 1UL << 48,	// 復活中
}
