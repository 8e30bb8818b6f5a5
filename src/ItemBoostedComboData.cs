/*
 * Pairs a master ComboData entry with a list of equipment item ids and raises its attack by the
 * combo boost rates of that equipment. GetData is the entry point. It builds a key from the combo
 * id and the id list, returns the instance cached under that key in a static dictionary, or copies
 * the master entry's fields into a new instance and caches it. The boost rate is summed from
 * equipment items that are resolved lazily from the id list. ItemBoostedDataHelper.ClearCache
 * empties this cache along with the special-data caches.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public class ItemBoostedComboData : ComboData
{
    public List<int> equipmentItemIdList = new List<int>();
    private List<EquipmentItemData> _equipmentItemList;

    public ItemBoostedComboData(int comboId, List<int> equipmentItemIdList)
    {
        // Each field is copied from the master entry, so the overrides below work on the master
        // numbers. The caller's id list is copied too, so later changes to that list do not reach
        // this instance.
        ComboData data = GetDataById(comboId);
        
        id = data.id;
        name = data.name;
        description = data.description;
        type = data.type;
        valueA = data.valueA;
        valueB = data.valueB;
        rank = data.rank;
        assetId = data.assetId;
        attackType = data.attackType;
        icon = data.icon;
        addStatusType = data.addStatusType;
        addStatusTurn = data.addStatusTurn;
        addStatusValue = data.addStatusValue;
        
        this.equipmentItemIdList.AddRange(equipmentItemIdList);
    }

    /// <summary>
    /// Static cache shared by every caller and keyed by GetKey output; entries stay until Clear
    /// runs.
    /// </summary>
    private static Dictionary<string, ItemBoostedComboData> dataDict = new Dictionary<string, ItemBoostedComboData>();

    public static void Clear()
    {
        dataDict.Clear();
    }

    public static ComboData GetData(int comboId, List<int> equipmentItemIdList)
    {
        ComboData result = ComboDataGenerated.Null;

        // A combo id of 0 returns ComboDataGenerated.Null and never touches the cache.
        if (comboId != 0)
        {
            string key = ItemBoostedDataHelper.GetKey(comboId, equipmentItemIdList);

            if (dataDict.ContainsKey(key))
            {
                result = dataDict[key];
            }
            else
            {
                ItemBoostedComboData data = new ItemBoostedComboData(comboId, equipmentItemIdList);
                // Stored under data.key, which is built from the copied id; it matches the lookup
                // key when the master entry's id equals comboId.
                dataDict[data.key] = data;
                result = data;
            }
        }

        return result;
    }

    public List<EquipmentItemData> equipmentItemList
    {
        get
        {
            // Resolved only on first access; ids added to equipmentItemIdList afterwards are not
            // reflected.
            if (null == _equipmentItemList)
            {
                _equipmentItemList = new List<EquipmentItemData>();
                equipmentItemIdList.ForEach(aId =>
                    {
                        equipmentItemList.Add(EquipmentItemData.GetDataById(aId));
                    }
                );
            }

            return _equipmentItemList;
        }
    }

    public string key
    {
        get { return ItemBoostedDataHelper.GetKey(id, equipmentItemIdList); }
    }
    
    /// <summary>
    /// Scales the base attack by itemBoostRate and truncates the result, so a base of 7 with rate
    /// 1.5 gives 10.
    /// </summary>
    public override int GetAttack(int heroLevel)
    {
        return (int)(base.GetAttack(heroLevel) * itemBoostRate);
    }

    public float itemBoostRate
    {
        get
        {
            // One plus the sum of each item's combo rate: rates 0.25 and 0.5 give 1.75, and an
            // empty list gives exactly 1.
            return 1 + equipmentItemList.Sum(aData => aData.comboValueUpRateFloat);
        }
    }

    public override bool isEquipmentValueBoosted
    {
        // True only when the summed rates are above zero, so an instance with no equipment reports
        // false.
        get { return itemBoostRate > 1f; }
    }
}
