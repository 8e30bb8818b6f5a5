/*
 * Debug overlay that, once a second while active, prints the current room's custom properties, the
 * backend's retry time, and the grade data of the local player and the partner. The refresh
 * coroutine starts in Init and stops in Format.
 */
using System.Collections;
using UnityEngine;

public class TagMatchDebugPanel : Beltelio.Scene.BaseScript
{
	[SerializeField] private UILabel roomLabel;
	[SerializeField] private UILabel myPlayerLabel;
	[SerializeField] private UILabel tagPlayerLabel;
	[SerializeField] private PVPTagMatchPageScene scene;

	public override void Init()
	{
		base.Init();

		StartCoroutine(RefreshEverySecond());
	}

	public override void Format()
	{
		base.Format();

		StopAllCoroutines();
	}

	private IEnumerator RefreshEverySecond()
	{
		while (true)
		{
			Refresh();

			yield return new WaitForSeconds(1f);
		}
	}

	private void Refresh()
	{
		var pvpSectionData = SectionDataManager.instance.pvpSectionData;
		// Each missing link (section data, session, current room) skips the refresh and keeps the
		// last text.
		if (pvpSectionData == null)
		{
			return;
		}

		var pvpSession = SectionDataManager.instance.pvpSectionData.pvpSession;
		if (pvpSession == null
		 || pvpSession._client.CurrentRoom == null)
		{
			return;
		}

		var roomParams = pvpSession._client.CurrentRoom.CustomProperties;

		var roomText = "----ROOM STATUS----";

		// Retry time is shown rounded to an integer, and only while it is above zero.
		if (scene.photonBackend != null && scene.photonBackend.retryTimeDuration > 0)
		{
			roomText += "\nリトライ時間 = " + Mathf.RoundToInt(scene.photonBackend.retryTimeDuration);
		}
		// One line is added for each of the keys C0, C1 and C2 present in the room properties.
		if (roomParams.ContainsKey("C0"))
		{
			roomText += "\n称号グレード = " + roomParams["C0"];
		}
		if (roomParams.ContainsKey("C1"))
		{
			roomText += "\n称号グレードグループ = " + roomParams["C1"];
		}
		if (roomParams.ContainsKey("C2"))
		{
			roomText += "\nーー　無条件　ーー";
		}
		roomLabel.text = roomText;

		myPlayerLabel.text = GetPlayerShougoData(pvpSession.myPlayer);

		if (pvpSession.playerDeck.battlePlayers.Count > 1)
		{
			// The partner is the first player not marked as self, read only when the deck has more
			// than one player.
			var partnerPlayer = pvpSession.playerDeck.battlePlayers.Find(player => !player.isSelf);
			tagPlayerLabel.text = GetPlayerShougoData(partnerPlayer);
		}
		else
		{
			tagPlayerLabel.text = string.Empty;
		}
	}

	private string GetPlayerShougoData(PvpPlayer player)
	{
		return string.Format("Grade: {0}\nGradeGroup: {1}\nPoint: {2}",
			player.shougoGrade,
			player.shougoGradeGroup,
			player.shougoPoint
		);
	}
}
