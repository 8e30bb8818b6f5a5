/*
 * Reward entry holding an item id, item type, amount and option JSON, plus display helpers. The
 * integer itemType is cast to ItemType, and that enum drives every accessor. The hero, material
 * and medal getters look up their master record by itemId only when the type matches, and
 * otherwise return that class's Null value. name, description and iconSpriteName each branch on
 * the type to build label text or a sprite name.
 */
using System;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class RewardData : RewardDataGenerated
    {
        public RewardData ()
        {
        }

        /// <summary>
        /// Stores the values as given; itemOptJson is kept as raw text and is not parsed here.
        /// </summary>
        public RewardData (int itemId, int itemType, int itemAmount, string itemOptJson)
        {
            this.itemId = itemId;
            this.itemType = itemType;
            this.itemAmount = itemAmount;
            this.itemOptJson = itemOptJson;
        }
        
        /// <summary>
        /// This is a plain cast. An int with no matching ItemType falls to the last else in name
        /// and description and gets an empty icon name.
        /// </summary>
        public ItemType itemTypeEnum {
            get {
                return (ItemType)itemType;
            }
        }

        /// <summary>
        /// The master lookup runs again on every read; nothing is cached.
        /// </summary>
        public HeroData heroData {
            get {
                bool isHero = itemTypeEnum == ItemType.Hero;
                return isHero ? HeroData.GetDataById (this.itemId) : Niku.Models.Data.HeroData.Null;
            }
        }

        public MaterialData materialData {
            get {
                bool isMaterial = itemTypeEnum == ItemType.Material;
                return isMaterial ? MaterialData.GetDataById (this.itemId) : Niku.Models.Data.MaterialData.Null;
            }
        }

        public MedalData medalData {
            get {
                bool isMedal = itemTypeEnum == ItemType.Medal;
                return isMedal ? MedalData.GetDataById (this.itemId) : Niku.Models.Data.MedalData.Null;
            }
        }

        public string name {
            get {
                string name = string.Empty;
                // The name comes from the hero or material record, or the ticket name lookup. For
                // every other type, including Money and ServiceGacha, it is the type's generic
                // name from ItemTypeExtension.
                if (itemTypeEnum == ItemType.Hero) {
                    name = heroData.name;

                } else if (itemTypeEnum == ItemType.Material) {
                    name = materialData.name;

                } else if (itemTypeEnum == ItemType.Ticket) {
                    name = TicketData.GetNameById (itemId);
                } else {
                    name = ItemTypeExtension.GetName (itemTypeEnum);
                }

                return name;
            }
        }

        public string description {
            get {
                string desc = string.Empty;

                // 名前
                desc = desc + name + " ";

                // There are three layouts. Money builds name, a space, the unit and then the
                // amount with no gap, for example name, space, unit, 500. Types other than Money
                // and ServiceGacha build name, amount and unit, each followed by a space.
                if (itemTypeEnum == ItemType.Money) {
                    desc += ItemTypeExtension.GetUnit (itemTypeEnum);
                    desc += itemAmount;

                } else if (itemTypeEnum == ItemType.ServiceGacha) {
                    // This assignment replaces the name prefix built above with the gacha ticket's
                    // own name. Amount and unit are then appended with no separators.
                    desc = GachaTicketData.GetDataById (itemId).name;
                    desc += itemAmount;
                    desc += ItemTypeExtension.GetUnit (itemTypeEnum);

                } else {
                    // 数量
                    desc = desc + itemAmount + " ";
                    // 単位
                    desc += ItemTypeExtension.GetUnit (itemTypeEnum);
                }

                return desc;
            }
        }

        public string iconSpriteName {
            get {
                string icon = string.Empty;
                // None, Hero and Material, and any type not listed below, return an empty string.
                if (itemTypeEnum == ItemType.None) {
                    icon = string.Empty;

                } else if (itemTypeEnum == ItemType.Money) {
                    icon = "icn_money";
                    
                } else if (itemTypeEnum == ItemType.Hero) {
                    icon = string.Empty;

                } else if (itemTypeEnum == ItemType.Material) {
                    icon = string.Empty;

                } else if (itemTypeEnum == ItemType.Crystal) {
                    icon = "icn_chojindama";

                } else if (itemTypeEnum == ItemType.FriendPt) {
                    icon = "icn_friendPt";

                } else if (itemTypeEnum == ItemType.Ticket) {
                    icon = "icn_battleticket";

                } else if (itemTypeEnum == ItemType.ServiceGacha) {
                    icon = "icn_serviceGacha";

                } else if (itemTypeEnum == ItemType.KPoint) {
                    icon = "icn_kpoint";

                } else if (itemTypeEnum == ItemType.ReturnMatchPoint) {
                    icon = "icn_ticket";
                }

                return icon;
            }
        }

        /// <summary>
        ///  始末書報酬かどうか
        /// 　ReviewRateViewで使う
        /// </summary>
        public bool isKpointItem {
            get {
                return itemTypeEnum == ItemType.KPoint;
            }
        }
    }
}
