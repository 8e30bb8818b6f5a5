/*
 * Exposes the coliseum finish results through IColiseumFinishResponse by mapping each interface
 * property to the matching inherited field, so callers can read rewards, money, experience, friend
 * points, streak state and friend ids without using the base type.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumFinishResponse : ColiseumFinishResponseGenerated, IColiseumFinishResponse {
		public ColiseumFinishResponse () {
		}


		#region IColiseumFinishResponse implementation

		/// <summary>
		/// Each property returns the inherited field as is, so lists come back as the same
		/// instances, and changes made through them alter this response.
		/// </summary>
		public List<RewardData> BattleRewards {
			get {
				return this.battleRewards;
			}
		}

		public List<RewardData> SpecialFinishRewards {
			get {
				return this.specialFinishRewards;
			}
		}

		public bool IsWinningStreak {
			get {
				return this.isWinningStreak;
			}
		}

		public int EarnedMoney {
			get {
				return this.earnedMoney;
			}
		}

		public int EarnedExp {
			get {
				return this.earnedExp;
			}
		}

		public int EarnedFriendPoint {
			get {
				return this.earnedFriendPoint;
			}
		}

		public List<int> PlayerFriendIds {
			get {
				return this.playerFriendIds;
			}
		}
		#endregion


	}
}
