/*
 * Response shape for login: a sessionId string, a reward list, a RequestTransferResponse named
 * transfer, loading messages, and daily campaign push notification entries.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface LoginResponseEntity
    {
		string sessionId{get;set;}
		System.Collections.Generic.List<RewardData> rewards{get;set;}
		RequestTransferResponse transfer{get;set;}
		System.Collections.Generic.List<LoadingMessageData> loadingMessages{get;set;}
        System.Collections.Generic.List<DailyCampaignPushNotificationData> dailyCampaignPushNotifications { get; set; }
    }
}
