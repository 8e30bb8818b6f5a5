/*
 * Declares a tutorial-clear result with the quest-clear members minus storeReviewTermId and
 * returnMatch: the updated player, rewards, inventory lists, earned amounts, quest, stage and
 * trial progress, and friend and first-meeting ids. Implementers own every value.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface TutorialClearResponseEntity {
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
	}

}
