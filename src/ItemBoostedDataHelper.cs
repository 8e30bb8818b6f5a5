/*
 * Builds the cache key shared by the three item-boosted data classes and clears all three of their
 * caches in one call.
 */
using System.Collections.Generic;
using System.Text;
using Niku.Models.Data;

public class ItemBoostedDataHelper : ComboData
{
    public static string GetKey(int dataId, List<int> equipmentItemIdList)
    {
        StringBuilder result = new StringBuilder();
        
        // The key is the id and an underscore, followed by each equipment id with a trailing dash.
        // Id 12 with [3, 5] gives "12_3-5-", an empty list gives "12_", and [5, 3] gives a
        // different key.
        result.Append(dataId).Append("_");

        equipmentItemIdList.ForEach(aVal =>
            {
                result.Append(aVal).Append("-");
            }
        );

        return result.ToString();
    }

    public static void ClearCache()
    {
        ItemBoostedComboData.Clear();
        ItemBoostedSpecialData.Clear();
        ItemBoostedTagSpecialData.Clear();
    }
}
