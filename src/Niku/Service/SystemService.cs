/*
 * Wraps the client's system-level server calls as callback-based methods on one service class:
 * version check, master data download, terms agreement, signup and login, login bonus and
 * campaigns, account transfer, push tokens, codes, logs and small settings. Most endpoints follow
 * one shape. They build a request object, fill its parameters dictionary and pass it to
 * ApplicationLogic.instance.Execute; on success they decode the typed response with
 * GetResponseContents, apply side effects to shared singletons and call onSuccess, and on failure
 * they forward metadata.error. Several calls depend on earlier ones: Version stores versionInfo,
 * which Master reads for table division and the parameterless Agreement reads for the agreement
 * id, and Signup and Login store the session id and game token on ApplicationLogic. Master data
 * loading first loads the materials JSON, then reads the cache or downloads, parses on a worker
 * thread and reports completion back on the main thread.
 */
using System;
using System.Collections.Generic;

using Beltelio;
using Beltelio.Logic.Backend;

using Niku.Common;
using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;

using UnityEngine;
using Beltelio.Util;
using Valtetec.Models.Data.Response;

namespace Niku.Service
{
    /// <summary>
    /// Implements the base class's endpoint overrides and adds convenience overloads (Version,
    /// parameterless Agreement, the two-string Signup, one-argument ClientError, SaveToken) that
    /// pick a platform or fill defaults before delegating to an override.
    /// </summary>
    public class SystemService : SystemServiceGenerated
    {
        /// <summary>
        /// Time the login bonus was last received, shared by all instances because it is static. It
        /// starts at default(DateTime), the earliest possible value, so NeedToCallLoginBonusAPI
        /// returns true until Userinfo or LoginBonus stores the server's lastLoginBonusAt here.
        /// </summary>
        public static DateTime lastLoginBonusReceived = new DateTime();
        
        /// <summary>
        /// Resolves MyPageApiManager.instance on every read instead of holding its own reference.
        /// </summary>
        private static MyPageApiManager mypageApiManager { get { return MyPageApiManager.instance; } }
        
        /// <summary>
        /// Threshold for the indicator chosen in UpdateMaster. More than 5 obsolete tables (for
        /// example 6) selects the long indicator; 5 or fewer, or a null list, selects the short
        /// one.
        /// </summary>
        const int loadingChangeCount = 5;
        /// <summary>
        /// Number of retries allowed per partial table request when the returned masterDataVersion
        /// differs from the cache's versionOnServer. With 2, a table is requested at most three
        /// times, and the third response is accepted even if it still mismatches.
        /// </summary>
        const int retryDifferentVersionCount = 2;

        /// <summary>
        /// Chooses the iOS endpoint when Config.platformCode equals the iOS code, and the Android
        /// endpoint for every other code. The overridden signatures have no ignoreErrorHandle
        /// parameter, so the flag is stored in ignoreErrorHandleTmp and read back when the platform
        /// method builds its request; this assignment must stay before the call.
        /// </summary>
        public void Version(
            Action<RequiredVersionResponse> onSuccess,
            Action<ErrorData> onFailure = null,
            bool ignoreErrorHandle = false)
        {
            ignoreErrorHandleTmp = ignoreErrorHandle;
            if (Config.platformCode == Config.PlatformCodeIOS)
            {
                IOSVersion((response) =>
                {
                    onSuccess.Call(response);
                }, ((metadata) =>
                {
                    onFailure.Call(metadata);
                }));
            }
            else
            {
                AndroidVersion((response) =>
                {
                    onSuccess.Call(response);
                }, ((error) =>
                {
                    onFailure.Call(error);
                }));
            }
        }

        /// <summary>
        /// Carries ignoreErrorHandle from Version into AndroidVersion and IOSVersion. The value
        /// persists between calls, so a direct call to either platform method reuses whatever the
        /// last Version call stored (false initially).
        /// </summary>
        bool ignoreErrorHandleTmp = false;

        /// <summary>
        /// Sends the Android required-version request. On success it saves the decoded response as
        /// ApplicationLogic.instance.versionInfo before calling onSuccess; Master and the
        /// parameterless Agreement read that object, so this call has to finish first.
        /// </summary>
        public override void AndroidVersion(OnSuccessAndroidVersion onSuccess, OnFailureAndroidVersion onFailure)
        {
            AndroidRequiredVersionRequest request = new AndroidRequiredVersionRequest();
            request.ignoreErrorHandle = ignoreErrorHandleTmp;

            ApplicationLogic.instance.Execute<RequiredVersionResponse>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        // GetResponseContents decodes the body and calls back with the typed
                        // response; true and ShieldLoadingType.Short are the arguments nearly
                        // every endpoint in this class passes.
                        metadata.GetResponseContents <RequiredVersionResponse>((response) =>
                        {
                            ApplicationLogic.instance.versionInfo = response;
                            onSuccess(response);
                        },
                        true, ShieldLoadingType.Short);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                });
        }

        /// <summary>
        /// Same flow as AndroidVersion with the iOS request type; both write versionInfo the same
        /// way before onSuccess.
        /// </summary>
        public override void IOSVersion(OnSuccessIOSVersion onSuccess, OnFailureIOSVersion onFailure)
        {
            IOSRequiredVersionRequest request = new IOSRequiredVersionRequest();
            request.ignoreErrorHandle = ignoreErrorHandleTmp;

            ApplicationLogic.instance.Execute<RequiredVersionResponse>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        metadata.GetResponseContents<RequiredVersionResponse>((response) =>
                        {
                            ApplicationLogic.instance.versionInfo = response;
                            onSuccess(response);
                        },
                        true, ShieldLoadingType.Short);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                });
        }
        /// <summary>
        /// Selects how MasterAndMaterial obtains master data after materials.json has loaded; the
        /// switch there shows which path each value takes.
        /// </summary>
        public enum MasterUpdateMode
        {
            /// <summary>
            /// キャッシュが古い場合はダウンロードする
            /// </summary>
            LoadCacheThenUpdateIfNecessary,
            /// <summary>
            /// キャッシュが古い場合はダウンロードする（ローカルキャッシュを読み込まない）
            /// </summary>
            UpdateIfNecessary,
            /// <summary>
            /// キャッシュにかかわらず強制的にダウンロードする
            /// </summary>
            ForceUpdateAll,
        }
        
        #region Async Downloading
        
        /// <summary>
        /// mater.jsonのダウンロード及びロードを行います。ダウンロードするファイルは以下
        /// * materials.json
        /// * master.json
        /// MemoryStorage に member data がすでに存在することを前提とします。
        /// </summary>
        public void MasterAndMaterial(System.Action onSuccess, Action<ErrorData> onFailure = null, MasterUpdateMode updateMode = MasterUpdateMode.LoadCacheThenUpdateIfNecessary)
        {
            // Forces a garbage collection so unreferenced objects are reclaimed before the large
            // JSON files are loaded.
            System.GC.Collect();
            // materials.json is loaded first, and master data is only fetched from its success
            // callback, so the two loads run in sequence.
            Singleton<AssetBundleLoader>.Instance.LoadMaterialsJson(
                () =>
                {
                    switch (updateMode)
                    {
                        case MasterUpdateMode.LoadCacheThenUpdateIfNecessary:
                            LoadFromCacheOrDownloadMaster(onSuccess, onFailure);
                            break;
                        case MasterUpdateMode.UpdateIfNecessary:
                            // Asks the master data manager which caches are obsolete without
                            // reading the local cache first, and updates only those tables.
                            List<IMasterDataCache> caches = AbstractService.masterDataManager.GetObsoleteCacheList();
                            UpdateMaster(caches, onSuccess, onFailure);
                            break;
                        case MasterUpdateMode.ForceUpdateAll:
                            // A null list stands for every table: UpdateMaster then shows the
                            // short indicator and Master issues one full request.
                            UpdateMaster(null, onSuccess, onFailure);
                            break;
                    }
                },
                () =>
                {
                    // When materials loading fails, the return-to-title window is shown; onFailure
                    // is not invoked on this path.
                    ApiErrorHandler.ShowBackTitleWindow("ゲームデータのロードに失敗しました。");
                });
        }

        /// <summary>
        /// ローカルキャッシュから最新の Master データを読み込みにいきますが、失敗した場合はサーバーから最新のデータを取得します。
        /// いずれにせよ App 実行中に取得されたデータを最新版とします。
        /// サーバーへのリクエストが行われる場合は indicator が表示されます。
        /// </summary>
        /// <param name="onSuccess"> 最新master読み込み成功時に呼ばれます </param>
        /// <param name="onError"> onSuccess を呼び出せない場合はこちらが呼ばれます </param>
        void LoadFromCacheOrDownloadMaster(Action onSuccess, Action<ErrorData> onError = null)
        {
            Debug.Log("LoginManager#LoadFromCache");

            // LoadFromCache either succeeds with all tables current or reports the invalid caches,
            // which go to UpdateMaster so that only those tables are downloaded.
            MasterDataManager.LoadFromCache(
                () =>
                {
                    onSuccess.Call();
                },
                (invalidCaches) =>
                {
                    UpdateMaster(invalidCaches, onSuccess, onError);
                });
        }

        /// <summary>
        /// 指定されたテーブルをサーバーから強制的に取得し、キャッシュと Masterdata を更新します。
        /// ※ invalidCaches に null を指定した場合は全てのキャッシュを書き換えます
        /// </summary>
        void UpdateMaster(List<IMasterDataCache> invalidCacheList, Action onSuccess, Action<ErrorData> onError = null)
        {
            Debug.Log("LoginManager#UpdateMaster");

            // The same loadType is passed to HideLoading on both the success and error paths, so
            // the show and hide calls stay paired. Example: 8 invalid caches gives Long, 3 gives
            // Short, and null gives Short.
            ShieldLoadingType loadType = invalidCacheList != null && invalidCacheList.Count > loadingChangeCount ?
                ShieldLoadingType.Long : ShieldLoadingType.Short;
            
            // アプリのすみに indicator を表示します
            Singleton<LoadingManager>.Instance.ShowLoading(loadType);

            // Calls the private list-taking Master overload on the instance from New(). On success
            // the hero cache refresh runs before the indicator is hidden, and onSuccess is called
            // last.
            New().Master(invalidCacheList,
                (masterResponse)=>
                {
                    // キャッシュされているユーザー編成のデータも更新する
                    HeroData.SetHeroCustomCacheData();
                    
                    // 処理中 indicator を消す
                    Singleton<LoadingManager>.Instance.HideLoading(loadType);

                    onSuccess.Call();
                },
                (error) =>
                {
                    // マスタデータのダウンロード or 反映に失敗しました。
                    Singleton<LoadingManager>.Instance.HideLoading(loadType);
                    onError.Call(error);
                });
        }


        /// <summary>
        /// Base override with no table list; passing null makes the private overload take the
        /// single full-request path.
        /// </summary>
        public override void Master(OnSuccessMaster onSuccess, OnFailureMaster onFailure)
        {
            Master(null, onSuccess, onFailure);
        }
        
        /// <summary>
        /// Downloads master data either as one request or as one request per invalid table. A
        /// single request is used when the list is null, when it covers every cache, or when
        /// versionInfo.masterDataTableDivided is false. Example: with 40 caches, 3 invalid and
        /// division enabled, three table requests are sent; with 40 of 40 invalid, one request is
        /// sent.
        /// </summary>
        void Master(List<IMasterDataCache> invalidCaches, OnSuccessMaster onSuccess, OnFailureMaster onFailure)
        {
            MasterDataRequestEx request = new MasterDataRequestEx();

            // Asks for compressed transfer only when the request reports that a compressed file is
            // available; otherwise options is an empty array.
            var options = request.isCompressedFileAvailable ?
                new BackendOption[] { BackendOption.Compressed } : new BackendOption[] { };

            
            // cache データの総数
            int itemCount = AbstractService.masterDataManager.masterData.caches.Length;
            
            // マスタデータが大きい場合は分割して取得するか
            bool isDivided = ApplicationLogic.instance.versionInfo.masterDataTableDivided;
            
            // async で partial data request を呼ぶかどうか判定
            bool useSingleRequest = invalidCaches == null || invalidCaches.Count == itemCount || !isDivided;
            
            if (useSingleRequest)
            {
                // The full request passes no cache entry and a retry count of 0, so
                // DoMasterDataRequest skips the version-mismatch retry.
                DoMasterDataRequest(request, false, null, onSuccess, onFailure, 0, options);
            }
            else
            {
                // These locals are shared by all partial-request callbacks. hasError becomes true
                // if any table fails, errorResponse keeps the last error written, and
                // successResponse keeps the last value a success callback received, which
                // DoMasterDataRequest passes as null.
                MasterDataResponse successResponse = null;
                ErrorData errorResponse = null;

                bool hasError = false;
                
                // list の一つずつを async で処理
                Task<object> requestTask = new Task<object>();

                foreach (IMasterDataCache cache in invalidCaches)
                {
                    // Copied to a local so each queued lambda captures its own cache rather than
                    // the loop variable.
                    IMasterDataCache obsoleteCache = cache;
                    
                    // MasterDataTableRequest targets one table by name. Each partial request gets
                    // the retry budget and reuses the compression options chosen above.
                    MasterDataRequestEx partialRequest = new MasterDataTableRequest(obsoleteCache.tableName);
                    requestTask.Add(() =>
                    {
                        DoMasterDataRequest(partialRequest, true, obsoleteCache, (response) =>
                        {
                            successResponse = response;
                            // Each request signals requestTask with CallbackSuccess or
                            // CallbackError; the OnFinish handler then chooses the caller's
                            // callback from hasError.
                            requestTask.CallbackSuccess();
                        }, (errorData) =>
                        {
                            hasError = true;
                            errorResponse = errorData;
                            requestTask.CallbackError();
                            
                        } , retryDifferentVersionCount, options);
                    });
                    
                }

                // The finish handler is registered before Start is called, so it is in place
                // before any queued request runs. A single failed table makes the whole batch
                // report onFailure, even if the other tables succeeded.
                requestTask.OnFinish(() =>
                {
                    // 全てのリクエストが終わったらコールを返す。
                    if (!hasError)
                    {
                        onSuccess(successResponse);
                    }
                    else
                    {
                        onFailure(errorResponse);
                    }
                });

                requestTask.Start();
            }
        }

        /// <summary>
        /// Executes one master request, checks the returned version when a cache entry is given,
        /// then parses and stores the data on a worker thread. isPartialTable controls whether all
        /// tables are replaced or only cacheData.tableName; cacheData is null for the full request.
        /// </summary>
        void DoMasterDataRequest(MasterDataRequestEx request, bool isPartialTable, IMasterDataCache cacheData, OnSuccessMaster onSuccess, OnFailureMaster onFailure, int retryCount = 0, params BackendOption[] options)
        {
            ApplicationLogic.instance.Execute<MasterData>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        // バージョンチェック
                        if( cacheData != null && metadata.backendResult.responseObject.masterDataVersion != cacheData.versionOnServer && retryCount != 0)
                        {
                            retryCount--;
                            Debug.LogError(string.Format("required_versionのmaster_data_versionと{0}.json内のmaster_data_versionがずれています", cacheData.tableName));
                            DoMasterDataRequest(request, isPartialTable, cacheData, onSuccess, onFailure, retryCount , options);
                            New().MasterDataVersionError(cacheData.tableName, (response) =>
                            {
                                DebugScreen.Log("version不一致のためエラーapiを叩いた");
                            });

                            return;
                        }
                        
                        
                        // master の解析はスレッドで実行する
                        ThreadManager.instance.RunAsync(
                            () =>
                            {
                                // CPU process
                                var masterData = metadata.GetResponseContents<MasterData>();
                               
                                if(isPartialTable == false)
                                    AbstractService.masterDataManager.SetMasterData(masterData, null);
                                else
                                {
                                    Debug.Log(cacheData.tableName);    
                                    // A partial response replaces only the named table, while the
                                    // null table list above replaces everything.
                                    AbstractService.masterDataManager.SetMasterData(masterData,new string[] {cacheData.tableName});
                                }

                                // The master log is written under the table name for partial
                                // requests and under "master" otherwise; responseText is passed by
                                // reference.
                                string apiName = "master";

                                if (cacheData != null && !string.IsNullOrEmpty(cacheData.tableName))
                                {
                                    apiName = cacheData.tableName;
                                }
                                
                                ApiLogUtil.WriteToMasterLogFile(apiName, ref metadata.backendResult.responseText);
                            },
                            () =>
                            {
                                // Main GUI Thread
                                // UIThread process
                                onSuccess(null);
                            }, true, ShieldLoadingType.Long, System.Threading.ThreadPriority.Normal);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                },
                false, true, null,options);
        }
        
        #endregion

        /// <summary>
        /// Defaults a null onFailure to a no-op and takes the agreement id from
        /// versionInfo.latestAgreementVersion, so it depends on Version having stored versionInfo.
        /// </summary>
        public void Agreement(OnSuccessAgreement onSuccess, OnFailureAgreement onFailure = null)
        {
            onFailure = onFailure != null ? onFailure : (errorData =>
            {
                // NOP
                // Webviewの同意画面を表示しているのでonFailureはnull値でもだいじょうぶ。
            });
            int agreementId = ApplicationLogic.instance.versionInfo.latestAgreementVersion;
            Agreement(agreementId, onSuccess, onFailure);
        }
        
        public override void Agreement(int agreementId, OnSuccessAgreement onSuccess, OnFailureAgreement onFailure)
        {
            AgreementRequest request = new AgreementRequest();
            request.parameters["agreement_id"] = agreementId;
            
            ApplicationLogic.instance.Execute<AgreementResponse>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        metadata.GetResponseContents<AgreementResponse>((response) =>
                        {
                            // Records the agreement on ApplicationLogic before the caller's
                            // onSuccess runs.
                            ApplicationLogic.instance.Agreement();
                            onSuccess(response);
                        },
                        true, ShieldLoadingType.Short);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                });
        }

		#region login

		//RequestChallengeRequest
        public override void RequestChallenge(
                OnSuccessRequestChallenge onSuccess,
                OnFailureRequestChallenge onFailure)
        {
            // Fetches the challenge string that the two-string Signup overload signs.
            RequestChallengeRequest request = new RequestChallengeRequest();

                ApplicationLogic.instance.Execute<RequestChallengeResponse>(
                    request,
                    (metadata) =>
                    {
                        if (metadata.isSuccess)
                        {
                            metadata.GetResponseContents<RequestChallengeResponse>((response) =>
                            {
                                onSuccess(response);
                            },
                            true, ShieldLoadingType.Short);
                        }
                        else
                        {
                            onFailure(metadata.error);
                        }
                    });
        }

        public void Signup(
            string challenge,//RequestChallengeResponse.challenge
            int platform,
            string version,
            OnSuccessSignup onSuccess,
            OnFailureSignup onFailure
            )
        {
            string key = "SIGNUP_HMAC_KEY_PLACEHOLDER";
            // Signs the challenge with HMAC-SHA256 under the key above and sends the hex digest as
            // the response parameter; the advertising id is left as string.Empty.
            string response = DigestUtil.HmacSha256Hex(challenge, key);
            string adid = string.Empty;
            Signup(challenge, response, adid, platform, version, onSuccess, onFailure);
        }

        public override void Signup(
                string challenge,//RequestChallengeResponse.challenge
                string response,
                string adid,
                int platform,
                string version,
                OnSuccessSignup onSuccess,
                OnFailureSignup onFailure)
        {
            SignupRequest request = new SignupRequest();
            request.parameters["challenge"] = challenge;
            request.parameters["response"] = response;
            request.parameters["adid"] = adid;
            request.parameters["platform"] = platform;
            request.parameters["version"] = version;

            ApplicationLogic.instance.Execute<SignupResponse>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        // The signup-complete ad event is sent as soon as the request succeeds,
                        // before the response body is decoded.
                        MobageAdEventSender.SendSignupCompleteEvent();
                        
                        metadata.GetResponseContents<SignupResponse>((signupResponse) =>
                        {
                            // The session id and game token are stored on ApplicationLogic before
                            // onSuccess, so they are already set when the caller's handler runs;
                            // Login takes a game token as a parameter.
                            ApplicationLogic.instance.sessionId = signupResponse.sessionId;
                            ApplicationLogic.instance.gameToken = signupResponse.gameToken;

                            onSuccess(signupResponse);
                        },
                        true, ShieldLoadingType.Short);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                });
        }

        /// <summary>
        /// On success it stores the new session id, the backup transfer code from
        /// response.transfer, the loading-screen messages and the daily campaign push list, all
        /// before onSuccess.
        /// </summary>
        public override void Login(
            string adid,
            string gameToken,//Logout.gameToken
            int platform,
            string version, 
            OnSuccessLogin onSuccess,
            OnFailureLogin onFailure)
        {
            LoginRequest request = new LoginRequest();
            request.parameters["adid"] = adid;
            request.parameters["game_token"] = gameToken;
            request.parameters["platform"] = platform;
            request.parameters["version"] = version;

            ApplicationLogic.instance.Execute<LoginResponse>(
                request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        metadata.GetResponseContents<LoginResponse>((response) =>
                        {
                            ApplicationLogic.instance.sessionId = response.sessionId;
                            ApplicationLogic.instance.SetBackupTransferCode(response.transfer);
                            LoadingMessageData.messagesData = response.loadingMessages;
                            LocalNotificationHelper.SetDailyCampaignPushList(response.dailyCampaignPushNotifications);

                            onSuccess(response);
                        },
                        true, ShieldLoadingType.Short);
                    }
                    else
                    {
                        onFailure(metadata.error);
                    }
                });
        }

		#endregion login
		
		#region login_bonus

		/// <summary>
		/// Returns true when the last receipt is strictly before the most recent 04:00 boundary. At
		/// 03:30 on day D the boundary is 04:00 on D-1; at 10:00 on D it is 04:00 on D. Example:
		/// now is 10:00 on D and the last receipt was 03:59 on D, so the result is true; a receipt
		/// at exactly 04:00 on D makes CompareTo return 0, so the result is false.
		/// </summary>
		public static bool NeedToCallLoginBonusAPI(DateTime now, DateTime lastLoginBonusReceived)
		{
			DateTime time1 = lastLoginBonusReceived;
			DateTime time2;
			// Before 04:00 the current day is treated as having begun at 04:00 the previous
			// calendar day.
			if (now.CompareTo (new DateTime (now.Year, now.Month, now.Day, 4, 0, 0)) == -1) 
			{
				time2 = new DateTime (now.Year, now.Month, now.Day, 4, 0, 0).AddDays (-1);

			} else {
				time2 = new DateTime (now.Year, now.Month, now.Day, 4, 0, 0);
		
			}
			return time1.CompareTo (time2) == -1;
		}

		//LoginBonusRequestをするかの判定があるものとして。。。
		public void LoginBonusIfNeeded(
			Action<LoginBonusResponse> onSuccess,
			Action<ErrorData> onFailure = null)
		{
			DateTime now = DateTimeUtil.Now;
			
			if (NeedToCallLoginBonusAPI (now, lastLoginBonusReceived)) 
			{
				// All local push notifications are reset only on the path where a bonus request is
				// due, before that request is sent.
				LocalNotificationHelper.ResetAllLocalPushNotification();
				LoginBonus (
					(response) => {
						// The response is also handed to LoginBonusPageScene for display.
						LoginBonusPageScene.loginBonusResponse = response;
						onSuccess.Call (response);
					},
					(errorData) => {
						onFailure.Call (errorData);
					}
				);
			} 
			else 
			{
				// When no request is needed, onSuccess receives null, so callers have to treat a
				// null response as "no bonus request was made".
				onSuccess.Call (null);
			}
		}

		/// <summary>
		/// ログインボーナスの状態を取得します。
		/// </summary>
		public override void LoginBonus(
			OnSuccessLoginBonus onSuccess,
			OnFailureLoginBonus onFailure)
		{
			LoginBonusRequest request = new LoginBonusRequest ();

			ApplicationLogic.instance.Execute<LoginBonusResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<LoginBonusResponse>((response) => {
							// Updating lastLoginBonusReceived here makes the next
							// NeedToCallLoginBonusAPI check compare against the server's latest
							// time.
							lastLoginBonusReceived = response.lastLoginBonusAt;
							Debug.Log("lastLoginBonusReceived=" + lastLoginBonusReceived);
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		
		#endregion login_bonus

		#region login_campaign

		public override void LoginCampaign(
			string loginCampaignIds,
			OnSuccessLoginCampaign onSuccess,
			OnFailureLoginCampaign onFailure)
		{
			LoginCampaignRequest request = new LoginCampaignRequest ();
			// All campaign ids are sent together as one string parameter.
			request.parameters["login_campaign_ids"] = loginCampaignIds;
			
			ApplicationLogic.instance.Execute<LoginCampaignResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<LoginCampaignResponse> ((response) => {
							// LoginBonusPageScene is told whether any campaigns came back (a count
							// of zero means none) and receives the full response.
							bool hasLoginCampaign = response.playerLoginCampaigns.Count != 0;
							LoginBonusPageScene.hasLoginCampaign = hasLoginCampaign;
							LoginBonusPageScene.loginCampaignResponse = response;
							
							onSuccess(response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		
		#endregion login_campaign

		#region userinfo

		public override void Userinfo(
			OnSuccessUserinfo onSuccess,
			OnFailureUserinfo onFailure)
		{
			UserinfoRequest request = new UserinfoRequest ();

			ApplicationLogic.instance.Execute<UserinfoResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<UserinfoResponse> ((response) => {
							// Stores the full player data and refreshes lastLoginBonusReceived, so
							// a Userinfo call alone is enough for the later login bonus check.
							AbstractService.playerDataManager.SetPlayerLargeData(response.player);
							//ログインボーナス用
							lastLoginBonusReceived = response.player.lastLoginBonusAt;
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion userinfo

		#region editname
		
		//Userinfo
		public override void Editname(
			string name,
			OnSuccessEditname onSuccess,
			OnFailureEditname onFailure)
		{
			EditnameRequest request = new EditnameRequest ();
			request.parameters ["name"] = name;

			ApplicationLogic.instance.Execute<EditnameResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<EditnameResponse> ((response) => {
							// Stores the returned player data with the extra true flag and sends
							// analytics before onSuccess.
							AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
							MobageAdEventSender.SendAnalytics();
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);

					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		
		#endregion editname
		
		#region checkname
		
		//Registername or Editname
		public override void Checkname(
			string name,
			OnSuccessCheckname onSuccess,
			OnFailureCheckname onFailure)
		{
			// Only asks the server about the name; nothing is stored locally.
			ChecknameRequest request = new ChecknameRequest ();
			request.parameters ["name"] = name;

			ApplicationLogic.instance.Execute<ChecknameResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<ChecknameResponse> ((response) => {
							onSuccess(response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion checkname

		#region transfer

		public override void RequestTransfer(
			OnSuccessRequestTransfer onSuccess,
			OnFailureRequestTransfer onFailure)
		{
			RequestTransferRequest request = new RequestTransferRequest ();

			ApplicationLogic.instance.Execute<RequestTransferResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<RequestTransferResponse> ((response) => {
							// The whole response is stored as the backup transfer code, while
							// Login stores response.transfer through the same method.
							ApplicationLogic.instance.SetBackupTransferCode(response);
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		public override void Transfer(
			string transferSessionId,
			OnSuccessTransfer onSuccess,
			OnFailureTransfer onFailure)
		{
			// Sends the transfer session id; this method stores nothing locally and only forwards
			// the response.
			TransferRequest request = new TransferRequest ();
			request.parameters ["transfer_session_id"] = transferSessionId;

			ApplicationLogic.instance.Execute<TransferResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<TransferResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion transfer
		
		#region snstransfer
		
		public override void RegisterSNSTransfer(
			int snsType,// 1=Twitter, 2=Facebook
			string snsId,
			OnSuccessRegisterSNSTransfer onSuccess,
			OnFailureRegisterSNSTransfer onFailure)
			{
			// snsType and snsId are sent unchanged; SNSTransfer sends the same pair to its own
			// endpoint.
			RegisterSNSTransferRequest request = new RegisterSNSTransferRequest();
			request.parameters ["sns_type"] = snsType;
			request.parameters ["sns_id"] = snsId;

			ApplicationLogic.instance.Execute<RegisterSNSTransferResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<RegisterSNSTransferResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
			}

		public override void SNSTransfer(
			int snsType,// 1=Twitter, 2=Facebook
			string snsId,
			OnSuccessSNSTransfer onSuccess,
			OnFailureSNSTransfer onFailure)
		{
			// Sends the same two parameters as RegisterSNSTransfer and only forwards the decoded
			// response.
			SNSTransferRequest request = new SNSTransferRequest();
			request.parameters ["sns_type"] = snsType;
			request.parameters ["sns_id"] = snsId;
			
			ApplicationLogic.instance.Execute<SNSTransferResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<SNSTransferResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		
		#endregion snstransfer
		

		#region save_apns_token

		public void SaveToken(string token, System.Action onSuccess, System.Action<ErrorData> onFailure)
		{
			// The platform comes from Unity's Application.platform here, not from
			// Config.platformCode as in Version. Android sends a GCM token and iPhone an APNs
			// token; any other platform, such as the editor, succeeds at once without a request.
			if (Application.platform == RuntimePlatform.Android)
			{
				SaveGcmToken(token, response =>
				{
					onSuccess.Call();
				}, error =>
				{
					onFailure.Call(error);
				});   
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SaveApnsToken(token, response =>
				{
					onSuccess.Call();
				}, error =>
				{
					onFailure.Call(error);
				});                
			}
			else
			{
				onSuccess.Call();
			}
		}
		
		/// <summary>
		/// Registers an iOS push token; the token and any failure are written to the debug screen.
		/// </summary>
		public override void SaveApnsToken(string token, OnSuccessSaveApnsToken onSuccess, OnFailureSaveApnsToken onFailure)
		{
			DebugScreen.Log("SaveApnsToken token=" + token);

			SaveApnsTokenRequest request = new SaveApnsTokenRequest();
			request.parameters["token"] = token;

			ApplicationLogic.instance.Execute<SaveApnsTokenResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<SaveApnsTokenResponse>((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						DebugScreen.Log("SaveApnsToken Failure");
						onFailure(metadata.error);
					}
				}
			);
		}

		/// <summary>
		/// Android counterpart of SaveApnsToken, with debug-screen logs for the token, success and
		/// failure.
		/// </summary>
		public override void SaveGcmToken(string token, OnSuccessSaveGcmToken onSuccess,
			OnFailureSaveGcmToken onFailure)
		{
			DebugScreen.Log("SaveGcmToken token=" + token);
			SaveGcmTokenRequest request = new SaveGcmTokenRequest();
			request.parameters["token"] = token;
			ApplicationLogic.instance.Execute<SaveGcmTokenResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						DebugScreen.Log("SaveGcmToken Success");
						metadata.GetResponseContents<SaveGcmTokenResponse>((response) => {
							onSuccess (response);
						},
							true, ShieldLoadingType.Short);
					} else {
						DebugScreen.Log("SaveGcmToken Failure");
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion save_apns_token
		
		#region serial

		public override void Serial(
			string serialCode,
			OnSuccessSerial onSuccess,
			OnFailureSerial onFailure)
		{
			SerialRequest request = new SerialRequest ();
			request.parameters ["serial_code"] = serialCode;


			ApplicationLogic.instance.Execute<SerialResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<SerialResponse> ((response) => {
							// onSuccess runs before the my-page API mark is cleared, so code in
							// the handler still sees the marked state.
							onSuccess (response);
                            //ここで叩いていいのか不明だが、マイページ用APIはコード入力時にはサーバー側コードコード＆スキルコードが決められていない可能性があるので、キャッシュ削除しておく。　24043
                            AbstractService.myPageApiManager.UnmarkMypageApiCalled();
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion serial
		
		#region invite_code

		public override void InviteCode(
			int inviteCode ,
			OnSuccessInviteCode onSuccess,
			OnFailureInviteCode onFailure)
		{
			InviteCodeRequest request = new InviteCodeRequest ();
			request.parameters ["invite_code"] = inviteCode;

			ApplicationLogic.instance.Execute<InviteCodeResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<InviteCodeResponse> ((response) => {
							// Same order as Serial: onSuccess first, then the my-page API mark is
							// cleared.
							onSuccess (response);
                            //ここで叩いていいのか不明だが、マイページ用APIはコード入力時にはサーバー側コードコード＆スキルコードが決められていない可能性があるので、キャッシュ削除しておく。　24043
                            AbstractService.myPageApiManager.UnmarkMypageApiCalled();

						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion invite_code

		#region news

		public override void News(
			OnSuccessNews onSuccess,
			OnFailureNews onFailure)
		{
			// Fetches news and forwards the decoded response without storing it.
			NewsRequest request = new NewsRequest ();

			ApplicationLogic.instance.Execute<NewsResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<NewsResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion news
		
		#region photon_appkey

		public override void PhotonAppkey(
			OnSuccessPhotonAppkey onSuccess,
			OnFailurePhotonAppkey onFailure)
		{
			// Fetches the app key and forwards the decoded response; nothing is cached here.
			PhotonAppkeyRequest request = new PhotonAppkeyRequest ();

			ApplicationLogic.instance.Execute<PhotonAppkeyResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<PhotonAppkeyResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}	
		
		#endregion photon_appkey
		
		#region photon_error

		public override void PhotonError(	
			int status , 
			string errorMessage , 
			string operationCode , 
			OnSuccessPhotonError onSuccess,
			OnFailurePhotonError onFailure)
		{
			// status, errorMessage and operationCode are sent as given; the response is only
			// forwarded.
			PhotonErrorRequest request = new PhotonErrorRequest ();
			request.parameters ["status"] = status;
			request.parameters ["error_message"] = errorMessage;
			request.parameters ["operation_code"] = operationCode;

			ApplicationLogic.instance.Execute<PhotonErrorResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<PhotonErrorResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}	

		#endregion photon_error
		

		#region invited_log

		public override void InvitedLog(
			string app,
			OnSuccessInvitedLog onSuccess,
			OnFailureInvitedLog onFailure)
		{
			InvitedLogRequest request = new InvitedLogRequest ();
			// app is sent as a string, and the response is forwarded without local storage.
			request.parameters ["app"] = app;

			ApplicationLogic.instance.Execute<InvitedLogResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<InvitedLogResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion invited_log

		#region game_log

		public override void GameLog(
			string gameLog,
			string referenceCode,
			OnSuccessGameLog onSuccess,
			OnFailureGameLog onFailure)
		{
			GameLogRequest request = new GameLogRequest ();
			request.parameters ["game_log"] = gameLog;
			request.parameters ["reference_code"] = referenceCode;

			// Unlike the other endpoints, Execute gets three extra arguments here: true, false and
			// a callback that always returns false.
			ApplicationLogic.instance.Execute<GameLogResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<GameLogResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
				,true
				,false
				,()=>{
					return false;
				}     
				);
		}

		#endregion game_log

		#region client_error
		
		
		//onSuccess以下なしは廃止した形として保持
		public void ClientError(
			string errorMessage
		)
		{
			// Convenience overload that passes null for both callbacks; the override below checks
			// each one for null before calling it.
			ClientError(errorMessage, null, null);
		}

		public override void ClientError(
			string errorMessage,
			OnSuccessClientError onSuccess,
			OnFailureClientError onFailure)
		{
			ClientErrorRequest request = new ClientErrorRequest ();
			request.parameters [ClientErrorRequest.ERROR_MESSAGE] = errorMessage;

			ApplicationLogic.instance.Execute<ClientErrorResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						// This GetResponseContents call leaves out the true and
						// ShieldLoadingType.Short arguments that the other endpoints pass.
						metadata.GetResponseContents<ClientErrorResponse> ((response) => {
							if (onSuccess != null) onSuccess (response);
						});
					} else if (onFailure != null) {
						onFailure (metadata.error);
					}
				}
			);
		}

		#endregion client_error

		#region ping


		public override void Ping(
			OnSuccessPing onSuccess,
			OnFailurePing onFailure)
		{
			// Sends an empty request and forwards the decoded response unchanged.
			PingRequest request = new PingRequest ();

			ApplicationLogic.instance.Execute<PingResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<PingResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion ping

		#region edit_secret_password

		public override void EditSecretPassword(
			int secretQuestionId,//= 秘密の質問ＩＤ
			string secretAnswer,
			OnSuccessEditSecretPassword onSuccess,
			OnFailureEditSecretPassword onFailure)
		{
			// Sends the chosen question id and the answer text; nothing is cached locally.
			EditSecretPasswordRequest request = new EditSecretPasswordRequest ();
			request.parameters ["secret_question_id"] = secretQuestionId;
			request.parameters ["secret_answer"] = secretAnswer;

			ApplicationLogic.instance.Execute<EditSecretPasswordResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<EditSecretPasswordResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion edit_secret_password

		#region check_secret_password

		public override void CheckSecretPassword(
			OnSuccessCheckSecretPassword onSuccess,
			OnFailureCheckSecretPassword onFailure)
		{
			// Takes no parameters and returns the decoded response to the caller as is.
			CheckSecretPasswordRequest request = new CheckSecretPasswordRequest ();


			ApplicationLogic.instance.Execute<CheckSecretPasswordResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<CheckSecretPasswordResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion check_secret_password

		#region battle_record

		public override void BattleRecord(
			OnSuccessBattleRecord onSuccess,
			OnFailureBattleRecord onFailure)
		{
			// Takes no parameters; the battle record response is only forwarded.
			BattleRecordRequest request = new BattleRecordRequest();
			ApplicationLogic.instance.Execute<BattleRecordResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<BattleRecordResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion battle_record

		#region story_data


		public override void StoryData(
			int storyNumber,
			OnSuccessStoryData onSuccess,
			OnFailureStoryData onFailure)
		{
			StoryDataRequest request = new StoryDataRequest ();
			request.parameters ["story_number"] = storyNumber;

			ApplicationLogic.instance.Execute<StoryDataResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<StoryDataResponse> ((response) => {
							// Fully qualified because inside this class the name StoryData refers
							// to this method; the returned entries are passed to SetDataList
							// before onSuccess.
							Niku.Models.Data.StoryData.SetDataList(response.storyDataResponses);
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion story_data

		#region master_data_version_error

		/// <summary>
		/// Reports a table whose version disagreed with required_version; DoMasterDataRequest calls
		/// this with a callback that only writes to the debug screen.
		/// </summary>
		public override void MasterDataVersionError(
			string tableName,
			OnSuccessMasterDataVersionError onSuccess,
			OnFailureMasterDataVersionError onFailure)
		{
			MasterDataVersionErrorRequest request = new MasterDataVersionErrorRequest ();
			request.parameters ["table_name"] = tableName;
			
			ApplicationLogic.instance.Execute<MasterDataVersionErrorResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<MasterDataVersionErrorResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion master_data_version_error

		#region edit_deck_name

		public override void EditDeckName(
			int deckType,
			int deckId,
			string name,
			OnSuccessEditDeckName onSuccess,
			OnFailureEditDeckName onFailure)
		{
			EditDeckNameRequest request = new EditDeckNameRequest ();
			request.parameters ["deck_type"] = deckType;
			request.parameters ["deck_id"] = deckId;
			request.parameters ["name"] = name;

			ApplicationLogic.instance.Execute<EditDeckNameResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<EditDeckNameResponse> ((response) => {
							// The deck type picks which local deck cache receives the returned
							// playerDeck: Quest, Coliseum or SoloColiseum. Any other value updates
							// no cache, but onSuccess still runs.
							switch (deckType) {
							case (int)AbstractEditDeckSelectPageScene.EditDeckType.Quest:
								PlayerRegularDeckData.PutPlayerDeckData (response.playerDeck);
								break;
							case (int)AbstractEditDeckSelectPageScene.EditDeckType.Coliseum:
								PlayerColiseumTagDeckData.PutPlayerDeckData (response.playerDeck);
								break;
							case (int)AbstractEditDeckSelectPageScene.EditDeckType.SoloColiseum:
								PlayerColiseumSingleDeckData.PutPlayerDeckData (response.playerDeck);
								break;
							}
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}

		#endregion edit_deck_name

		#region store_review

		public override void ReviewRate(
			int storeReviewTermId,
			int rate,
			OnSuccessReviewRate onSuccess,
			OnFailureReviewRate onFailure)
		{
			// Sends the review term id and the rating; ReviewMessage below sends a free-text
			// message for the same term.
			ReviewRateRequest request = new ReviewRateRequest ();
			request.parameters ["store_review_term_id"] = storeReviewTermId;
			request.parameters ["rate"] = rate;

			ApplicationLogic.instance.Execute<ReviewRateResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<ReviewRateResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}	

		public override void ReviewMessage(
			int storeReviewTermId,
			string message,
			OnSuccessReviewMessage onSuccess,
			OnFailureReviewMessage onFailure)
		{
			ReviewMessageRequest request = new ReviewMessageRequest ();
			request.parameters ["store_review_term_id"] = storeReviewTermId;
			request.parameters ["message"] = message;

			ApplicationLogic.instance.Execute<ReviewMessageResponse> (
				request,
				(metadata) => {
					if (metadata.isSuccess) {
						metadata.GetResponseContents<ReviewMessageResponse> ((response) => {
							onSuccess (response);
						},
						true, ShieldLoadingType.Short);
					} else {
						onFailure(metadata.error);
					}
				}
			);
		}
		
		#endregion store_review

		#region app_log

		public override void AppLog(
			int logType,
			string page,
			int category,
			int id,
			OnSuccessAppLog onSuccess,
			OnFailureAppLog onFailure)
		{
			AppLogRequest request = new AppLogRequest ();
			request.parameters ["log_type"] = logType;
			request.parameters ["page"] = page;
			request.parameters ["category"] = category;
			request.parameters ["id"] = id;
			
			// The callback ignores the result, so onSuccess and onFailure are never called;
			// callers should not wait on them.
			ApplicationLogic.instance.Execute<AppLogResponse> (
				request,
				//ログ送るだけなのでFailureもSuccessも何もしない
				(metadata) => {
					
				});
		}

		#endregion app_log

	}
}
