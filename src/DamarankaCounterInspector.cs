/*
 * Debug panel showing BattleSerifEffectManager's damarankaSuguruCounter beside
 * BattleValueData.damarankaSuguruNum, one per line.
 */
using Niku.Models.Data;

/// <summary>
/// 黙らんかカウンターを表示するクラス
/// </summary>
public class DamarankaCounterInspector : BattleDataInspector
{
	/// <summary>
	/// タイトル
	/// </summary>
	public override string title
	{
		get
		{
			return "黙らんかカウンター";
		}
	}

	/// <summary>
	/// 表示テキスト
	/// </summary>
	public override string configText
	{
		get
		{
			var text = string.Empty;

			// Empty text when no SeqBattle instance exists.
			if (SeqBattle.Instance != null)
			{
				text += "セリフ回数:" + BattleSerifEffectManager.Instance.damarankaSuguruCounter + "\n";
				text += "アタルが出てくる回数:" + BattleValueData.damarankaSuguruNum + "\n";
			}
			return text.ToString();
		}
	}
}
