
/// <summary>
/// 演出オーバーレイの状態. The Over* screens write it to the PlayData over_*sts fields, which the
/// battle reads as numbers: 0 not finished, 1 the animation has finished, 2 the battle lets the
/// screen close, 3 the screen has closed.
/// </summary>
public enum ANIMATIONOVER_STS
{
	NONE = 0,
	CLOSING = 1,
	CAN_CLOSE = 2,
	CLOSED = 3,
}
