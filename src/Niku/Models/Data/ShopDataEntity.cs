/*
 * Shop record extending IdentifiableEntity and TermEntity, with product identifier, name, label,
 * cost, platform, amount, one-time flag and expiry, a top-campaign flag, and a list of selectable
 * heroes.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    public interface ShopDataEntity:IdentifiableEntity, TermEntity
    {
		int type{get;set;}
		string productIdentifier{get;set;}
		string name{get;set;}
		string label{get;set;}
		int cost{get;set;}
		int platform{get;set;}
		int amount{get;set;}
		bool isOneTime{get;set;}
		System.DateTime oneTimeShopExpire{get;set;}
		bool isTopCampaign{get;set;}
		System.Collections.Generic.List<SelectPurchaseHeroData> heros{get;set;}
    }
}
