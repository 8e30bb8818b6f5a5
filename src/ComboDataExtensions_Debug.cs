using System.Collections.Generic;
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
}
