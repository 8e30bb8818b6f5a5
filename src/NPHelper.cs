/*
 * Coroutine that posts a debug error report to a notification endpoint, prefixed with build,
 * server, player and device details. A static isSending flag and the last sent text throttle it:
 * while a post and its 15-second wait are pending, or when the text matches the previous one, the
 * call ends without posting.
 */
using System;
using System.Collections;
using UnityEngine;

public class NPHelper
{
	// ポスト先のurl
	const string NP_URL = "https://notify.example/np";

	//サマリ
	const string NP_KEY_SUMMAREY = "summary";

	//サービス名
	const string NP_KEY_CHANNEL = "channel";

	//投稿先のチャンネル名( #nikuapp-notify )15秒で10通上限がかかる
	const string NP_KEY_POST_CHANNEL = "#nikuapp-notify";

	//メッセージ
	const string NP_KEY_TEXT = "text";

	//キー一致チェック用
	public static bool isSending = false;
	private static string beforeMessage = string.Empty;

	public static IEnumerator Send(string summary, string text)
	{
		bool canSending = string.Equals(beforeMessage, text) == false;
		Debug.Log("<color=red>------------------------</color>" + canSending + "<color=red>------------------------</color>");
		// Example: sending the same exception text twice in a row posts only the first, and a
		// different text sent during the wait is dropped, not queued.
		if (isSending || canSending == false)
		{
			yield break;
		}

		// beforeMessage is recorded before the post, so a failed post still blocks the same text
		// later.
		beforeMessage = text;
		string message = "\n Git Commit hash : " + BuildInfo.gitCommitHash +
		                 "\n Server URL : " + Config.GameServerUrl +
		                 "\n ビルド日時 : " + Config.buildDataTime +
		                 "\n Player Code : " + ApplicationLogic.instance.playerCode +
		                 "\n DeviceName : " + SystemInfo.deviceName +
		                 "\n\n" + summary + "\n\n" + text;


		isSending = true;
		WWWForm npPost = new WWWForm();
		npPost.AddField(NP_KEY_SUMMAREY, summary);
		npPost.AddField(NP_KEY_CHANNEL, NP_KEY_POST_CHANNEL);
		npPost.AddField(NP_KEY_TEXT, message);

		WWW www = new WWW(NP_URL, npPost);
		yield return www;

		//15だと17通で怒られた
		yield return new WaitForSeconds(15);
		isSending = false;
	}
}
