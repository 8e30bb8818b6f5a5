/// <summary>
/// キャラの向きまわりの表。ArrowAngleTable はキャラの向き (NIKU_ENUMS.DISPDIR の順: 右から反時計回りに
/// 45 度ずつ 8 方向) ごとの矢印と移動の角度 (度)。
/// </summary>
public static class ChrBall_dash
{
	public static readonly int[] ArrowAngleTable = { 0, 45, 90, 135, 180, 225, 270, 315 };
}
