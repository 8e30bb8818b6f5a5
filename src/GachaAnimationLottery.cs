/*
 * Draws the random outcomes for gacha animation effects: which decision effect to show and whether
 * a rank-up plays. Each property builds a new weighted lottery from BattleValueData rates on every
 * access, treating the rates as percents of 100.
 */
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;

public class GachaAnimationLottery {

	// ==== getter/setter ===============================

	private static WeightedLottery<GachaDrawResponse.DecisionEffect> gachaDefinitelyLottery {
		get {
			var l = new WeightedLottery<GachaDrawResponse.DecisionEffect>();
			l.Add(GachaDrawResponse.DecisionEffect.Cutin, BattleValueData.gachaDefinitelyCutinRate);
			l.Add(GachaDrawResponse.DecisionEffect.Mantle, BattleValueData.gachaDefinitelyRate);
			// None gets what is left of 100; e.g. a cut-in rate of 5 and a mantle rate of 10 leave
			// None 85.
			l.Add(GachaDrawResponse.DecisionEffect.None, 100 - BattleValueData.gachaDefinitelyRate - BattleValueData.gachaDefinitelyCutinRate);
			return l;
		}
	}

	private static WeightedLottery<bool> gachaRankupLottery {
		get {
			var l = new WeightedLottery<bool>();
			l.Add(true, BattleValueData.gachaRankupRate);
			l.Add(false, 100 - BattleValueData.gachaRankupRate);
			return l;
		}
	}

	// ==== メソッド =================================

	/// <summary>
	/// ガチャ成定時演出が出るかどうかを抽選する
	/// </summary>
	public static GachaDrawResponse.DecisionEffect DrawGachaDefinitely() {
		var result = gachaDefinitelyLottery.Draw();
		DebugScreen.LogWarning("GachaAnimationLottery#DrawGachaDefinitely result : " + result.ToString());
		return result;
	}
	
	public static bool DrawGachaRankup() {
		return gachaRankupLottery.Draw();
	}
	
}
