/*
 * Builds a "TimeUtil" page showing the device clock, the last server time and device time recorded
 * by DateTimeUtil, their offset, the corrected current time and the player's last stamina update.
 * Each section is a ■ heading line, then the value, then a blank line. Dates use a 24-hour
 * year/month/day pattern.
 */
using UnityEngine;
using System.Text;

public class TimeDataInspector : FWDataInspector
{
	public override string title {
		get { return "TimeUtil"; }
	}

	public override string configText {
		get {
			var sb = new StringBuilder ();
			sb.Append("■端末の現在日時\n");
			sb.Append(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");

			sb.Append("■最後に取得したサーバー日時\n");
			// These values come from Beltelio.Util.DateTimeUtil.
			sb.Append(Beltelio.Util.DateTimeUtil.lastUpdateServerTime.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");

			sb.Append("■最後にサーバー時刻を取得した時の端末日時\n");
			sb.Append(Beltelio.Util.DateTimeUtil.lastUpdateClientTime.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");

			sb.Append("■サーバーと端末の時間差\n");
			// The offset is printed with its type's default ToString, not the date pattern used
			// elsewhere on the page.
			sb.Append(Beltelio.Util.DateTimeUtil.clientTimeToServerTime.ToString() + "\n\n");

			sb.Append("■サーバーと端末の時間差を考慮した現在日時\n");
			sb.Append(Beltelio.Util.DateTimeUtil.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");

			sb.Append("■サーバーの最終スタミナ更新日時\n");
			sb.Append(PlayerDataManager.instance.playerData.staminaUpdatedAt.ToString("yyyy/MM/dd HH:mm:ss") + "\n\n");

			return sb.ToString ();
		}
	}
}
