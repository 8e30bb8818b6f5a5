/*
 * Wraps one medal exchange item row. It reads itemType as an ItemType and resolves itemId against
 * the master table of the matching kind to give the title, name, amount text and icon sprite name.
 * Each typed accessor returns that type's Null object when itemType does not match, so asking for
 * heroData on a material item performs no hero lookup.
 */
using System;

namespace Niku.Models.Data
{
	[Serializable]
	public class MedalExchangeItemData : MedalExchangeItemDataGenerated
	{
		public ItemType itemTypeEnum{
			get{
				return (ItemType)itemType;
			}
		}
		public MaterialData materialData{
			get{
				var isMaterial = itemTypeEnum == ItemType.Material;
				// The type check comes first so that itemId is never looked up in a table it does
				// not belong to.
				MaterialData result = isMaterial ? MaterialData.GetDataById(itemId) : MaterialData.Null;
				return result;
			}
		}
		public HeroData heroData{
			get{
				var isHero = itemTypeEnum == ItemType.Hero;
				HeroData result = isHero ? HeroData.GetDataById(itemId) : HeroData.Null;
				return result;
			}
		}
		public TicketData ticketData{
			get{
				var isTicket = itemTypeEnum == ItemType.Ticket;
				TicketData result = isTicket ? TicketData.GetDataById(itemId) : TicketData.Null;
				return result;
			}
		}
		public BattleSerifData battleSerifData{
			get{
				var isBattleSerif = itemTypeEnum == ItemType.BattleSerif;
				BattleSerifData result = isBattleSerif ? BattleSerifData.GetDataById(itemId) : BattleSerifData.Null;
				return result;
			}
		}
		public string titleName{
			get{
				// Only Hero and BattleSerif items have a title; every other type gives an empty
				// string.
				var title = string.Empty;
				if(itemTypeEnum==ItemType.Hero){
					title = heroData.titleName;
				} else if(itemTypeEnum==ItemType.BattleSerif){
					title = battleSerifData.title;
				}
				return title;
			}
		}
		public string name{
			get{
				var name = string.Empty;
				if(itemTypeEnum==ItemType.Hero){
					name = heroData.name;
				}else if(itemTypeEnum==ItemType.Material){
					name = materialData.name;
				}else if(itemTypeEnum==ItemType.Ticket){
					name = ticketData.name;
				}else if(itemTypeEnum==ItemType.BattleSerif){
					// For BattleSerif the serif text itself serves as the name.
					name = battleSerifData.serif;
				} else if(itemTypeEnum == ItemType.ServiceGacha){
					// ServiceGacha is resolved directly against GachaTicketData, with no typed
					// accessor.
					name = GachaTicketData.GetDataById(itemId).name;
				} else {
					// Any other type falls back to the generic name for its ItemType.
					name = ItemTypeExtension.GetName(itemTypeEnum);
				}
				return name;
			}
		}
		public string itemAmountAndUnit{
			get{
				var result = string.Empty;
				// お金は単位が前に着きます。
				if(itemTypeEnum==ItemType.Money){
					result += ItemTypeExtension.GetUnit(itemTypeEnum);
					result += itemAmount;
				}else{
					result += itemAmount;	
					result += ItemTypeExtension.GetUnit(itemTypeEnum);
				}
				
				return result;
			}
		}
		public string iconSpriteName{
			get{
				var iconSpriteName = string.Empty;
				// None, Hero, Material, BattleSerif and any type not listed here give an empty
				// sprite name.
				if(itemTypeEnum == ItemType.None){
					iconSpriteName = string.Empty;
				}else if(itemTypeEnum == ItemType.Money){
					iconSpriteName = "icn_money";
				}else if(itemTypeEnum == ItemType.Hero){
					iconSpriteName = string.Empty;
				}else if(itemTypeEnum == ItemType.Material){
					iconSpriteName = string.Empty;
				}else if(itemTypeEnum == ItemType.Crystal){
					iconSpriteName = "icn_chojindama";
				}else if(itemTypeEnum == ItemType.FriendPt){
					iconSpriteName = "icn_friendPt";
				}else if(itemTypeEnum == ItemType.Ticket){
					iconSpriteName = "icn_battleticket";
				}else if(itemTypeEnum == ItemType.BattleSerif){
					iconSpriteName = string.Empty;
				}else if(itemTypeEnum == ItemType.ServiceGacha){
					iconSpriteName = "icn_serviceGacha";
				}else if(itemTypeEnum == ItemType.ReturnMatchPoint){
					iconSpriteName = "icn_ticket";
				}
				return iconSpriteName;
			}
		}
		public int GetBonusData(string keyword){
			// Parsing of itemOptJson for the keyword is left to
			// SelectPurchaseHeroData.GetBonusData.
			return SelectPurchaseHeroData.GetBonusData(itemOptJson,keyword);
		}

	}
}
