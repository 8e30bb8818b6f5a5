/*
 * Debug tools on the title screen for switching game server and player, clearing caches and login
 * errors, and skipping or resetting tutorials. Most actions open a confirmation window whose "yes"
 * callback makes the actual change. Choosing a server leads into the player list. Picking a player
 * saves the current player's data and swaps the player code. When the server or player is new, it
 * also wipes local data through ClearPlayerData, keeping the stored screenshot credentials.
 */
using UnityEngine;
using Niku.Models.Data;
using Niku.Service;
using Beltelio.Scene;
using System;

public class TitleDebugPanel : BaseScript
{
    #region プロパティ

    /// <summary>
    /// Backed by PlayerPrefsX: the setter saves immediately, and an unset key reads as an empty
    /// string.
    /// </summary>
    private string gyazoUser
    {
        get
        {
            return PlayerPrefsX.GetString( "niku_gyazo_user", string.Empty);
        }
        set
        {
            PlayerPrefsX.SetStringAndSave("niku_gyazo_user", value);
        }
    }

    private string gyazoPass
    {
        get
        {
            return PlayerPrefsX.GetString( "niku_gyazo_pass", string.Empty);
        }
        set
        {
            PlayerPrefsX.SetStringAndSave("niku_gyazo_pass", value);
        }
    }

    #endregion

    #region 表示

    // 表示ののアップデート
    public void UpdateDisplay()
    {
        buildDateTimeLabel.text = "ビルド日時:" + Config.buildDataTime;
        gameServerLabel.text = "接続先サーバー:" + Config.GameServerUrl;
        playerIDLabel.text = "ID:" + ApplicationLogic.instance.playerCode;
        // The debug user data is reloaded after the labels are set, so it runs on each refresh,
        // including those after a server or player change.
        DebugUserDataManager.instance.LoadFromJSON();
    }

    #endregion
    #region Actions
    [SerializeField]
    private UILabel buildDateTimeLabel;
    [SerializeField]
    private UILabel gameServerLabel;
    [SerializeField]
    private UILabel playerIDLabel;

    private string user = string.Empty;
    private string pass = string.Empty;

    public override void Awake()
    {

        base.Awake();
        // The stored values are read only here, so later saves do not reach user and pass until
        // the next Awake.
        user = gyazoUser;
        pass = gyazoPass;
    }

    public void OnClickToggleGameServer()
    {
        ShowServerListWindow();
    }

    private void ShowServerListWindow()
    {

        DebugServerListWindowScene.Open(
            (gameServerUrl) =>
            {
                ShowUserList(gameServerUrl);
            },
            ()=>{},
            null
            );

    }
    public void OnClickUserChangeButton()
    {
        ShowUserList(Config.GameServerUrl);
    }


    public void OnClickAssetBundleClearButton()
    {

        MessageWindowScene.Open(
            "AssetBundleクリア",
            "AssetBundleをクリアします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => Caching.CleanCache()),
            null,
            null,
            false,
            false
            );
    }

    public void OnClickTutorialSkipButton()
    {
        DebugTutorialSkipWindowScene.Open(
            "チュートリアルスキップ",
            "どのチュートリアルスキップしますか？",
            new Button.Params("バトル&ガチャ", OnClickBattleGachaTutorialSkipButton),
            new Button.Params("PVP", OnClickPVPTutorialSkipButton),
            new Button.Params("バトル&PVP", OnClickBattleAndPVPTutorialSkipButton),
            new Button.Params("バトルスキップ", OnClickBattleTutorialSkipButton)
            );
    }

    public void OnClickBattleGachaTutorialSkipButton()
    {
        MessageWindowScene.Open(
            "バトル&ガチャチュートリアルスキップ",
            "バトル&ガチャのチュートリアルをスキップします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => TutorialManager.instance.isTutorialCompleted = true),
            null,
            null,
            false,
            false
            );
    }

    public void OnClickBattleTutorialSkipButton()
    {
        MessageWindowScene.Open(
            "バトルチュートリアルスキップ",
            "バトルチュートリアルをスキップします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => TutorialManager.instance.SetTutorialDone(TutorialManager.ActionCode.TutorialBattleFinish)),
            null,
            null,
            false,
            false
            );
    }

    public void OnClickPVPTutorialSkipButton()
    {
        MessageWindowScene.Open(
            "PVPチュートリアルスキップ",
            "PVPチュートリアルをスキップします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => PvPTutorialManager.instance.ForceClearTutorial()),
            null,
            null,
            false,
            false
            );
    }

    public void OnClickBattleAndPVPTutorialSkipButton()
    {
        MessageWindowScene.Open(
            "バトル＆PVPチュートリアルスキップ",
            "バトル＆PVPチュートリアルをスキップします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => { PvPTutorialManager.instance.ForceClearTutorial(); TutorialManager.instance.isTutorialCompleted = true; }),
            null,
            null,
            false,
            false
            );
    }

    public void OnClickTutorialResetButton()
    {
        MessageWindowScene.Open(
            "チュートリアルリセット",
            "チュートリアルをリセットします\nどのチュートリアルリセットしますか？",
            new Button.Params("キャンセル"),
            new Button.Params("PVP", OnClickPVPTutorialResetButton),
            null,
            null,
            false,
            false
            );
    }


    public void OnClickPVPTutorialResetButton()
    {
        MessageWindowScene.Open(
            "PVPチュートリアルリセット",
            "PVPチュートリアルをリセットします\nよろしいですか？",
            new Button.Params("キャンセル"),
            new Button.Params("はい", () => { PvPTutorialManager.instance.ForceResetTutorial(true); PvPTutorialManager.instance.ForceResetTutorial(false); }),
            null,
            null,
            false,
            false
            );
    }



    public void OnClickLoginErrorClearButton()
    {
        // OnClickTapToStart on the title page checks this flag, so setting it lifts the login lock
        // at once, before the dialog is even shown.
        Metadata.canStartGame = true;
        MessageWindowScene.Open(
            "ログインエラー解除",
            "ログインエラー解除しました。",
            new Button.Params("はい"),
            null,
            null,
            null,
            false,
            false
            );
    }

    public void OnClickScreenShotSettingButton()
    {
        DebugGyazoAuthWindowScene.Open(
            "Gyazo認証",
            "スクリーンショット自動アップ機能を使う\nためにUserとPassを入力してね！",
            user,
            pass,
            new Button.Params("キャンセル"),
            new Button.Params("はい"),
            null
            );
    }
    #endregion
    private void ClearPlayerData()
    {
        // The two credentials are copied out first because DeleteAllAndSave removes every stored
        // preference; they are written back afterwards.
        string tmpGyazoUser = gyazoUser;
        string tmpGyazoPass = gyazoPass;

        PlayerPrefsX.DeleteAllAndSave();
        MasterDataManager.ClearCache();

        BattleSectionData.ClearBattleResumeData();
        // Tick zero, the smallest DateTime, is stored as the last login bonus time.
        SystemService.lastLoginBonusReceived = new DateTime(0);
        gyazoUser = tmpGyazoUser;
        gyazoPass = tmpGyazoPass;
        // The authentication flag is set to true after the wipe, whatever its previous value.
        PlayerPrefsX.SetBoolAndSave("niku_gyazo_authentication", true);

    }

    // ユーザリストを表示
    private void ShowUserList(string serverUrl)
    {

        DebugPlayerListWindowScene.Open(serverUrl,
            (playerID) =>
            {
                // Runs before playerCode is replaced by the picked ID.
                DebugUserDataManager.instance.SaveCurrentUserData();
                ApplicationLogic.instance.playerCode = playerID;

                // 接続先サーバが変化した
                bool changeServer = serverUrl != Config.GameServerUrl;
                if (changeServer)
                {
                    ClearPlayerData();
                    Config.GameServerUrl = serverUrl;
                    UpdateDisplay();
                }

                // Example: picking "NEW" on the same server clears data and keeps the URL. Picking
                // an existing ID on another server clears data, switches the URL, then loads that
                // ID's saved data.
                if (playerID == "NEW")
                {
                    // 接続先が変わらなかった場合はデータ削除を行わないと、サーバ側で新規登録されます。
                    if (!changeServer)
                    {
                        ClearPlayerData();
                        Config.GameServerUrl = serverUrl;
                        UpdateDisplay();
                    }
                }
                else
                {
                    // For an existing ID, the saved debug data for that ID is loaded after any
                    // wipe above, and then the labels are refreshed.
                    DebugUserDataManager.instance.LoadUserData(playerID);
                    UpdateDisplay();
                }
            },
            ()=>{}
            );
    }
}
