/*
 * Pairs a master TagSpecialData entry with a list of equipment item ids and raises its value by
 * the special boost rates of that equipment. GetData looks up a static cache with a key from
 * ItemBoostedDataHelper.GetKey. On a miss it builds an instance by copying each field of the
 * master entry, including baseEvolutionHeroId and attribute, and caches it. The value property
 * stores the master number and multiplies it on each read by a rate that is summed from lazily
 * resolved equipment.
 */
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using Valtetec.Models.Data;

public class ItemBoostedTagSpecialData : TagSpecialData
{
    public List<int> equipmentItemIdList = new List<int>();
    private List<EquipmentItemData> _equipmentItemList;

    public ItemBoostedTagSpecialData(int tagSpecialId, List<int> equipmentItemIdList)
    {
        // The fields are copied from the master entry, and the caller's id list is copied too, so
        // later changes to that list do not affect the cached instance.
        TagSpecialData data = GetDataById(tagSpecialId);
        
        id = data.id;
        type = data.type;
        name = data.name;
        description = data.description;
        baseEvolutionHeroId = data.baseEvolutionHeroId;
        // This assignment goes through the overridden setter below, so base.value keeps the
        // unboosted master number.
        value = data.value;
        assetId = data.assetId;
        cutinEffect = data.cutinEffect;
        subCutinEffects = data.subCutinEffects;
        effectName = data.effectName;
        onomatopoeiaId = data.onomatopoeiaId;
        rank = data.rank;
        attribute = data.attribute;
        fallFlag = data.fallFlag;
        addStatusType = data.addStatusType;
        addStatusTurn = data.addStatusTurn;
        addStatusValue = data.addStatusValue;
        
        this.equipmentItemIdList.AddRange(equipmentItemIdList);
    }

    /// <summary>
    /// Static cache shared by every caller; entries stay until Clear, which
    /// ItemBoostedDataHelper.ClearCache also calls.
    /// </summary>
    private static Dictionary<string, ItemBoostedTagSpecialData> dataDict = new Dictionary<string, ItemBoostedTagSpecialData>();

    public static void Clear()
    {
        dataDict.Clear();
    }

    public static TagSpecialData GetData(int tagSpecialId, List<int> equipmentItemIdList)
    {
        TagSpecialData result = TagSpecialDataGenerated.Null;

        // A tag special id of 0 returns TagSpecialDataGenerated.Null and never touches the cache.
        if (tagSpecialId != 0)
        {
            string key = ItemBoostedDataHelper.GetKey(tagSpecialId, equipmentItemIdList);

            if (dataDict.ContainsKey(key))
            {
                result = dataDict[key];
            }
            else
            {
                ItemBoostedTagSpecialData data = new ItemBoostedTagSpecialData(tagSpecialId, equipmentItemIdList);
                // Keyed by data.key, built from the copied id; it matches the lookup key when the
                // master entry's id equals tagSpecialId.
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
    /// Each read returns the stored value times itemBoostRate, truncated: a stored 200 with rate
    /// 1.25 reads as 250.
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
            // Uses specialValueUpRateFloat, the same rate the SpecialData variant uses; one plus
            // the sum, so no equipment gives 1.
            return 1 + equipmentItemList.Sum(aData => aData.specialValueUpRateFloat);
        }
    }

    public override bool isEquipmentValueBoosted
    {
        // True only when the summed rates are above zero.
        get { return itemBoostRate > 1f; }
    }
}
