/// <summary>
/// Panel mission ids that code reports as achieved by name rather than by number.
/// </summary>
public static class MissionAchieveType
{
	public const int SNS_INVITATION = 12;	// 友達招待（SNS）
}
