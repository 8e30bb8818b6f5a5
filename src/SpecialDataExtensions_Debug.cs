/*
 * Debug text and test data for special entries. Two helpers format one entry, either as a list
 * line or as a full field dump. GetDummyDebugDataList makes eight rank and enemy variants from one
 * base entry. Each variant's value is scaled down from the base by rank.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Niku.Models.Data;

public static class SpecialDataExtensions_Debug
{
	/// <summary>
	/// Three lines: id with debug name, asset id with type and special type, then the per-rank
	/// values from GetValues.
	/// </summary>
	public static string GetDebugListText(this SpecialData thisValue)
	{
		return string.Format(
			"Id:{0} {1}\n" +
			"AssetId:{2} Type:{3}.{4}\n" +
			"{5}",
			thisValue.id, thisValue.debugName,
			thisValue.assetId, thisValue.type, thisValue.specialType,
			thisValue.GetValues()
		);
	}
	
	/// <summary>
	/// Looks up the non-enemy entry at ranks 1 to 4 for the same assetId and lists each value. The
	/// enemy flag of thisValue is not used.
	/// </summary>
	public static string GetValues(this SpecialData thisValue)
	{
		var assetId = thisValue.assetId;
		var sb = new StringBuilder();
		sb.Append("倍率 ");
		sb.Append("弱:" + SpecialData.GetDataByParams(assetId, 1, false).value + " ");
		sb.Append("中:" + SpecialData.GetDataByParams(assetId, 2, false).value + " ");
		sb.Append("強:" + SpecialData.GetDataByParams(assetId, 3, false).value + " ");
		sb.Append("特:" + SpecialData.GetDataByParams(assetId, 4, false).value + " ");
		
		return sb.ToString();
	}
	
	public static string GetDumpedText(this SpecialData thisValue)
	{
		var aData = thisValue;
		var sb = new StringBuilder();
		sb.Append("id=" + aData.id + " ");
		sb.Append("\n");
		sb.Append(aData.nameNoReturn + " ");
		sb.Append("\n");
		sb.Append("type=" + aData.type + "." + aData.specialType + " ");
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
		sb.Append("gaugeType=" + aData.gaugeType + " ");
		sb.Append("gaugeSpeed=" + aData.gaugeSpeed + " ");
		sb.Append("\n");
		sb.Append("addStatusType=" + aData.addStatusType + " ");
		sb.Append("Turn=" + aData.addStatusTurn + " ");
		sb.Append("Value=" + aData.addStatusValue + " ");
		return sb.ToString();
	}

	public static List<SpecialData> GetDummyDebugDataList(this SpecialData thisValue)
	{
		// Order is ranks 1 to 4 for the player side, then ranks 1 to 4 for the enemy side.
		return new List<SpecialData>() {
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
	/// Clones the base entry and gives the clone a rank-specific id, name, rank and value; the
	/// enemy flag only affects the id.
	/// </summary>
	static SpecialData GetDummyDebugData(this SpecialData thisValue, int rank, bool isEnemy)
	{
		var aData = new SpecialData();
		try {
			aData = thisValue.Clone<SpecialData>();
			aData.id = SpecialData.GetSpecialId(thisValue.assetId, rank, isEnemy);
			aData.name = thisValue.name + DebugDataHelper.GetRankString(rank);
			aData.rank = rank;
			// Value is scaled by 0.922 raised to (4 - rank) and truncated. From 1000, rank 4 keeps
			// 1000, rank 3 gets 922, rank 2 gets 850 and rank 1 gets 783.
			aData.value = (int)(thisValue.value * Math.Pow(0.922, 4 - rank));
			aData.isDebug = thisValue.isDebug;
		} catch {
			// nop.
		}
		// If a step throws, the exception is discarded and aData is returned as it stands: the
		// freshly constructed entry if Clone failed, otherwise the partly updated clone.
		return aData;
	}
}
