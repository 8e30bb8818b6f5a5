/*
 * Holds the two constant names used for exported battle data and for its version.
 */
using UnityEngine;

namespace Niku.Common
{
	public static class ExportFilenames
	{
		public const string BattleData = "niku_battledata";
		public const string BattleDataVersion = "niku_battledataversion";
	}
}
