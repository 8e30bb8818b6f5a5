/// <summary>
/// 凍結状態 of a character ball (ChrBall.G_FreezeState, null while not frozen).
/// </summary>
public enum FreezeState
{
}
