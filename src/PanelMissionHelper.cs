using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using Valtetec.Service;
using UnityEngine;

/// <summary>
/// The meat challenge (panel missions): panels of nine missions, played one panel after another. The panel
/// shown now, the missions whose clear has been shown, and whether the first-visit message was seen are kept
/// in the player prefs; which missions are cleared comes from the server (PlayerPanelMissionData).
/// </summary>
public static class PanelMissionHelper
{
	private const string ShownPanelIdKey = "niku_panel_mission_shown_panel_id";
	private const string ShownMissionIdsKey = "niku_panel_mission_shown_mission_ids";
	private const string FirstTimeViewKey = "niku_panel_mission_first_time_view";
	private const string NewPanelPopupIdKey = "niku_panel_mission_new_panel_popup_id";
	private const string BackgroundTextureNameFormat = "bg_challenge_{0}";

	/// <summary>Set when the player has just signed up, so the prefs of an earlier player are reset.</summary>
	public static bool isFirstTimeLogin = false;

	/// <summary>The challenge is open when the master data holds panels.</summary>
	public static bool isPanelMissionEnabled
	{
		get { return PanelData.GetDataList().Count > 0; }
	}

	public static int lastPanelID
	{
		get { return PanelData.GetDataList().Select(aPanel => aPanel.id).DefaultIfEmpty(0).Max(); }
	}

	/// <summary>The panel being played (1-based); one past the last panel once all are cleared.</summary>
	public static int savedShownPanelID
	{
		get { return PlayerPrefsX.GetInt(ShownPanelIdKey, 1); }
		set { PlayerPrefsX.SetIntAndSave(ShownPanelIdKey, value); }
	}

	public static int currentPanelId
	{
		get { return Mathf.Min(savedShownPanelID, lastPanelID); }
	}

	public static bool isAllChallangeCleared
	{
		get { return savedShownPanelID > lastPanelID; }
	}

	/// <summary>The ids of the missions whose clear has been shown on the reward page.</summary>
	public static List<int> playerMissionIdPlayerPrefsList
	{
		get { return PlayerPrefsX.GetIntList(ShownMissionIdsKey, new List<int>()); }
		set { PlayerPrefsX.SetIntListAndSave(ShownMissionIdsKey, value); }
	}

	public static bool isFirstTimeView
	{
		get { return PlayerPrefsX.GetBool(FirstTimeViewKey, true); }
		set { PlayerPrefsX.SetBoolAndSave(FirstTimeViewKey, value); }
	}

	/// <summary>The missions of the panel being played.</summary>
	public static List<PanelMissionData> shownPanelMission
	{
		get { return PanelMissionData.GetMissionsByPanelID(currentPanelId); }
	}

	/// <summary>Whether a mission of the panel being played was cleared and its clear not shown yet.</summary>
	public static bool isShowPanelMissionRewardScene
	{
		get
		{
			if (!isPanelMissionEnabled || isAllChallangeCleared) { return false; }
			var shownIds = playerMissionIdPlayerPrefsList;
			return PlayerPanelMissionData.GetCurrentDataList().Any(aData => !shownIds.Contains(aData.panelMissionId));
		}
	}

	/// <summary>True once for each panel after the first that opens; reading it marks the panel as announced.</summary>
	public static bool isNeedToShowNewPanelMissionPopup
	{
		get
		{
			if (!isPanelMissionEnabled || isAllChallangeCleared) { return false; }
			int panelId = currentPanelId;
			bool result = PlayerPrefsX.GetInt(NewPanelPopupIdKey, 1) < panelId;
			PlayerPrefsX.SetIntAndSave(NewPanelPopupIdKey, panelId);
			return result;
		}
	}

	/// <summary>Starts the challenge over for a new player.</summary>
	public static void SetPlayerPrefsToDefault()
	{
		isFirstTimeLogin = false;
		savedShownPanelID = 1;
		playerMissionIdPlayerPrefsList = new List<int>();
		isFirstTimeView = true;
		PlayerPrefsX.SetIntAndSave(NewPanelPopupIdKey, 1);
	}

	/// <summary>Tells the server that the player did what the panel mission asks, unless it is cleared already.</summary>
	public static void RequestPanelMissionAchieve(int panelMissionId)
	{
		if (!isPanelMissionEnabled) { return; }
		if (!PlayerPanelMissionData.GetDataByPanelMissionId(panelMissionId).isNull) { return; }
		MypageServiceGenerated.New().PanelMissionAchieve(panelMissionId, response => { });
	}

	public static string GetBackgroundSpriteNameByID(int panelID)
	{
		return BackgroundTextureNameFormat;
	}

	public static Color GetMissionTextColorByID(int panelID)
	{
		return Color.black;
	}

	/// <summary>The title of the mission in the given slot (1 to 9) of the panel.</summary>
	public static string GetMissionTextStringByID(int panelID, int missionId)
	{
		var missions = PanelMissionData.GetMissionsByPanelID(panelID);
		return missionId >= 1 && missionId <= missions.Count ? missions[missionId - 1].title : string.Empty;
	}

	public static string GetPanelOmedetouSerifu(int panelID)
	{
		return string.Format("パネル{0}のチャレンジを\nすべてクリアしました！\nおめでとうございます！", panelID);
	}

	public static string GetPanelToTheNextPanelSerifu(int panelID)
	{
		return string.Format("次はパネル{0}に\n挑戦してみましょう！", panelID + 1);
	}
}
