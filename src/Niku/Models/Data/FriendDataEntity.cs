/*
 * Combines player minimum data and player helper data with a last play date and an isNew flag.
 */
using System;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	public interface FriendDataEntity : PlayerMinimumDataEntity, PlayerHelperDataEntity, IdentifiableEntity
	{
		DateTime lastPlayDate { get; set; }
		bool isNew { get; set; }
	}
}
