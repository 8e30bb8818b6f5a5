/*
 * Sends friend invitations through several channels. Each Invite method first records the channel
 * name through InvitedLog and does the actual sharing only inside that call's response callback.
 * Depending on the channel, the sharing opens a URL, starts an Android intent, or calls a native
 * share interface. Config.isAndroid and Config.isIOS pick the platform path, and Facebook and
 * Twitter do nothing on any other platform. Only InviteByLine also requests the SNS invitation
 * panel mission, and it does so immediately rather than after the log response.
 */
using System;
using Niku.Service;
using UnityEngine;

public static class FriendInvitationUtil
{
    const string InvitationMailTitle = "キン肉マンマッスルショットを一緒にやろう！\n";
    const string InvitationMailBody = "キン肉マンの超人が登場するバウンドアクション対戦RPGゲームでアツいバトルをくり広げよう！\n□公式サイト\nhttp://www.game.example/";
    const string InvitationMessageBySocial = "キン肉マンマッスルショットを一緒にやろう！\n□公式サイト\nhttp://www.game.example/";
    /// <summary>The iOS share sheet's result codes, as ShareCompleteHandler receives them.</summary>
    public enum ShareTwitterResult { Cancel = 0, Complete = 1 }

    const string InvitationMessageBySMS = "キン肉マンマッスルショットを一緒にやろう！□公式サイト http://www.game.example/";

    public static void InviteByLine()
    {
        Debug.Log("FriendInvitationHelper#InviteByLine -in-");
        SystemServiceGenerated.New().InvitedLog("line",
            (response) => {
                ShareUtil.ShareLineMsg(InvitationMessageBySocial);
            });
        PanelMissionHelper.RequestPanelMissionAchieve(MissionAchieveType.SNS_INVITATION);
    }

    /// <summary>
    /// target and function name the object and method that receive the iOS share result. The
    /// Android path does not use them.
    /// </summary>
    public static void InviteByFacebook(GameObject target, string function)
    {
        Debug.Log("FriendInvitationHelper#InviteByFacebook -in-");
        SystemServiceGenerated.New().InvitedLog("facebook",
            (response) => {
                if (Config.isAndroid) {
                    AndroidSocialShare.Share("com.facebook.katana", null, "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID", null);
                }
                else if (Config.isIOS) {
					SocialShare.ShareFacebook(InvitationMessageBySocial, "https://itunes.apple.com/jp/app/idYOUR_APP_STORE_ID", target, function);
                }
            });
    }

    public static void InviteByTwitter()
    {
        Debug.Log("FriendInvitationHelper#InviteByTwitter -in-");
        SystemServiceGenerated.New().InvitedLog("twitter",
            (response) => {
                if (Config.isAndroid) {
                    AndroidShareTwitterByLaunchApp(InvitationMessageBySocial);
                }
                else if (Config.isIOS) {
					IOSShareTwitterByLaunchApp(InvitationMessageBySocial);
                }
            });
    }

    /// <summary>
    /// IOSのツイート投稿・OS標準画面に遷移
    /// </summary>
    /// <param name="message">Message.</param>
    public static void IOSShareTwitterByOSNative(string message, System.Action<int> onComplete)
    {
        // Stores onComplete on the ShareCompleteHandler singleton, then passes that handler's
        // object name and method so the native side reports back there. A second call before the
        // result arrives replaces the stored callback.
        ShareCompleteHandler.instance.onCompleteIOSShareTwitterByOSNative = onComplete;
        TALNEVEXUnityShareInterface.ShareTwitter(message, null, null, SingletonComponentContainer.GetGameObjectName(typeof(ShareCompleteHandler)), "OnCompleteIOSShareTwitterByOSNative");
    }

    /// <summary>
    /// IOSのツイート投稿・Twitterクライアントに遷移
    /// </summary>
    /// <param name="message">Message.</param>
    public static void IOSShareTwitterByLaunchApp(string message)
    {
        // The message is URL-escaped into the Twitter app's post URL. If nothing can open that
        // scheme, the app's store page is opened instead.
        string url = "twitter://post?message="+WWW.EscapeURL(message);
        if (UrlOpenHelper.applicationCanOpenUrl(url))
        {
            Application.OpenURL(url);
        }
        else
        {
            Application.OpenURL("itms-apps://itunes.com/apps/twitter");
        }
    }

    public static void AndroidShareTwitterByLaunchApp(string message)
    {
        // Builds an ACTION_SEND intent carrying the text as EXTRA_TEXT, with type text/plain,
        // limited to the Twitter package. Starting it throws when that package is missing, and the
        // catch then opens the package's store listing.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.SEND");
        intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("setPackage", "com.twitter.android");
        try
        {
            currentActivity.Call("startActivity", intentObject);
        }
        catch (AndroidJavaException)
        {
            Application.OpenURL("market://details?id=com.twitter.android");
        }
    }

    public static void InviteByMobage()
    {
        Debug.Log("FriendInvitationHelper#InviteByMobage -in-");
        SystemServiceGenerated.New().InvitedLog("mobage",
            (response) => {
                // The app id, message and banner URL are each escaped and joined as query
                // parameters. The callback URL is appended unescaped, and debug builds add
                // debug=1.
                var app_id = WWW.EscapeURL("YOUR_MOBAGE_APP_ID");
                var content = WWW.EscapeURL(InvitationMessageBySocial);
                var imageUrl = WWW.EscapeURL(Config.GameServerUrl + "static/images/bnr_mobage_160_160.png");
                var callbackUrl = string.Format("mobage-jp-{0}:///", "YOUR_MOBAGE_APP_ID");
        
                string query = "https://sp.mbga.jp/_player_inviter";
                query += "?app_id=" + app_id;
                query += "&content=" + content;
                query += "&image_url=" + imageUrl;
                query += "&callback_url=" + callbackUrl;

                if(Config.isDebug)
                {
                    query += "&debug=1";
                }
                
                Application.OpenURL(query);
            });
    }

    public static void InviteBySMS()
    {
        Debug.Log("FriendInvitationHelper#InviteBySMS -in-");
        SystemServiceGenerated.New().InvitedLog("sms",
            (response) => {
                string url;
                // The platforms use different separators before body: iOS uses "&" and the others
                // use "?".
                if (Config.isIOS) {
                    url = string.Format("sms:&body={0}", WWW.EscapeURL(InvitationMessageBySMS));
                }
                else {
                    url = string.Format("sms:?body={0}", WWW.EscapeURL(InvitationMessageBySMS));
                }
                Application.OpenURL(url);
            });
    }

    public static void InviteByEmail()
    {
        Debug.Log("FriendInvitationHelper#InviteByEmail -in-");
        SystemServiceGenerated.New().InvitedLog("e-mail",
            (response) => {
                MailHelper.SendMail(String.Empty, InvitationMailTitle, InvitationMailBody);
            });
    }
}
