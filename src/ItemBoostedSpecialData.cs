/*
 * Pairs a master SpecialData entry with a list of equipment item ids and raises its value by the
 * special boost rates of that equipment. GetData builds a key from the special id and the id list
 * through ItemBoostedDataHelper.GetKey. It returns the instance cached under that key, or copies
 * the master entry's fields into a new instance and caches it. Reads of value pass through an
 * override that multiplies the stored master value by a rate. That rate is summed from equipment
 * resolved lazily from the id list.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using Valtetec.Models.Data;

public class ItemBoostedSpecialData : SpecialData
{
    public List<int> equipmentItemIdList = new List<int>();
    private List<EquipmentItemData> _equipmentItemList;

    public ItemBoostedSpecialData(int specialId, List<int> equipmentItemIdList)
    {
        // Each field is copied from the master entry; the caller's id list is also copied, so
        // later changes to that list do not reach this instance.
        SpecialData data = GetDataById(specialId);
        
        id = data.id;
        type = data.type;
        name = data.name;
        description = data.description;
        // This assignment goes through the overridden setter, so base.value holds the unboosted
        // master number.
        value = data.value;
        assetId = data.assetId;
        cutinEffect = data.cutinEffect;
        subCutinEffects = data.subCutinEffects;
        effectName = data.effectName;
        onomatopoeiaId = data.onomatopoeiaId;
        rank = data.rank;
        fallFlag = data.fallFlag;
        gaugeType = data.gaugeType;
        gaugeSpeed = data.gaugeSpeed;
        addStatusType = data.addStatusType;
        addStatusTurn = data.addStatusTurn;
        addStatusValue = data.addStatusValue;
        
        this.equipmentItemIdList.AddRange(equipmentItemIdList);
    }

    /// <summary>
    /// Static cache shared by every caller and keyed by GetKey output; it is emptied only by Clear.
    /// </summary>
    private static Dictionary<string, ItemBoostedSpecialData> dataDict = new Dictionary<string, ItemBoostedSpecialData>();

    public static void Clear()
    {
        dataDict.Clear();
    }

    public static SpecialData GetData(int specialId, List<int> equipmentItemIdList)
    {
        SpecialData result = SpecialDataGenerated.Null;

        // A special id of 0 returns SpecialDataGenerated.Null and never touches the cache.
        if (specialId != 0)
        {
            string key = ItemBoostedDataHelper.GetKey(specialId, equipmentItemIdList);

            if (dataDict.ContainsKey(key))
            {
                result = dataDict[key];
            }
            else
            {
                ItemBoostedSpecialData data = new ItemBoostedSpecialData(specialId, equipmentItemIdList);
                // Keyed by data.key, built from the copied id; it equals the lookup key when the
                // master entry's id equals specialId.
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
            // Built once on first access; later edits to equipmentItemIdList are not picked up.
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
    /// Every read multiplies the stored value by itemBoostRate and truncates it: a stored 200 with
    /// rate 1.25 reads as 250, and a stored 7 with rate 1.5 reads as 10.
    /// </summary>
    public override int value
    {
        get
        {
            return (int)(base.value * itemBoostRate);
        }
        set
        {
            base.value = value;
        }
    }

    public float itemBoostRate
    {
        get
        {
            // One plus the sum of each item's special rate; with no equipment the rate is exactly
            // 1, so value reads unchanged.
            return 1 + equipmentItemList.Sum(aData => aData.specialValueUpRateFloat);
        }
    }

    public override bool isEquipmentValueBoosted
    {
        // True only when the summed rates are above zero.
        get { return itemBoostRate > 1f; }
    }
}
