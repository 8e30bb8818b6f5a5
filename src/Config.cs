using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通信設定
/// </summary>
public static class Config {


	public const string ProjectName = "Niku";
    public const string MobageAppId = "YOUR_MOBAGE_APP_ID";
    public const string LobiCategoryId = "YOUR_LOBI_CATEGORY_ID";
    public const string LobiGameName = "YOUR_LOBI_GAME_NAME";

    public const string GameServerUrlRel   = "https://app.gameserver.example/";
    public const string GameServerUrlApply = "https://apply.gameserver.example/";
    public const string GameServerUrlBridafen  = "https://staging.gameserver.example/";
    public const string GameServerUrlDev   = "https://dev.gameserver.example/";

    /// <summary>
    /// 英雄を1.4285715倍に拡大する
    /// </summary>
    public const float heroFullScaleFactor = 1.4285715f;

    /// <summary>
    /// スペシャルを2倍に拡大する
    /// </summary>
    public const float specialScaleFactor = 2.0f;

    /// <summary>
    /// ストーリーキャラを1.8181819倍に拡大する
    /// </summary>
    public const float storyCharacterScaleFactor = 1.8181819f;

	public const string ApiChallengeTokenSalt = "YOUR_API_CHALLENGE_TOKEN_SALT";
	public const string ApiSignupSalt         = "YOUR_API_SIGNUP_SALT";
	public const string ApiSignatureSalt      = "YOUR_API_SIGNATURE_SALT";
	public const string SNSTransferSalt          = "YOUR_SNS_TRANSFER_SALT";
	public const string LineTransferSalt      = "YOUR_LINE_TRANSFER_SALT";

    public const string EncryptPassPhrase = "";

    public const string DateTimeFormat           ="yyyy/MM/dd HH:mm:ss";
	public const int    PlatformCodeIOS          = 1;
    public const int    PlatformCodeAndroid      = 2;
    public const int    PlatformCodeAll          = 3;

    public static Vector3 heroFullScale
    {
        get { return Vector3.one * heroFullScaleFactor; }
    }

    public static Vector3 specialScale
    {
        get { return Vector3.one * specialScaleFactor; }
    }

    public static Vector3 storyCharacterScale
    {
        get { return Vector3.one * storyCharacterScaleFactor; }
    }

    public static float TimeOutSeconds = 15;

    public static List<string> GameServerUrlList
    {
        get { return new List<string>{ GameServerUrlBridafen, GameServerUrlApply, GameServerUrlRel }; }
    }

    public static string DefaultGameServerUrl
    {
        get
        {
            string ret = string.Empty;
            if( isDebug ){
                ret = GameServerUrlDev;
            }else{
                ret = GameServerUrlRel;
            }
            return ret;
        }
    }

	public static string GameServerUrl
	{
		get
		{
            string ret = string.Empty;
            if (isAppStoreInApply ) {
                ret = GameServerUrlApply;
            } else {
                ret = PlayerPrefsX.GetString("niku_game_server_url", DefaultGameServerUrl);
            }
            return ret;
		}
        set
        {
            PlayerPrefsX.SetStringAndSave("niku_game_server_url", value);
        }
	}

    public static string ApiBaseUrl
    {
        get { return GameServerUrl + "api/"; }
    }

    public static string WebBaseUrl
    {
        get { return GameServerUrl + "web/"; }
    }

    public static string AssetBundleUrl
    {
        get { return ApplicationLogic.instance.versionInfo.unity5AssetsDomain + "/asset_bundle/"; }
    }

    public static string MaterialsUrl
    {
        get { return AssetBundleUrl + "materials.json"; }
    }

    //設定で使われる
    public static string ContactEmailAddress
    {
        get{ return "support@mail.example"; }
    }

    //設定で使われる
    public static string AppMarketUrl
    {
        get{
            string ret = string.Empty;
            if (Config.isAndroid)
            {
                ret = "market://details?id=com.example.game";
            }
            else if (Config.isIOS){
                ret = "https://itunes.apple.com/jp/app/idYOUR_APP_STORE_ID";
            }else{

                ret = "https://play.google.com/store/apps/details?id=com.example.game";
            }
            return ret;
        }
    }

    //設定で使われる
    public static string ReviewUrl
    {
        get
        {
            string ret = string.Empty;
            if (Config.isAndroid)
            {
                ret = "market://details?id=com.example.game";
            }
            else if (Config.isIOS)
            {
                ret = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_STORE_ID&pageNumber=0&sortOrdering=2&mt=8";
            }
            else{

                ret = "https://play.google.com/store/apps/details?id=com.example.game";
            }
            return ret;
        }
    }

    //プロジェクト番号
    public static string GoogleApiApplicationId
    {
        get {
            string ret;
            if (isDebug)
            {
                ret = "YOUR_GOOGLE_PROJECT_NUMBER_DEV";
            }
            else{
                ret = "YOUR_GOOGLE_PROJECT_NUMBER";
            }

            return ret;
        }
    }

    public static bool coopQuestEnable
    {
        get {
            return ApplicationLogic.instance.versionInfo.coopQuestEnable == 1;
        }
    }

    public static bool colisseumEnable
    {
        get {
            return ApplicationLogic.instance.versionInfo.coliseumEnable == 1;
        }
    }

    public static string buildDataTime
    {
        get {
            TextAsset txt = (TextAsset)Object.Instantiate(Resources.Load("BuildDateTime")) as TextAsset;
            return txt.text;
        }
    }

    public static bool isReleaseServer
    {
        get {
            return Config.GameServerUrl == Config.GameServerUrlRel;
        }
    }

    //開発者専用
    public static bool disablePush
    {
        get
        {
            return Config.isDebug && Config.isReleaseServer;
        }
    }

	public static bool isDebug
	{
		#if DEVELOPMENT_BUILD || UNITY_EDITOR
		get{return true;}
		#else
		get{return false;}
		#endif
	}

	public static bool isStandalone
	{
        #if UNITY_EDITOR
		get{return true;}
        #else
        get{return false;}
        #endif
	}

    //文字列
    public static string version{
        get{
            TextAsset txt = (TextAsset)Resources.Load("Version") as TextAsset;
            return txt.text;
        }
    }

    //3.23 => 3230
    public static int versionInt
    {
        get
        {
            return VersionHelper.GetVersionInt(Config.version);
        }
    }

    //3.23.2 => 2
    public static int branchNumberInt
    {
        get
        {
            return VersionHelper.GetBranchNumberInt(Config.version);
        }
    }

    //3.23.2 => develop2
    public static string developBranchName
    {
        get
        {
            return "develop" + Config.branchNumberInt;
        }
    }

    public static int platformCode
    {
        get
        {
            int ret;
            if( Application.platform == RuntimePlatform.IPhonePlayer ){
                ret = PlatformCodeIOS;
            }
            else{
                ret = PlatformCodeAndroid;
            }
            return ret;
        }
    }

    public static bool isAppStoreInApply
    {
        get {
            return ApplicationLogic.instance.isAppStoreInApply;
        }
    }

    public static bool isIOS
    {
        get{return Config.platformCode == PlatformCodeIOS;}
    }

    public static bool isAndroid
    {
        get { return Config.platformCode == PlatformCodeAndroid;}
    }

    public static bool canLineLogin
    {
        get{
            return ApplicationLogic.instance.versionInfo.lineLoginEnable == 1;
        }
    }
}
