/*
 * Response shape for the my-page screen: integer message and friendRequest values, latest and
 * popup news ids, one-time shop expiry and campaign cycle, id lists for news, cleared missions and
 * ignored banners, loading messages, wiki update time, panel and term missions, a showroom banner
 * and pickup mission data.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MypageResponseEntity
    {
		int message{get;set;}
		int friendRequest{get;set;}
		int latestNewsId{get;set;}
		System.DateTime oneTimeShopExpire{get;set;}
		System.Collections.Generic.List<int> shopCampaignCycle{get;set;}
		System.Collections.Generic.List<int> newsIds{get;set;}
		System.Collections.Generic.List<int> clearMissionIds{get;set;}
		System.Collections.Generic.List<LoadingMessageData> loadingMessages{get;set;}
		System.DateTime wikiUpdatedAt{get;set;}
		System.Collections.Generic.List<PlayerPanelMissionData> playerPanelMissions{get;set;}
		System.Collections.Generic.List<PlayerNotClearTermMissionData> notClearTermMissions { get;set;}
        int popupNewsId { get;set;}
        System.Collections.Generic.List<int> ignoreBannerIds { get;set;}
        ShowroomBannerData showroomBanner { get; set; }
        /// <summary>
        /// Despite the plural name, this holds a single PlayerNotClearPickupMissionData, not a
        /// list.
        /// </summary>
        PlayerNotClearPickupMissionData notClearPickupMissions { get; set; }
    }
}
