/// <summary>
/// Google+
/// </summary>

using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using Niku.Models.Data;
using Beltelio;
using System.Text;
using Beltelio.Util;

public class GooglePlusManager
{
    /// <summary>
    /// Receives whether the platform sign-in succeeded.
    /// </summary>
    public delegate void OnAuthenticateComplete(bool success);

    public static GooglePlusManager instance{
        get {
            // Resolved through SingletonContainer on each access.
            return SingletonContainer.GetInstance<GooglePlusManager>();
        }
    }

    public GooglePlusManager ()
    {
        // Activating Play Games makes it Social.Active, which the cast in SignOut relies on.
        Init ();
    }

    public bool firstTimeSignIn
    {
        get {
            // Persisted in player prefs; each assignment writes and saves immediately.
            return PlayerPrefsX.GetBool("niku_google_first_sign_in");
        }
        set {
            PlayerPrefsX.SetBoolAndSave("niku_google_first_sign_in", value);
        }
    }

    public bool canAutoSignin
    {
        // Only this class writes it: false while signing in and after SignOut, then the sign-in
        // result once Authenticate's callback runs.
        get {
            return PlayerPrefsX.GetBool("niku_google_play_auto_signin");
        }
        private set {
            PlayerPrefsX.SetBoolAndSave("niku_google_play_auto_signin", value);
        }
    }

	public string hashedLocalUserId { 
        get {
            // Returns an HMAC-SHA256 of the platform user id under a fixed key rather than the id
            // itself, recomputed on every read.
            return DigestUtil.HmacSha256Hex(Social.localUser.id, "USER_ID_HASH_KEY_PLACEHOLDER");
        }
    }


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init ()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
	}

    /**
     * 認証済なら true
     */
    public bool IsAuthenticated ()
    {
        return Social.localUser.authenticated;
    }

    /**
     * 必要なら認証する
     */
    public void AuthenticateIfNeeded(OnAuthenticateComplete callback) {
        // An authenticated user gets the callback synchronously with true; otherwise the platform
        // sign-in runs.
        if (IsAuthenticated ()) {
            callback(true);
        } else {
            Authenticate ((bool isSuccess) => {
                callback(isSuccess);
            });
        }
    }

    /**
     * 実績開く
     */
    public void ShowAchievementsUI() {
        Social.ShowAchievementsUI ();
    }

    /**
     * ランキング開く
     */
    public void ShowLeaderboardUI() {
        Social.ShowLeaderboardUI ();
    }

    /**
     * 認証する
     * 既に認証中でも呼び出して良い（ Google アカウントサインの UI が表示されるだけ）
     */ 
    public void Authenticate(OnAuthenticateComplete callback) {
        DebugScreen.Log("GooglePlusManager#Authenticate -in-");
        // The flag is cleared first, so an interrupted sign-in leaves auto sign-in off until a
        // success is reported.
        this.canAutoSignin = false;
        // The shield stays up for the whole sign-in and is hidden only in the callback.
        ShieldManager.Instance.ShowClearSuperShield ();
        Social.localUser.Authenticate ((bool success) => {
            DebugScreen.Log("GooglePlusManager#Google authentication succeeded: " + success);
            ShieldManager.Instance.HideClearSuperShield ();
            this.canAutoSignin = success;
            callback(success); 
        });
    }

    /**
     * 再認証する
     */
    public void ReAuthenticate(OnAuthenticateComplete callback){
        // Signs out only when authenticated, then always authenticates again with the same
        // callback.
        if(this.IsAuthenticated()) {
            this.SignOut();
        }

        this.Authenticate(callback);
    }

    /**
     * サインアウトする。
     * サインアウト後に自動サインインを行わないために、
     * PlayerPrefs['niku_google_play_auto_signin'] = false に設定される。
     */
    public void SignOut() {
        Debug.Log ("GooglePlusManager#SignOut -in-");
        this.canAutoSignin = false;

        // The cast requires Play Games to be the active platform, which Init arranges.
        PlayGamesPlatform instance = ((PlayGamesPlatform)Social.Active);
        instance.SignOut ();
    }

	public void Achievement (string achievementId)
    {
        Debug.Log ("Achievement achievementId=" + achievementId);
		// Progress 100.0 reports the achievement as fully complete; the outcome is only logged.
		Social.ReportProgress (achievementId, 100.0, (bool isSuccess) => {
            Debug.Log ("Achievement isSuccess=" + isSuccess);
		});
	}

    /// <summary>
    /// 必要であればクエストコードをアチーベメントする
    /// </summary>
    /// <param name="questId">Quest identifier.</param>
	public void AchevementIfNeeded (int questId)
    {
        Debug.Log ("AchevementIfNeeded questId=" + questId);
        // Reports only on Android, and only when the quest has a non-empty achievement code and is
        // cleared.
        if (Config.isAndroid) {
    		var playerQuestData = PlayerQuestData.GetDataByQuestId (questId);
            if (playerQuestData.questData.googleplayAchievementCode != null
                && playerQuestData.questData.googleplayAchievementCode != string.Empty
                && playerQuestData.isClear) {

                this.Achievement (playerQuestData.questData.googleplayAchievementCode);
            }
        }
    }

    public void ReportMoneyIfNeeded (int earnedMoney)
    {
        Debug.Log ("ReportMoneyIfNeeded earnedMoney=" + earnedMoney);
        if (Config.isAndroid) {
            // The earned amount is reported as a score to the money leaderboard; failures are only
            // logged.
            Social.ReportScore (earnedMoney, GoogleplayLeaderboardData.googleplayLeaderboardMoney, (bool isSuccess) => {
                Debug.Log ("ReportMoneyIfNeeded isSuccess=" + isSuccess);
            });
        }
    }


    public string GetDumpedText() {

        // Unauthenticated users get a single line instead of the state, id and name lines.
        if (!Social.localUser.authenticated) {
            return "Not authenticated\n";
        }

        StringBuilder sb = new StringBuilder();
        sb.Append ("Local user state=" + Social.localUser.state + "\n");
        sb.Append ("Local user id=" + Social.localUser.id + "\n");
        sb.Append ("Local user name=" + Social.localUser.userName + "\n");

        return sb.ToString ();
    }
}
