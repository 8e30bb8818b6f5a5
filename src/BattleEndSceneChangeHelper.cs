/// <summary>
/// バトル終了後の遷移: the page the player goes to after a quest's result or give-up, shared by
/// the game and result pages. The battle's saved data is cleared and the battle menu group opens,
/// behind a black-out when transAnim is set.
/// </summary>
public static class BattleEndSceneChangeHelper
{
	public static void ChangeScene(bool transAnim)
	{
		SectionDataManager.instance.battleSectionData.ClearBattleData();
		if (transAnim)
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeGroupSceneWithBlackOut<BattleGroupScene>();
		}
		else
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeGroupScene<BattleGroupScene>();
		}
	}
}
