/*
 * Adapts the generated solo coliseum finish fields to IColiseumFinishResponse. It does this
 * through read-only properties that return the base fields directly.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
	[System.Serializable]
	public class SoloColiseumFinishResponse : SoloColiseumFinishResponseGenerated, IColiseumFinishResponse
	{
		public SoloColiseumFinishResponse ()
		{
		}

		/// <summary>
		/// Returns the field's own list instance, not a copy, so changes made through it change
		/// this response.
		/// </summary>
		public List<RewardData> BattleRewards {
			get {
				return battleRewards;
			}
		}

		public List<RewardData> SpecialFinishRewards {
			get {
				return specialFinishRewards;
			}
		}

		public bool IsWinningStreak {
			get {
				return isWinningStreak;
			}
		}

		public int EarnedMoney {
			get {
				return earnedMoney;
			}
		}

		public int EarnedExp {
			get {
				return earnedExp;
			}
		}

		public int EarnedFriendPoint {
			get {
				return earnedFriendPoint;
			}
		}

		public List<int> PlayerFriendIds {
			get {
				// A new, empty list is built on every read.
				return new List<int> ();
			}
		}

	}
}
