/*
 * Declares the named kinds of round gimmick as an enum whose values run from 0 to 32 without gaps.
 */
namespace Niku.Models.Data
{
	public partial class RoundGimmickData
	{
		public enum Type
		{
			/// <summary>
			/// Zero maps to None, so an int left at its default reads as None when cast to this
			/// enum.
			/// </summary>
			None = 0,
			Scaffold = 1,
			Lump = 2,
			Wind = 3,
			Lace = 4,
			Land = 5,
			CatchYou = 6,
			CatchMe = 7,
			Over = 8,
			Shake = 9,
			Trap = 10,
			BGM = 11,
			DieOut = 12,
			Turn = 13,
			WindFan = 14,
			Bumper = 15,
			Pillow = 16,
			ByBy = 17,
			AutoNagare = 18,
			Bindweed = 19,
			MagicCircle = 20,
			IceFloor = 21,
			TurboWind = 22,
			TenCrush = 23,
			Mirror = 24,
			Alarm = 25,
			Cannon = 26,
			ShitFloor = 27,
			Item = 28,
			Internet = 29,
			BldNo = 30,
			Newspaper = 31,
			Environment = 32,
		}
	}
}
