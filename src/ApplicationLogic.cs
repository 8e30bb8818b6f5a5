/*
 * Runs API requests against the backend and holds the client state they need. The session id lives
 * in VolatileSettings, while the player code, id, game token, agreement version, transfer code and
 * last display times are saved through PlayerPrefsX. Execute signs each request with the session
 * id, sends it through BackendLogic and wraps the result as Metadata. Errors go to
 * ApiErrorHandler, and responses with a bad signature are rejected. When the server reports a
 * master data version different from MasterDataManager's, master data is reloaded before the
 * callback runs. ExecuteWithAck builds a two-step send on Execute, and onStartRequest,
 * onFinishRequest and isDuringExecution bracket each request.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Niku.Service;
using Beltelio;
using Beltelio.Logic.Backend;
using Beltelio.Util;
using Niku.Models.Data;

/// <summary>
/// アプリケーションロジック
/// </summary>
public class ApplicationLogic
{
    /// <summary>
    /// Debug-only switch: when set, the next successful response is made to carry a different
    /// master data version, which forces the reload path once, and then the switch resets itself.
    /// </summary>
    public static bool forceUpdateMasterDebug = false;

    //--------------------------------------------------------------------------
    // イベント
    //--------------------------------------------------------------------------
    public event Action onStartRequest;
    public event Action onFinishRequest;

    //--------------------------------------------------------------------------
    // シングルトン
    //--------------------------------------------------------------------------
    public static ApplicationLogic instance
    {
        get { return SingletonContainer.GetInstance<ApplicationLogic>(); }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ApplicationLogic()
    {
        // Starts with an empty version response, so version-dependent properties can be read
        // before the version API has answered.
        versionInfo = new RequiredVersionResponse();
        isDuringExecution = false;
    }

    //バージョン情報
    public RequiredVersionResponse versionInfo { get; set; }

    public bool isAppStoreInApply
    {
        get
        {
            // True only on iOS, and only when versionInfo.applyVersion equals the running
            // Config.version.
            return Config.isIOS && versionInfo.applyVersion == Config.version;
        }
    }

    //--------------------------------------------------------------------------
    // セッション
    //--------------------------------------------------------------------------
    public string sessionId
    {
        // Kept in VolatileSettings, unlike the player values below, which PlayerPrefsX saves on
        // every set.
        get { return VolatileSettings.GetString("niku_session_id", string.Empty); }
        set { VolatileSettings.SetString("niku_session_id", value); }
    }

    public bool hasSession
    {
        get { return string.IsNullOrEmpty(sessionId) == false; }
    }

    //バックアップ用の引き継ぎコード
    public string backupTransferCode
    {
        get { return PlayerPrefsX.GetString("niku_backup_transfer_code", string.Empty); }
        private set { PlayerPrefsX.SetStringAndSave("niku_backup_transfer_code", value); }
    }

    //バックアップ用の引き継ぎコードの保持制限日時
    public DateTime backupTransferCodeLimit
    {
        get { return PlayerPrefsX.GetDateTime("niku_backup_transfer_code_limit", DateTime.MinValue); }
        private set { PlayerPrefsX.SetDateTimeAndSave("niku_backup_transfer_code_limit", value); }
    }

    //バックアップ用の引き継ぎコード有効切れかどうか
    public bool backupTransferCodeExpired
    {
        // A limit that was never stored stays DateTime.MinValue, which counts as expired.
        get { return backupTransferCodeLimit < DateTimeUtil.Now; }
    }

    // プレイヤーコード
    public string playerCode
    {
        get { return PlayerPrefsX.GetString("niku_player_code", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("niku_player_code", value); }
    }

    public string crittercismUsername
    {
        get
        {
            // Example: an empty player code in a debug build gives "###NEW_PLAYER", and code ABC
            // in a non-debug build gives ABC.
            string crittercismUsername = playerCode;
            if (string.IsNullOrEmpty(crittercismUsername))
            {
                crittercismUsername = "NEW_PLAYER";
            }
            if (Config.isDebug)
            {
                crittercismUsername = "###" + crittercismUsername;
            }
            return crittercismUsername;
        }
    }
    // プレイヤーID
    public string playerId
    {
        get { return PlayerPrefsX.GetString("niku_player_id", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("niku_player_id", value); }
    }

    // ゲーム内認証に使用するトークン
    public string gameToken
    {
        get { return PlayerPrefsX.GetString("niku_game_token", string.Empty); }
        set { PlayerPrefsX.SetStringAndSave("niku_game_token", value); }
    }

    /// <summary>
    /// ゲーム内認証に使用するトークンがあるか
    /// </summary>
    public bool hasGameToken
    {
        get { return string.IsNullOrEmpty(gameToken) == false; }
    }

    // 同意した利用規約のバージョン
    public int agreementVersion
    {
        // Defaults to -1, so a player who never agreed is below any latest version of 0 or more.
        get { return PlayerPrefsX.GetInt("agreement_version", -1); }
        set { PlayerPrefsX.SetIntAndSave("agreement_version", value); }
    }

    // 最後にお知らせを表示した日時
    public DateTime lastNewsShown
    {
        get { return PlayerPrefsX.GetDateTime("niku_last_news_shown", DateTime.MinValue); }
        set { PlayerPrefsX.SetDateTimeAndSave("niku_last_news_shown", value); }
    }

    // 最後に挑戦アイテム(デイリーミッション)を表示した日時
    public DateTime lastChallengeShown
    {
        get { return PlayerPrefsX.GetDateTime("niku_last_challenge_shown", DateTime.MinValue); }
        set { PlayerPrefsX.SetDateTimeAndSave("niku_last_challenge_shown", value); }
    }

    // 次にお知らせを表示する日時
    // 0:00／6:00／12:00／19:00
    public DateTime nextNewsShow
    {
        get
        {
            var lastShown = lastNewsShown;

            var newsShowTimes = new List<int>
            {
                0, 6, 12, 19
            };

            int lastShownHour = lastShown.Hour;

            // Starts from midnight of the last shown day; the time of day is dropped here and
            // chosen below.
            var baseDate = new DateTime(lastNewsShown.Year, lastNewsShown.Month, lastNewsShown.Day);

            // lastShownHour以降の時間リストを取得し、lastShownHourが最後だったら明日の最初の時間を使用
            var matchHours = newsShowTimes.FindAll(hour => hour > lastShownHour);

            if (matchHours.Count == 0)
            {
                baseDate = baseDate.AddDays(1);
            }
            else
            {
                matchHours.Sort((x, y) => x.CompareTo(y));
                baseDate = baseDate.AddHours(matchHours.FirstOrDefault());
            }

            return baseDate;
        }
    }

    // 次に挑戦アイテム(デイリーミッション)を表示する日時
    // このゲームの都合上1日1回4:00に表示
    public DateTime nextChallengeShow
    {
        get
        {
            var lastShown = lastChallengeShown;

            // Always 4:00 on the day after the last shown date, whatever the time of showing.
            // Example: shown at 2:00 or at 23:00 on one day, both give 4:00 the next day.
            var baseDate = new DateTime(lastShown.Year, lastShown.Month, lastShown.Day, 4, 0, 0);
            baseDate = baseDate.AddDays(1);

            return baseDate;
        }
    }

    //マスターデータのバージョン
    public string masterDataVersion { get; private set; }

    //APIによる更新を実行しているかどうか
    public bool isDuringExecution { get; set; }

    /// <summary>
    /// 利用規約に同意した
    /// </summary>
    public void Agreement()
    {
        // Stores the latest version from the current version response, so isRequiredAgreement
        // stays false until that version rises.
        agreementVersion = versionInfo.latestAgreementVersion;
    }

    /// <summary>
    /// 利用規約に同意が必要だったら true
    /// </summary>
    public bool isRequiredAgreement
    {
        get
        {
            return agreementVersion < versionInfo.latestAgreementVersion;
        }
    }

    public void ExecuteWithAck(AbstractRequest request, Action<Metadata> callback, bool checkMasterData = true, bool parseOnSeparateThread = false, Func<bool> checkCanRetryFunc = null, params BackendOption[] options)
    {
        // A fresh token goes with the first call. After that call succeeds, the same request
        // object, still carrying the token, is resent with ack set to 1. The callback receives the
        // second result, or the first one if that failed.
        string ackToken = Guid.NewGuid().ToString();
        request.parameters["ack_token"] = ackToken;
        Execute<object>(request, metadata1 =>
        {
            if (metadata1.isSuccess)
            {
                request.parameters["ack"] = 1;
                Execute<object>(request, metadata =>
                {
                    callback.Invoke(metadata);
                }, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options);
            }
            else
            {
                callback.Invoke(metadata1);
            }
        }, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options);
    }

    public void Execute<T>(AbstractRequest request, Action<Metadata> callback, bool checkMasterData = true, bool parseOnSeparateThread = false, Func<bool> checkCanRetryFunc = null, params BackendOption[] options)
    {
        if (Config.isDebug)
        {
            Debug.Log("ApplicationLogic#Execute request.url=" + request.url);
        }

        // ゲーム操作開始前コールバック
        if (Array.IndexOf(options, BackendOption.DontCallOnRequest) < 0)
        {
            onStartRequest.Call();
        }
        isDuringExecution = true;

        if (Array.IndexOf(options, BackendOption.Compressed) >= 0)
        {
            // The Compressed option is passed on to the server as is_compressed=1.
            request.parameters["is_compressed"] = 1;
        }

        var backendRequest = CreateBackendRequest(request);
        // The signature is computed from the current session id and kept on backendRequest, so the
        // response signature can be checked against it below.
        backendRequest.SetupSignature(sessionId);

        BackendLogic.Instance.Send<T>(
            backendRequest,
            backendResult =>
            {
                if (Config.isDebug)
                {
                    Debug.Log("ApplicationLogic#Execute backendResult.hasError=" + backendResult.hasError);
                    Debug.Log("ApplicationLogic#Execute backendResult.errorCode=" + backendResult.errorCode);
                }
                // Built before branching, so the error, master-data and plain paths all report the
                // same Metadata.
                var doWant = backendResult.hasError ? Metadata.CreateError(backendResult) : Metadata.CreateSuccess(backendResult);
                var needsSignatureCheck = CheckNeedsSignatureCheck(request.url);

                if (backendResult.hasError)
                {
                    // Error handling, including any retry, is delegated with the same options, and
                    // its resulting metadata is what the caller receives.
                    ApiErrorHandler.HandleError<T>(doWant, request, retryMetadata =>
                    {
                        callback.Invoke(retryMetadata);
                    }, checkMasterData, parseOnSeparateThread, checkCanRetryFunc, options);
                }
                else if (needsSignatureCheck && !backendResult.CheckSignature(backendRequest.signature))
                {
                    // URLs whose last segment has no dot must carry a valid signature. On a
                    // mismatch the player is sent back to the title, and the callback is not
                    // invoked.
                    ApiErrorHandler.ShowBackTitleWindow("レスポンスが不正です。");
                }
                else
                {
                    // A successful response resets the consecutive login error counter.
                    Metadata.loginErrorCount = 0;
                    if (Config.isDebug && forceUpdateMasterDebug)
                    {
                        backendResult.responseObject.masterDataVersion = MasterDataManager.masterDataVersion + 1;
                        forceUpdateMasterDebug = false;
                    }
                    this.masterDataVersion = backendResult.responseObject.masterDataVersion;

                    var currentVersion = MasterDataManager.masterDataVersion;
                    var isEqualToCurrentVersion = this.masterDataVersion == currentVersion;
                    var isLoggedIn = LoginManager.isLoggedIn;
                    var isNotEmpty = string.IsNullOrEmpty(this.masterDataVersion) == false;

                    // Reloads only when checks are wanted, the player is logged in, the server
                    // sent a non-empty version and that version differs from the local one.
                    // Example: local 10 with server 11 triggers a reload; server empty or 10 does
                    // not.
                    if (checkMasterData && isLoggedIn && isNotEmpty && !isEqualToCurrentVersion)
                    {
                        DebugScreen.Log(typeof(T).Name + "のAPIでマスタデータ[" + currentVersion + "] → [" + this.masterDataVersion + "]", false);
                        // The local version is updated before the reload starts, so requests
                        // finishing in the meantime see equal versions and do not start another
                        // reload.
                        MasterDataManager.masterDataVersion = masterDataVersion;

                        new Niku.Service.SystemService().Version((RequiredVersionResponse response) =>
                        {
                            // If versionInfo says the app must update, the player returns to the
                            // title instead of reloading. A failed reload also returns to the
                            // title, and in both cases the callback is not invoked.
                            if (versionInfo.needsUpdate)
                            {
                                ApiErrorHandler.ShowBackTitleWindow("アプリがアップデートされました。");
                            }
                            else
                            {
                                ForceUpdateMaster(() =>
                                {
                                    callback.Invoke(doWant);
                                },  errorData =>
                                {
                                    ApiErrorHandler.ShowBackTitleWindow("ゲームデータのロードに失敗しました。");
                                });
                            }
                        }, null, false);
                    }
                    else
                    {
                        callback.Invoke(doWant);
                    }
                }

                // ゲーム操作終了時コールバック
                if (Array.IndexOf(options, BackendOption.DontCallOnRequest) < 0)
                {
                    onFinishRequest.Call();
                }
                isDuringExecution = false;
        }, parseOnSeparateThread, options);
    }

    private void ForceUpdateMaster(Action onSuccess, Action<ErrorData> onFailure)
    {
        // If master data is already loaded, only the needed updates are fetched; otherwise the
        // local cache is loaded first.
        var updateMode =
            MasterDataManager.instance.isLoaded ? SystemService.MasterUpdateMode.UpdateIfNecessary : SystemService.MasterUpdateMode.LoadCacheThenUpdateIfNecessary;

        SystemServiceGenerated.New().MasterAndMaterial(onSuccess, onFailure, updateMode);
    }

    private bool CheckNeedsSignatureCheck(string url)
    {
        // Example: a URL ending in user/login needs a check, and one ending in list.json does not.
        var parts = url.Split('/');
        var lastPart = parts[parts.Length - 1];
        var needsSignatureCheck = !lastPart.Contains(".");
        return needsSignatureCheck;
    }

    private static BackendRequest CreateBackendRequest(AbstractRequest request)
    {
        // Copies the method, URL, parameters and timeout; Execute adds the signature afterwards.
        var backendRequest = new BackendRequest(request.requestMethod, request.url)
        {
            parameters = request.parameters,
            timeout = request.timeout
        };
        return backendRequest;
    }

    public void SetBackupTransferCode(Niku.Models.Data.Response.RequestTransferResponse requestTransferResponse)
    {
        // An empty transfer code leaves the stored code and limit untouched; otherwise both are
        // saved together.
        if (!string.IsNullOrEmpty(requestTransferResponse.transferCode))
        {
            backupTransferCode = requestTransferResponse.transferCode;
            backupTransferCodeLimit = requestTransferResponse.expireTime;
        }
    }
}
