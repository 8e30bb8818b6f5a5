using System;
using UnityEngine;
using Beltelio;
using System.Collections.Generic;

/// <summary>
/// Produces the debug text for the PVP session. If the section data or its session is missing,
/// configText shows a red notice and the last recorded disconnect cause instead of calling
/// DebugPvpSession.
/// </summary>
public class PvpSessionInspector : NikuDataInspector
{
	/// <summary>
	/// Flipped each time the battle dump is built while an event sync is in progress, so the
	/// SYNCING banner alternates between plain and green on successive refreshes.
	/// </summary>
	private static bool _flipFlag;

	/// <summary>
	/// "N/A" serves as the unset marker: SetDisconnectCause only stores a new cause while this
	/// still equals "N/A".
	/// </summary>
	internal static string _lastDisconnectCause = "N/A";

	public override string title {
		get {
			return "PVP Session";
		}
	}

	public override string configText {
		get {
			// Both checks are needed because _pvpSession and everything built on it dereference
			// these objects without checking for null.
			if (SectionDataManager.instance.pvpSectionData != null && SectionDataManager.instance.pvpSectionData.pvpSession != null) {
				return DebugPvpSession();
			}
			return "[FF0000]Uninitialized or destroyed[-]\nLast disconnect cause : " + _lastDisconnectCause;
		}
	}

	/// <summary>
	/// Keeps only the first cause after a reset. For example, "A" then "B" leaves "A"; a null or
	/// empty cause resets to "N/A", after which "B" is stored.
	/// </summary>
	internal static void SetDisconnectCause(string cause)
	{
		if (string.IsNullOrEmpty(cause))
		{
			_lastDisconnectCause = "N/A";
		}
		else if (_lastDisconnectCause == "N/A")
		{
			_lastDisconnectCause = cause;
		}
	}

	/// <summary>
	/// Each of these Photon accessors returns null when the one before it is null: client, then
	/// room, then players.
	/// </summary>
	private InternalLoadBalancingClient _photonInstance {
		get {
			return (!(_pvpSession != null)) ? null : _pvpSession._client;
		}
	}

	private ExitGames.Client.Photon.LoadBalancing.Room _photonRoom {
		get {
			return (!(_photonInstance != null)) ? null : _photonInstance.CurrentRoom;
		}
	}

	private Dictionary<int, ExitGames.Client.Photon.LoadBalancing.Player> _photonPlayers {
		get {
			return (!(_photonRoom != null)) ? null : _photonRoom.Players;
		}
	}

	/// <summary>
	/// Has no null check of its own, so it is only safe after the check in configText has passed.
	/// </summary>
	private PvpSession _pvpSession {
		get {
			return SectionDataManager.instance.pvpSectionData.pvpSession;
		}
	}

	private SeqBattle _seqBattle {
		get {
			return SeqBattle.Instance;
		}
	}

	private PVPEnemyMatchPageScene _pvpEnemyMatchScene {
		get {
			return Singleton<SceneManager>.Instance.GetScene<PVPEnemyMatchPageScene>();
		}
	}

	/// <summary>
	/// Writes the session and Photon lines first, then a section chosen by sessionState. Any other
	/// state adds nothing after the separator.
	/// </summary>
	private string DebugPvpSession()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append("・Pvp state = ").AppendLine(_pvpSession.sessionState.ToString());
		DebugPhotonState(sb);
		sb.AppendLine("---------");
		switch (_pvpSession.sessionState)
		{
		case PvpSession.SessionStates.TagMatch:
			DebugPvpTagMatchingSession(sb);
			break;
		case PvpSession.SessionStates.EnemyMatch:
			DebugPvpEnemyMatchingSession(sb);
			break;
		case PvpSession.SessionStates.SoloEnemyMatch:
			DebugPvpSoloEnemyMatchingSession(sb);
			break;
		case PvpSession.SessionStates.Battle:
			DebugPvpBattleSession(sb);
			break;
		}
		return sb.ToString();
	}

	private void DebugPhotonState(System.Text.StringBuilder sb)
	{
		sb.Append("・Photon state = ").Append((object)_pvpSession.State).AppendLine();
		sb.Append("・Photon room id = ").Append((_photonRoom != null) ? _photonRoom.Name : "-").AppendLine();
		sb.Append("・Photon id = ").Append(_photonInstance.LocalPlayer.ID).AppendLine();
		sb.Append("・Player count = ").Append((_photonPlayers == null) ? "-" : _photonPlayers.Count.ToString()).AppendLine();
		if (_photonPlayers != null)
		{
			foreach (KeyValuePair<int, ExitGames.Client.Photon.LoadBalancing.Player> photonPlayer in _photonPlayers)
			{
				bool isHost = photonPlayer.Value.IsMasterClient;
				bool isSelf = photonPlayer.Value.IsLocal;
				bool isInactive = photonPlayer.Value.IsInactive;
				int photonID = photonPlayer.Key;
				// Pairs the Photon player key with the PvpPlayer that has the same photonId. With
				// no match, the name is shown as "-".
				PvpPlayer playerData = this._pvpSession.playerDeck.battlePlayers.Find((PvpPlayer player) => player.photonId == photonID);
				string name = (playerData == null) ? "-" : playerData.playerHelperData.name;
				// Inactive players are greyed with [AAAAAA]. Each colour tag is closed by "[-]",
				// so a line reads like "[FFFFFF]ⓗID = 2-name[-]".
				sb.Append((!isInactive) ? "[FFFFFF]" : "[AAAAAA]").Append(GetPlayerStatusSymbol(isHost, isSelf)).Append("ID = ")
					.Append(photonID)
					.Append("-")
					.Append(name)
					.AppendLine("[-]");
			}
		}
	}

	/// <summary>
	/// The TagMatch state adds no extra lines.
	/// </summary>
	private void DebugPvpTagMatchingSession(System.Text.StringBuilder sb)
	{
	}

	private void DebugPvpEnemyMatchingSession(System.Text.StringBuilder sb)
	{
		if (!(_pvpEnemyMatchScene == null))
		{
			if (_pvpEnemyMatchScene.enemyMatchPhotonBackend != null)
			{
				float retryTimeDuration = _pvpEnemyMatchScene.enemyMatchPhotonBackend.retryTimeDuration;
				float waitAllPlayerTimeDuration = _pvpEnemyMatchScene.enemyMatchPhotonBackend.waitAllPlayerTimeDuration;
				// A timer that is zero or negative is shown as "-" rather than its value.
				sb.Append("・Retry Enemy Timer = ").AppendLine((!(retryTimeDuration > 0f)) ? "-" : retryTimeDuration.ToString());
				sb.Append("・Wait All Player Timer = ").AppendLine((!(waitAllPlayerTimeDuration > 0f)) ? "-" : waitAllPlayerTimeDuration.ToString());
			}
		}
	}

	private void DebugPvpSoloEnemyMatchingSession(System.Text.StringBuilder sb)
	{
		if (!(_pvpEnemyMatchScene == null) && _pvpEnemyMatchScene.soloEnemyMatchPhotonBackend != null)
		{
			float retryTimeDuration = _pvpEnemyMatchScene.soloEnemyMatchPhotonBackend.retryTimeDuration;
			sb.Append("・Retry Solo Enemy Timer = ").AppendLine((!(retryTimeDuration > 0f)) ? "-" : retryTimeDuration.ToString());
		}
	}

	private void DebugPvpBattleSession(System.Text.StringBuilder sb)
	{
		sb.Append("・Session state = ").AppendLine((!(_seqBattle != null)) ? "N/A" : _seqBattle.K_SessionState.ToString());
		sb.Append("・Sync count = ").AppendLine(_pvpSession.syncCount.ToString());
		sb.Append("・Random seed = ").AppendLine(NikuMath.G_SeedLogic.ToString());
		// Loops over initialBattlePlayers, so players who have left battlePlayers are still
		// listed. They are marked as kicked if _kickedTimeoutPlayers names a kicker, and as
		// disconnected otherwise.
		foreach (PvpPlayer initialBattlePlayer in _pvpSession.playerDeck.initialBattlePlayers)
		{
			bool isCurrentlyBattling = _pvpSession.playerDeck.battlePlayers.Contains(initialBattlePlayer);
			bool isHost = initialBattlePlayer.isHost;
			// True when this player owns the hero in pvpHeroList at the phase ID from RingStatus.
			// Such a player is highlighted in green below.
			bool isInStamina = RingStatus.Instance != null && _pvpSession.playerDeck.pvpHeroList[RingStatus.Instance.G_PhaseID].battlePlayer == initialBattlePlayer;
			bool isSelf = initialBattlePlayer.isSelf;
			string name = initialBattlePlayer.playerHelperData.name;
			string playerInfo = "P" + initialBattlePlayer.playerIndex + " [" + initialBattlePlayer.photonId + "-" + name + "]";
			if (!isCurrentlyBattling)
			{
				PvpPlayer kickerPlayer = null;
				_pvpSession._kickedTimeoutPlayers.TryGetValue(initialBattlePlayer, out kickerPlayer);
				if (kickerPlayer == null)
				{
					sb.Append("・").Append(playerInfo).AppendLine(" = [FF0000]DISCONNECTED[-]");
				}
				else
				{
					sb.Append("・").Append(playerInfo).AppendLine(" = [FF0000]KICKED BY P" + kickerPlayer.playerIndex + "[-]");
				}
			}
			else
			{
				playerInfo = GetPlayerStatusSymbol(isHost, isSelf) + playerInfo;
				if (isInStamina)
				{
					playerInfo = "[00FF00]" + playerInfo + "[-]";
				}
				// Adds the ready flag and the raw _readyNextTurnTimestamp value.
				playerInfo += " = " + (initialBattlePlayer.isReadyToNextTurn ? "[00FF00]READY[-]" : "WAITING") + " " + initialBattlePlayer._readyNextTurnTimestamp;
				sb.AppendLine(playerInfo);
			}
		}
		if (_pvpSession._isSyncingEvent)
		{
			_flipFlag = !_flipFlag;
			sb.AppendLine((!_flipFlag) ? "---SYNCING---" : "[00FF00]---SYNCING---[-]");
		}
		else
		{
			sb.AppendLine("---------");
		}
		sb.Append("・IsSyncState = ").AppendLine(_pvpSession._isSyncingState.ToString());
		sb.Append("・IsTimerStarted = ").AppendLine(_pvpSession._isSyncTimeoutTimerStarted.ToString());
		sb.Append("・ElapsedTime = ").AppendLine(_pvpSession._elapsedSyncTime.ToString());
		sb.Append("・SyncRetryCount = ").AppendLine(_pvpSession._currentTurnFinishRetryCount.ToString());
		sb.Append("・ElapsedRetryTime = ").AppendLine(_pvpSession._elapsedRetryTime.ToString());
		sb.AppendLine("---------");
		sb.AppendLine("PVP Room Properties");
		// When the result is not null, indices 0 and 1 are read, so a non-null team is expected to
		// hold at least two players.
		BattlePlayer[] tagTeam1 = this._pvpSession.GetPvpTagTeamFromRoomProperties(1);
		string tagTeamInfo = "NULL";
		if (tagTeam1 != null)
		{
			tagTeamInfo = string.Format("{0}:{1} {2}:{3}", new object[]
			{
				tagTeam1[0].playerIndex,
				tagTeam1[0].name,
				tagTeam1[1].playerIndex,
				tagTeam1[1].name
			});
		}
		sb.Append("・Team 1 = ").AppendLine(tagTeamInfo);
		BattlePlayer[] tagTeam2 = this._pvpSession.GetPvpTagTeamFromRoomProperties(2);
		tagTeamInfo = "NULL";
		if (tagTeam2 != null)
		{
			tagTeamInfo = string.Format("{0}:{1} {2}:{3}", new object[]
			{
				tagTeam2[0].playerIndex,
				tagTeam2[0].name,
				tagTeam2[1].playerIndex,
				tagTeam2[1].name
			});
		}
		sb.Append("・Team 2 = ").AppendLine(tagTeamInfo);
		// Reads disconnectedPlayersRoomProps from the client cast to
		// BypassedPvpInternalLoadBalancingClient. The values are joined with " - ", so [3, 5]
		// becomes "3 - 5" and an empty array gives an empty string.
		int[] disconnectedPlayersRoomProps = (this._pvpSession._client as BypassedPvpInternalLoadBalancingClient).disconnectedPlayersRoomProps;
		string info = string.Empty;
		for (int i = 0; i < disconnectedPlayersRoomProps.Length; i++)
		{
			info += disconnectedPlayersRoomProps[i];
			if (i != disconnectedPlayersRoomProps.Length - 1)
			{
				info += " - ";
			}
		}
		sb.Append("・Disconnected Players = ").AppendLine(info);
	}

	/// <summary>
	/// Precedence is host and self together '※', then host 'ⓗ', then self 'ⓞ', otherwise '・'.
	/// </summary>
	private char GetPlayerStatusSymbol(bool isHost, bool isSelf)
	{
		if (isHost && isSelf)
		{
			return '※';
		}
		if (isHost)
		{
			return 'ⓗ';
		}
		if (isSelf)
		{
			return 'ⓞ';
		}
		return '・';
	}
}
/// <summary>
/// Shows the current time, formatted to the second, followed by the dump from
/// LocalNotificationHelper, in a font size of 20.
/// </summary>
public class ScheduledLocalNotificationInspector : NikuDataInspector
{
	public override int fontSize
	{
		get
		{
			return 20;
		}
	}

	public override string title
	{
		get
		{
			return "ScheduledLocalNotification";
		}
	}

	public override string configText
	{
		get
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("現在時刻:" + Beltelio.Util.DateTimeUtil.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");
			sb.Append(LocalNotificationHelper.GetDumpedText());
			return sb.ToString();
		}
	}
}
/// <summary>
/// Passes the dump text from GooglePlusManager straight through.
/// </summary>
public class SocialDataInspector : NikuDataInspector
{
	public override string title
	{
		get
		{
			return "SocialAPI (GooglePlayGames)";
		}
	}

	public override string configText
	{
		get
		{
			return GooglePlusManager.instance.GetDumpedText();
		}
	}
}
/// <summary>
/// Passes the dump text from the player data straight through.
/// </summary>
public class StaminaInspector : NikuDataInspector
{
	public override string title
	{
		get
		{
			return "Stamina";
		}
	}

	public override string configText
	{
		get
		{
			return PlayerDataManager.instance.playerData.GetDumpedText();
		}
	}
}
/// <summary>
/// On Awake, switches the UIRoot on the same object to fixed-size scaling, with a height from
/// GetBaseHeight.
/// </summary>
[RequireComponent(typeof(UIRoot))]
public class DisplayAdjuster : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// A height-to-width threshold; 640 × 1.5625 = 1000, so screens taller than this keep a width
	/// of 640 and scale their height.
	/// </summary>
	public const float FixSwitchRatio = 1.5625f;

	public const float BaseWidth = 640f;

	private const float BaseHeight = 1096f;

	public const float StatusBarHeight = 40f;

	public override void Awake()
	{
		ExcecuteAdjust();
	}

	/// <summary>
	/// 画面アスペクト比を取得します.
	/// </summary>
	/// <returns>The screen aspect ratio.</returns>
	public static float GetScreenAspectRatio()
	{
		return Screen.height / (float)Screen.width;
	}

	/// <summary>
	/// アスペクト比から必要な解像度を計算する
	/// </summary>
	/// <returns>The base height.</returns>
	public static int GetBaseHeight()
	{
		// For example, 1080×2340 gives an aspect of about 2.167 and a result of (int)(640 × 2.167)
		// = 1386. A 1536×2048 screen (aspect 1.333) gets 1000, and the editor always gets 1096.
		float Aspect = GetScreenAspectRatio();
		int result;
		if (Application.isEditor)
		{
			result = (int)BaseHeight;
		}
		else if (Aspect > FixSwitchRatio)
		{ //横基準のアスペクト
			result = (int)(BaseWidth * Aspect); //基準の幅はここで固定
		}
		else
		{
			result = 1000;
		}
		return result;
	}

	/// <summary>
	/// 調整比
	/// </summary>
	/// <returns>The to target ratio.</returns>
	public static float BaseToTargetRatio()
	{
		// Uses width/640 on tall screens and height/GetBaseHeight otherwise. For example,
		// 1080×2340 gives 1.6875 and 1536×2048 gives 2.048. In the editor on a wide screen, the
		// divisor is 1096.
		float width = Screen.width;
		float height = Screen.height;
		
		DebugScreen.Log("DisplayAdjuster#BaseToTargetRatio screen=" + new UnityEngine.Vector2(width, height), false);

		float ratio = GetScreenAspectRatio();
		if (ratio > FixSwitchRatio)
		{
			return width / BaseWidth;
		}
		return height / GetBaseHeight();
	}

	protected void ExcecuteAdjust()
	{
		UIRoot root = GetComponent<UIRoot>();
		// In fixed-size mode the UI is laid out against a virtual height of manualHeight, whatever
		// the real screen height is.
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		root.manualHeight = GetBaseHeight();
	}
}
public static class DateTimeExtensions_Niku
{
	/// <summary>
	/// Never negative: a time already past gives TimeSpan.Zero.
	/// </summary>
	public static TimeSpan GetRemainTimeFromNow(this DateTime dateTime)
	{
		TimeSpan remainTimeSpan = dateTime - Beltelio.Util.DateTimeUtil.Now;
		remainTimeSpan = remainTimeSpan > TimeSpan.Zero ? remainTimeSpan : TimeSpan.Zero;
		return remainTimeSpan;
	}

	/// <summary>
	/// Formats the clamped remaining time with GetShortText, passing defaultMinTimeSpan through
	/// unchanged.
	/// </summary>
	public static string GetRemainTimeText(this DateTime dateTime, string defaultMinTimeSpan = "")
	{
		TimeSpan remainTime = dateTime.GetRemainTimeFromNow();
		string remainTimeText = remainTime.GetShortText(defaultMinTimeSpan);
		return remainTimeText;
	}

	/// <summary>
	/// Strictly earlier than now. A time equal to the current moment does not count as past.
	/// </summary>
	public static bool IsPast(this DateTime dateTime)
	{
		TimeSpan span = dateTime - Beltelio.Util.DateTimeUtil.Now;
		return span < TimeSpan.Zero;
	}
}
