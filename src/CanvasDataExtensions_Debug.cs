/*
 * Builds a one-object text dump of a CanvasData as five lines: id, name, type with image and
 * pattern, the two frictions, then gimmick type and value.
 */
using System.Text;
using Niku.Models.Data;

public static class CanvasDataExtensions_Debug
{
	/// <summary>
	/// Dump for CanvasInspector: id and name, then the floor and gimmick values.
	/// </summary>
	public static string GetDumpedText(this CanvasData thisValue)
	{
		var aData = thisValue;
		var sb = new StringBuilder();
		sb.Append("id=" + aData.id + " ");
		sb.Append("\n");
		sb.Append(aData.name + " ");
		sb.Append("\n");
		sb.Append("type=" + aData.canvasType + " ");
		sb.Append("imageNumber=" + aData.imageNumber + " ");
		sb.Append("patternType=" + aData.patternType + " ");
		sb.Append("\n");
		sb.Append("friction=" + aData.friction + " ");
		sb.Append("knockbackFriction=" + aData.knockbackFriction + " ");
		sb.Append("\n");
		sb.Append("gimmickType=" + aData.gimmickTypeEnum + " ");
		sb.Append("gimmickValue=" + aData.gimmickValue + " ");
		// The gimmick line gets no closing newline, so the text ends with its value and a space.
		return sb.ToString();
	}
}
