/*
 * Thirteen easing curve choices, numbered without gaps from Linear 0 to CircuInOut 12.
 */
namespace NORVIRIX
{
	public enum Easing
	{
		Linear = 0,
		QuadOut = 1,
		QuadIn = 2,
		QuadInOut = 3,
		SinIn = 4,
		SinOut = 5,
		SinInOut = 6,
		CubicOut = 7,
		CubicIn = 8,
		CubicInOut = 9,
		CircuOut = 10,
		CircuIn = 11,
		CircuInOut = 12,
	}
}
