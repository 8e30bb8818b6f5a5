/*
 * Holds the state of one PvP flow. This covers the matching key and session, the tag team, the KKD
 * HP trigger rate drawn once per instance, the pre-battle snapshots used for before/after
 * animations, the medal reward counts and the result flags. DestroySession leaves the room and
 * releases the session. SetMyPvpTagTeam assigns player indexes from the actor group.
 */
using System;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using System.Text;
using UnityEngine;

/// <summary>
/// PVPフローに利用するデータ
/// </summary>
public class PVPSectionData : AbstractSectionData {

	public PVPSectionData ()
	{
	}

	public enum FinishHoldBonus
	{
		None,
		Special,
		Tag
	}

	/// <summary> バトル開始時に発動KKDのHP割合(％)を抽選する</summary>
	public void LotteryKkdActionHpRate ()
	{
		// The guard makes only the first call draw. The flag is never cleared in this class.
		if (!kkdActionHpRateInitialized) {
			int min = ColiseumValueData.kkdActionHpMinRate;
			// The upper argument is the max rate plus one, but never below min plus one. For
			// example, min 30 and max 50 pass 51, and a max below min passes min + 1.
			int max = Math.Max (min + 1, ColiseumValueData.kkdActionHpMaxRate + 1);
			kkdActionHpRate = (int)NikuMath.GetRandLogic (max, min, true);
			kkdActionHpRateInitialized = true;
			Debug.LogError ("LotteryKkdActionHpRate kkdActionHpRate=" + kkdActionHpRate);
		}
	}

	/// <summary> バトル開始時に発動KKDのHP割合(％)</summary>
	public int kkdActionHpRate { get; private set; }
	/// <summary> バトル開始時に発動KKDのHP割合(％)を抽選したか</summary>
	public bool kkdActionHpRateInitialized { get; private set; }

	/// <summary> Matching 画面で使用する key </summary>
	public string pvpMatchingKey { get; set; }

	/// <summary> マッチング開始時に作成する、PvpSession のインスタンス</summary>
	public PvpSession pvpSession { get; set; }

	/// <summary> 自分側の PvpPlayer(0..1) </summary>
	public PvpPlayer[] myPvpTagTeam { get; set; }

	/// <summary> タッグ相手のPlayerId</summary>
	public int tagPlayerId {
		get {
			// Expects two entries and returns the id of the one that is not self.
			return myPvpTagTeam [0].isSelf ? myPvpTagTeam [1].playerId : myPvpTagTeam [0].playerId;
		}
	}

	/// <summary> UIMatchingView(Progress) が得た MatchingPlayerIdsCsv </summary>
	public string tagMatchingPlayerIdsCsv { get; set; }

	/// <summary>着手割引画像取得で必要なデータ</summary>
	public ColiseumStageData coliseumStageData { get; set; }

	/// <summary> 着手割と画像取得に必要なハッシュ </summary>
	public string coliseumHash { get; set; }

	/// <summary>決着画面に移行するときの相手のデッキデータ</summary>
	public IDeckData pvpDeckData{ get; set;}

	/// <summary> 戦闘開始前の PlayerNormalData。変化前アニメに使用する</summary>
	public PlayerNormalData beforePlayerData { get; set; }

	/// <summary> 戦闘開始前の PlayerColiseumGradeData。モデルグレード変化前アニメに使用する</summary>
	public PlayerColiseumGradeData beforePlayerGradeData { get; set; }

	public int winRewardMedalCount { get; set; }

	public int loseRewardMedalCount { get; set; }

	public int specialFinishRewardMedalCount { get; set; }

	public int tagSpecialFinishRewardMedalCount { get; set; }

	public int drawRewardMedalCount { get; set; }

	public IColiseumFinishResponse coliseumFinishResponse { get; set; }

	/// <summary>
	/// ExchangeListで使うデータの一時保存場所
	/// </summary>
	public MedalExchangeListResponse medalExchangeListResponse { get; set; }

	/// <summary>
	/// 勝ち or 負け の 判定に使用するフラグを格納する
	/// </summary>
	public PVPResultEnum pvpResult { get; set; }

	/// <summary>
	/// 対戦時に判定が変わるので保持する。アニメーションと報酬処理に使用
	/// </summary>
	public FinishHoldBonus finishHold { get; set; }

	/// <summary>
	/// 不戦勝か
	/// </summary>
	public bool isWinByDefault { get; set; }

	/// <summary> 敵チームが見つからなかったか</summary>
	public bool isEnemyNotFound { get; set; }

	/// <summary>獲得できる・レピュテーションの最大値を格納する</summary>
	public int myTeamMaxPoint { get; set; }

	/// <summary> PVP単体の場合は true </summary>
	public bool isSoloPvp { get; set; }

	/// <summary> バトル制御に直接関わるサーバから受信したパラメータを表示用テキストにする </summary>
	public string GetDumpedText ()
	{
		StringBuilder		sb = new StringBuilder ();
		// Each value is wrapped in color markup for on-screen display.
		sb.Append (string.Format ("kkdActionHpMinRate=[ff0000]{0}[-]\n", ColiseumValueData.kkdActionHpMinRate));
		sb.Append (string.Format ("kkdActionHpMaxRate=[ff0000]{0}[-]\n", ColiseumValueData.kkdActionHpMaxRate));
		sb.Append (string.Format ("本バトルのKKD発生HP割合(%)=[ff0000]{0}[-]\n", kkdActionHpRate));
		sb.Append ("\n");
		sb.Append (string.Format ("isKkdBadstatusRecover=[ff0000]{0}[-]\n", ColiseumValueData.isKkdBadstatusRecover));
		return sb.ToString ();
	}

	/// <summary> PVPSectionData.myPvpTagTeam[].playerIndex を設定する </summary>
	public bool SetMyPvpTagTeam (int actorGroup)
	{
		// Both tag entries must exist, or nothing is set and false is returned.
		if (myPvpTagTeam == null || myPvpTagTeam [0] == null || myPvpTagTeam [1] == null) {
			return false;
		}

		// Group 1 gives indexes 1 and 2, and group 2 gives 3 and 4. Any other group leaves the
		// indexes as they were but still returns true.
		switch (actorGroup) {
		case 1:
			myPvpTagTeam [0].playerIndex = 1;
			myPvpTagTeam [1].playerIndex = 2;
			break;
		case 2:
			myPvpTagTeam [0].playerIndex = 3;
			myPvpTagTeam [1].playerIndex = 4;
			break;
		}
		return true;
	}

	public void DestroySession ()
	{
		// 意図せずネットワークエラーになった時にSessionが取り残される事がある
		if (pvpSession != null) {
			// The room is left before the session is destroyed. Nulling the field makes a repeated
			// call do nothing.
			if (pvpSession.IsInRoom) {
				pvpSession.LeaveRoom ();
			}
			pvpSession.Destroy ();
			pvpSession = null;
		}
	}

	public enum PVPResultEnum
	{
		/// <summary>
		/// Numbering starts at 1, so Lose is 2 and Draw is 3. A default value of 0 matches no
		/// member.
		/// </summary>
		Win = 1,
		Lose,
		Draw,
	}

}
