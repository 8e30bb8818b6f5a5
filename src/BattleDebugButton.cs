/*
 * Debug buttons for normal, tag and combo battles. Two private helpers switch battle debug mode:
 * one resumes the battle sequence, stores the debug data and enables debug; the other clears the
 * debug data, resumes and disables debug.
 */
using UnityEngine;

public class BattleDebugButton : MonoBehaviour 
{

    #region 通常バトルDEBUG
    public void OnClickBattleDebugMenuButton()
    {
    }
        
    public void OnClickSpecialDebugButton()
    {
    }
    #endregion

    #region タグバトルDEBUG
    public void OnClickTagSpecialDebugButton()
    {
    }
    #endregion

    #region コンボバトルDEBUG
    public void OnClickComboDebugButton()
    {
    }
	#endregion

	#region UI

	/// <summary>
	/// DEBUGモード開始
	/// </summary>
	/// <param name="debugData">
	/// デバッグデータ
	/// </param>
    private void StartDebugMode(object debugData)
    {
		SeqBattle.Instance.Resume();
		// The debug data is stored before EnableBattleDebug runs, so it is already in place when
		// debug is switched on.
		BattleDebug.SetDebugData(debugData);
		SeqBattle.Instance.EnableBattleDebug();
    }

	/// <summary>
	/// DEBUGモード終了
	/// </summary>
	private void EndDebugMode()
    {
		BattleDebug.ClearDebugMode();
		SeqBattle.Instance.Resume();
		SeqBattle.Instance.DisableBattleDebug();
    }
    #endregion


}
