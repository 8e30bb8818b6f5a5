/*
 * Gives one exchangeable item row a typed view of its raw itemType and itemId. The typed view
 * resolves the linked master record, display title, name, amount text and icon sprite name. Each
 * data getter checks the item type first and returns that type's Null placeholder on a mismatch,
 * so callers can read fields without null checks. The name and icon getters branch on the same
 * enum, with a generic fallback for types they do not single out.
 */
using System;
using Niku.Models.Data;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class KajibaPointExchangeItemData : KajibaPointExchangeItemDataGenerated
	{
        #region プロパティ

        /// <summary>
        /// The raw int is cast as is; a number with no named ItemType member matches none of the
        /// branches below.
        /// </summary>
        public ItemType itemTypeEnum
        {
            get
            {
                return (ItemType)this.itemType;
            }
        }

        /// <summary>
        /// Looks the material up by itemId only when the row is a Material; any other type returns
        /// MaterialDataGenerated.Null. The hero, ticket and battle-serif getters below follow the
        /// same pattern.
        /// </summary>
        public MaterialData materialData
        {
            get
            {
                bool isMaterial = this.itemTypeEnum == ItemType.Material;
                MaterialData result;
                if (isMaterial)
                {
                    result = MaterialData.GetDataById(this.itemId);
                }
                else
                {
                    result = MaterialDataGenerated.Null;
                }
                return result;
            }
        }

        public HeroData heroData
        {
            get
            {
                bool isHero = this.itemTypeEnum == ItemType.Hero;
                HeroData result;
                if (isHero)
                {
                    result = HeroData.GetDataById(this.itemId);
                }
                else
                {
                    result = HeroDataGenerated.Null;
                }
                return result;
            }
        }

        public TicketData ticketData
        {
            get
            {
                bool isTicket = this.itemTypeEnum == ItemType.Ticket;
                TicketData result;
                if (isTicket)
                {
                    result = TicketData.GetDataById(this.itemId);
                }
                else
                {
                    result = TicketDataGenerated.Null;
                }
                return result;
            }
        }

        public BattleSerifData battleSerifData
        {
            get
            {
                bool isBattleSerif = this.itemTypeEnum == ItemType.BattleSerif;
                BattleSerifData result;
                if (isBattleSerif)
                {
                    result = BattleSerifData.GetDataById(this.itemId);
                }
                else
                {
                    result = BattleSerifDataGenerated.Null;
                }
                return result;
            }
        }

        /// <summary>
        /// Only Hero and BattleSerif rows have a title: the hero's titleName or the serif's title.
        /// Every other type returns an empty string.
        /// </summary>
        public string titleName
        {
            get
            {
                string result = string.Empty;
                if (this.itemTypeEnum == ItemType.Hero)
                {
                    result = this.heroData.titleName;
                }
                else
                {
                    if (this.itemTypeEnum == ItemType.BattleSerif)
                    {
                        result = this.battleSerifData.title;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Hero, Material and Ticket rows use the linked record's name. A BattleSerif row uses its
        /// serif text, and a ServiceGacha row looks up GachaTicketData by the same itemId. Any
        /// other type falls back to the enum's GetName text.
        /// </summary>
        public string name
        {
            get
            {
                string result = string.Empty;
                if (this.itemTypeEnum == ItemType.Hero)
                {
                    result = this.heroData.name;
                }
                else
                {
                    if (this.itemTypeEnum == ItemType.Material)
                    {
                        result = this.materialData.name;
                    }
                    else
                    {
                        if (this.itemTypeEnum == ItemType.Ticket)
                        {
                            result = this.ticketData.name;
                        }
                        else
                        {
                            if (this.itemTypeEnum == ItemType.BattleSerif)
                            {
                                result = this.battleSerifData.serif;
                            }
                            else
                            {
                                if (this.itemTypeEnum == ItemType.ServiceGacha)
                                {
                                    result = GachaTicketData.GetDataById(this.itemId).name;
                                }
                                else
                                {
                                    // Covers None, Money, Crystal, FriendPt, ReturnMatchPoint and
                                    // any unnamed value, none of which has a master record here.
                                    result = this.itemTypeEnum.GetName();
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Joins itemAmount with the type's unit string. For an amount of 500 and unit U, Money
        /// gives "U500" and every other type gives "500U".
        /// </summary>
        public string itemAmountAndUnit
        {
            get
            {
                string text = string.Empty;
                if (this.itemTypeEnum == ItemType.Money)
                {
                    text += this.itemTypeEnum.GetUnit();
                    text += this.itemAmount;
                }
                else
                {
                    text += this.itemAmount;
                    text += this.itemTypeEnum.GetUnit();
                }
                return text;
            }
        }

        #endregion

        #region アイコン

        /// <summary>
        /// Early returns pick a fixed sprite name for Money, Crystal, FriendPt, Ticket,
        /// ServiceGacha and ReturnMatchPoint. None, Hero, Material and BattleSerif return empty, so
        /// their icons come from somewhere other than this name.
        /// </summary>
        public string iconSpriteName
        {
            get
            {
                string result = string.Empty;
                bool isNone = this.itemTypeEnum == ItemType.None;
                if (isNone)
                {
                    return string.Empty;
                }
                bool isMoney = this.itemTypeEnum == ItemType.Money;
                if (isMoney)
                {
                    return "icn_money";
                }
                bool isHero = this.itemTypeEnum == ItemType.Hero;
                if (isHero)
                {
                    return string.Empty;
                }
                bool isMaterial = this.itemTypeEnum == ItemType.Material;
                if (isMaterial)
                {
                    return string.Empty;
                }
                bool isCrystal = this.itemTypeEnum == ItemType.Crystal;
                if (isCrystal)
                {
                    return "icn_chojindama";
                }
                bool isFriendPt = this.itemTypeEnum == ItemType.FriendPt;
                if (isFriendPt)
                {
                    return "icn_friendPt";
                }
                bool isTicket = this.itemTypeEnum == ItemType.Ticket;
                if (isTicket)
                {
                    return "icn_battleticket";
                }
                bool isBattleSerif = this.itemTypeEnum == ItemType.BattleSerif;
                if (isBattleSerif)
                {
                    return string.Empty;
                }
                bool isServiceGacha = this.itemTypeEnum == ItemType.ServiceGacha;
                if (isServiceGacha)
                {
                    return "icn_serviceGacha";
                }
                bool isReturnMatchPoint = this.itemTypeEnum == ItemType.ReturnMatchPoint;
                if (isReturnMatchPoint)
                {
                    return "icn_ticket";
                }
                // Reached only by types that none of the checks above name, and result is still
                // empty here.
                return result;
            }
        }

        #endregion

        #region 便利関数

        /// <summary>
        /// Passes this row's itemOptJson and the keyword to SelectPurchaseHeroData.GetBonusData and
        /// returns its int result unchanged.
        /// </summary>
        public int GetBonusData(string keyword)
        {
            return SelectPurchaseHeroData.GetBonusData(itemOptJson, keyword);
        }

        #endregion
    }
}
