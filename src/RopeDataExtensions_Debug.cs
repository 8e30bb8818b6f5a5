/*
 * Builds a two-line text of a rope's id and name, which the debug rope picker shows in its
 * description label.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using Niku.Models.Data;

public static class RopeDataExtensions_Debug
{
	public static string GetDumpedText(this RopeData thisValue)
	{
		var aData = thisValue;
		var sb = new StringBuilder();
		sb.Append("id=" + aData.id + " ");
		sb.Append("\n");
		sb.Append(aData.name + " ");
		return sb.ToString();
	}
}
