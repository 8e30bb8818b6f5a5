/*
 * Maps quest categories to local notification types through a lazily built static dictionary, and
 * returns LocalNotificationType.None for any category without an entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Niku.Models.Data;

public static class QuestCategoryExtensions
{
    private static Dictionary<QuestData.Category, LocalNotificationType> _dict = null;
    private static Dictionary<QuestData.Category, LocalNotificationType> dict
    {
        get
        {
            // Built on first use with five entries; other categories stay unmapped.
            if (_dict == null)
            {
                _dict = new Dictionary<QuestData.Category, LocalNotificationType>();
                _dict[QuestData.Category.Moushu] = LocalNotificationType.Moushu;
                _dict[QuestData.Category.Kyushu] = LocalNotificationType.Kyushu;
                _dict[QuestData.Category.Gekishu] = LocalNotificationType.Gekishu;
                _dict[QuestData.Category.Iwao] = LocalNotificationType.Iwao;
                _dict[QuestData.Category.Natigron] = LocalNotificationType.Natigron;
            }
            return _dict;
        }
    }

    public static LocalNotificationType GetLocalNotificationType(this QuestData.Category thisValue)
    {
        var value = LocalNotificationType.None;
        // Unmapped categories fall back to None instead of the indexer throwing
        // KeyNotFoundException.
        if (dict.ContainsKey(thisValue))
        {
            value = dict[thisValue];
        }
        return value;
    }
}
