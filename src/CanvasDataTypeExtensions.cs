/*
 * Groups canvas types into a volcano family and a rakurai family of five members each, and tests a
 * type by hash set membership.
 */
using System.Collections.Generic;
using Niku.Models.Data;

public static class CanvasDataTypeExtensions
{
	private static readonly HashSet<CanvasData.Type> VolcanoCanvasTypeSet = new HashSet<CanvasData.Type>
	{
		CanvasData.Type.Volcano,
		CanvasData.Type.VolcanoExplodeThreeTurns,
		CanvasData.Type.VolcanoExplodeFourTurns,
		CanvasData.Type.CenterVolcano3Turn,
		CanvasData.Type.CenterVolcano4Turn
	};

	private static readonly HashSet<CanvasData.Type> RakuraiCanvasTypeSet = new HashSet<CanvasData.Type>
	{
		CanvasData.Type.Rakurai,
		CanvasData.Type.RakuraiThreeTurns,
		CanvasData.Type.RakuraiFourTurns,
		CanvasData.Type.CenterRakurai3Turn,
		CanvasData.Type.CenterRakurai4Turn
	};

	/// <summary>
	/// Returns true for the base Rakurai type, its three- and four-turn variants and their center
	/// versions; any other type gives false.
	/// </summary>
	public static bool IsRakuraiCanvas(this CanvasData.Type thisValue)
	{
		return RakuraiCanvasTypeSet.Contains(thisValue);
	}

	public static bool isVolcanoCanvas(this CanvasData.Type thisValue)
	{
		return VolcanoCanvasTypeSet.Contains(thisValue);
	}
}
