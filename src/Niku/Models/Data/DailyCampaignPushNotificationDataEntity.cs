/*
 * Describes a push notification by identifier, title and publishAt time. It does not derive from
 * IdentifiableEntity.
 */
using System;

namespace Niku.Models.Data
{
	public interface DailyCampaignPushNotificationDataEntity
	{
		int pushNotificationIdentifier { get; set; }
		string pushTitle { get; set; }
		DateTime publishAt { get; set; }
	}
}
