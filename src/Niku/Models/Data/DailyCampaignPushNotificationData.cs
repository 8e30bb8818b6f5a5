/*
 * Generated push-notification master record with no added members.
 */
using System;   // [Serializable]で必要

namespace Niku.Models.Data
{
    [Serializable]
    public class DailyCampaignPushNotificationData : DailyCampaignPushNotificationDataGenerated
    {
    }
}
