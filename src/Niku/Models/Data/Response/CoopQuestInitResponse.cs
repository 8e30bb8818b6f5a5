/*
 * Coop quest init response whose constructor sets player to a new object and rounds and kizuna to
 * empty lists, so all three are non-null right after construction.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CoopQuestInitResponse : CoopQuestInitResponseGenerated {
		public CoopQuestInitResponse () {
			player = new PlayerNormalData ();
			rounds = new List<RoundData> ();
			kizuna = new List<DropKizunaData> ();
		}

	}


}
