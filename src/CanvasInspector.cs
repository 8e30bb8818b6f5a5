/*
 * Builds a debug panel listing each round in battleSectionData as its round number, then that
 * round's canvas dump, then a blank line.
 */
using System.Text;
using Niku.Models.Data;

/// <summary>
/// キャンバス表示クラス
/// </summary>
public class CanvasInspector : BattleDataInspector
{
	/// <summary>
	/// タイトル
	/// </summary>
	public override string title
	{
		get
		{
			return "キャンバス情報";
		}
	}

	/// <summary>
	/// 表示テキスト
	/// </summary>
	public override string configText
	{
		get
		{
			var result = new StringBuilder();

			// A null round list gives empty text.
			if (battleSectionData.roundDataList != null)
			{
				battleSectionData.roundDataList.ForEach(aRoundData =>
				{
					result.Append("ラウンド" + aRoundData.roundNo + "\n");
					result.Append(aRoundData.canvasData.GetDumpedText() + "\n\n");
				});
			}

			return result.ToString();
		}
	}
}
