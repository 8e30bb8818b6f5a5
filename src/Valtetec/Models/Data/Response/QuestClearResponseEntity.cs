/*
 * Declares the settable members of a quest-clear result: the updated player, reward and inventory
 * lists, earned money, experience and friend points, quest, stage and trial progress, and friend
 * and first-meeting player ids. The interface holds no logic, so implementers own every value and
 * decide whether it can be null.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface QuestClearResponseEntity {
		PlayerNormalData player { get; set; }
		SpecialRewardsData specialRewards { get; set; }
		List<PlayerHeroData> heros { get; set; }
		List<PlayerMaterialData> materials { get; set; }
		List<PlayerTicketData> tickets { get; set; }
		List<PlayerBattleSerifData> battleSerifs { get; set; }
		List<PlayerGachaTicketData> gachaTickets { get; set; }
		int earnedMoney { get; set; }
		int earnedExp { get; set; }
		int earnedFriendPoint { get; set; }
		List<PlayerHeroData> playerDeckHeros { get; set; }
		PlayerQuestData quest { get; set; }
		PlayerStageData stage { get; set; }
		List<PlayerTrialData> trials { get; set; }
		List<int> playerFriendIds { get; set; }
		List<int> firstMeetingPlayerIds { get; set; }
		int storeReviewTermId { get; set; }
		bool returnMatch { get; set; }
	}

}
