using System.Collections.Generic;
using System.Text;
using Niku.Models.Data;

public static class ComboDataExtensions_Debug
{
	/// <summary>
	/// Four variants of a generated combo, ranks 1 to 4, each under the id that
	/// ComboData.GetComboId gives that rank.
	/// </summary>
	public static List<ComboData> GetDummyDebugDataList(this ComboData thisValue)
	{
		var list = new List<ComboData>();
		for (int rank = 1; rank <= 4; rank++) {
			var aData = thisValue.Clone<ComboData>() ?? new ComboData();
			aData.id = ComboData.GetComboId(thisValue.id, thisValue.type, rank);
			aData.rank = rank;
			list.Add(aData);
		}
		return list;
	}

	/// <summary>
	/// Dump for the combo select window: id and name, then the values of its rank.
	/// </summary>
	public static string GetDumpedText(this ComboData thisValue)
	{
		var aData = thisValue;
		var sb = new StringBuilder();
		sb.Append("id=" + aData.id + " ");
		sb.Append("\n");
		sb.Append(aData.name + " ");
		sb.Append("\n");
		sb.Append("type=" + aData.type + " ");
		sb.Append("rank=" + aData.rank + " ");
		sb.Append("assetId=" + aData.assetId + " ");
		sb.Append("\n");
		sb.Append("valueA=" + aData.valueA + " ");
		sb.Append("valueB=" + aData.valueB + " ");
		sb.Append("\n");
		sb.Append("addStatusType=" + aData.addStatusType + " ");
		sb.Append("addStatusTurn=" + aData.addStatusTurn + " ");
		sb.Append("addStatusValue=" + aData.addStatusValue + " ");
		sb.Append("\n");
		sb.Append(aData.description);
		return sb.ToString();
	}
}
