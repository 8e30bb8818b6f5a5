/*
 * Debug text and test data for tag-special entries. Every lookup and id carries the entry's isMain
 * flag. Two helpers format one entry as a list line or a field dump. GetDummyDebugDataList makes
 * eight rank and enemy variants whose values are scaled down from the base by rank.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Niku.Models.Data;

public static class TagSpecialDataExtensions_Debug
{
	/// <summary>
	/// Three lines: id with debug name, asset id with type and tag-special type, then the per-rank
	/// values.
	/// </summary>
	public static string GetDebugListText(this TagSpecialData thisValue)
	{
		return string.Format(
			"Id:{0} {1}\n" +
			"AssetId:{2} Type:{3}.{4}\n" +
			"{5}",
			thisValue.id, thisValue.debugName,
			thisValue.assetId, thisValue.type, thisValue.tagSpecialType,
			thisValue.GetValues()
		);
	}
	
	/// <summary>
	/// Looks up the non-enemy entries at ranks 1 to 4 with the same assetId and isMain; the enemy
	/// flag of thisValue is ignored.
	/// </summary>
	public static string GetValues(this TagSpecialData thisValue)
	{
		var assetId = thisValue.assetId;
		var sb = new StringBuilder();
		sb.Append("倍率 ");
		sb.Append("弱:" + TagSpecialData.GetDataByParams(assetId, thisValue.isMain, 1, false).value + " ");
		sb.Append("中:" + TagSpecialData.GetDataByParams(assetId, thisValue.isMain, 2, false).value + " ");
		sb.Append("強:" + TagSpecialData.GetDataByParams(assetId, thisValue.isMain, 3, false).value + " ");
		sb.Append("特:" + TagSpecialData.GetDataByParams(assetId, thisValue.isMain, 4, false).value + " ");
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Same layout as the special dump, with an isMain line added and no gauge fields.
	/// </summary>
	public static string GetDumpedText(this TagSpecialData thisValue)
	{
		var aData = thisValue;
		var sb = new StringBuilder();
		sb.Append("id=" + aData.id + " ");
		sb.Append("\n");
		sb.Append(aData.nameNoReturn + " ");
		sb.Append("\n");
		sb.Append("type=" + aData.type + "." + aData.tagSpecialType + " ");
		sb.Append("\n");
		sb.Append("isMain=" + aData.isMain);
		sb.Append("\n");
		sb.Append("effectName=" + aData.effectName + " ");
		sb.Append("\n");
		sb.Append("cutinEffect=" + aData.cutinEffect + " ");
		sb.Append("subCutinEffects=" + aData.subCutinEffects + " ");
		sb.Append("\n");
		sb.Append("onomatopoeiaId=" + aData.onomatopoeiaId + " ");
		sb.Append("fallFlag=" + aData.fallFlag + " ");
		sb.Append("\n");
		sb.Append("rank=" + aData.rank + " ");
		sb.Append("value=" + aData.value + " ");
		sb.Append("\n");
		sb.Append("addStatusType=" + aData.addStatusType + " ");
		sb.Append("Turn=" + aData.addStatusTurn + " ");
		sb.Append("Value=" + aData.addStatusValue + " ");
		return sb.ToString();
	}

	public static List<TagSpecialData> GetDummyDebugDataList(this TagSpecialData thisValue)
	{
		// Ranks 1 to 4 for the player side come first, then ranks 1 to 4 for the enemy side.
		return new List<TagSpecialData>() {
			thisValue.GetDummyDebugData(1, false),
			thisValue.GetDummyDebugData(2, false),
			thisValue.GetDummyDebugData(3, false),
			thisValue.GetDummyDebugData(4, false),
			thisValue.GetDummyDebugData(1, true),
			thisValue.GetDummyDebugData(2, true),
			thisValue.GetDummyDebugData(3, true),
			thisValue.GetDummyDebugData(4, true),
		};
	}
	
	/// <summary>
	/// Clones the base entry and sets a new id, rank-suffixed name, rank and scaled value; isMain
	/// and the enemy flag feed only into the id.
	/// </summary>
	static TagSpecialData GetDummyDebugData(this TagSpecialData thisValue, int rank, bool isEnemy)
	{
		var aData = new TagSpecialData();
		try {
			aData = thisValue.Clone<TagSpecialData>();
			aData.id = TagSpecialData.GetTagSpecialId(thisValue.assetId, thisValue.isMain, rank, isEnemy, true);
			aData.name = thisValue.name + DebugDataHelper.GetRankString(rank);
			aData.rank = rank;
			// Scaled by 0.922 raised to (4 - rank) and truncated to int. A base of 500 gives 500
			// at rank 4, 461 at rank 3, 425 at rank 2 and 391 at rank 1.
			aData.value = (int)(thisValue.value * Math.Pow(0.922, 4 - rank));
			aData.isDebug = thisValue.isDebug;
		} catch {
			// nop.
		}
		// A thrown exception is swallowed, so the result is either the new empty TagSpecialData or
		// a clone updated up to the failing step.
		return aData;
	}
}
