/// <summary>
/// ステータスフラグ (ChrStatus.setStatusFlag / clrStatusFlag) under the names that the special
/// moves use without a class prefix. Each is the ChrStatus.CHR_USESTS_* bit named beside it.
/// </summary>
public static class STATUS_FLAG
{
	public const ulong FINISH_ATTACK_LEG_STOMP = 1UL << 60;	// CHR_USESTS_FINISH_POSE: 踏みつけの専用ポーズ
	public const ulong FINISH_DAMAGED_BLOW_OFF = 1UL << 60;	// CHR_USESTS_FINISH_POSE: 吹っ飛びの専用ポーズ
	public const ulong FINISH_ENEMY_DEAD = 1UL << 10;		// CHR_USESTS_DOWNDEAD
	public const ulong SP_DOWNED = 1UL << 10;				// CHR_USESTS_DOWNDEAD
	public const ulong MOVE_SKILL_FIXED_DIR = 1UL << 44;	// CHR_USESTS_FIXED_DIR
	public const ulong SHOW_DETAIL = 1UL << 59;				// CHR_USESTS_SHOW_DETAIL
}
