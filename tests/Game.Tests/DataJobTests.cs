using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Models.Data;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The data part's jobs against the game's server stand-in, and the rules under them that need
	/// the first scene's singletons.
	/// </summary>
	public class DataJobTests
	{
		static void StartScene()
		{
			UnityEngine.EngineLoop.Reset();
			GameServerProcess.Start();
			// The singletons the first scene holds.
			var root = new UnityEngine.GameObject("BaseScene");
			root.SetActive(false);
			root.AddComponent<BackendWWWAsynchronousSender>();
			// LoadingManager's serialized fields, as the scene file sets them: the loading shield with its
			// panel, and the transition shield's panel.
			var shield = new UnityEngine.GameObject("LoadingShield").AddComponent<ShieldPanel>();
			shield.transform.SetParent(root.transform, false);
			Set(shield, "panel", shield.GetComponent<UIPanel>());
			var transition = new UnityEngine.GameObject("TransitionShield");
			transition.transform.SetParent(root.transform, false);
			var loading = root.AddComponent<LoadingManager>();
			Set(loading, "loadingSheld", shield);
			Set(loading, "_transitionShieldPanel", transition.AddComponent<UIPanel>());
			root.SetActive(true);
			// Worker threads hand their results back to the game thread through it.
			GooglePlayGames.OurUtils.PlayGamesHelperObject.CreateObject();
		}

		internal static void Set(object target, string field, object value)
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			var type = target.GetType();
			while (type.GetField(field, flags) == null) type = type.BaseType;
			type.GetField(field, flags).SetValue(target, value);
		}

		internal static void RunUntil(System.Func<bool> done)
		{
			// Replies come over real HTTP, so each frame waits a little; request timeouts run on game time.
			for (int i = 0; i < 3000 && !done(); i++)
			{
				UnityEngine.EngineLoop.RunFrame();
				System.Threading.Thread.Sleep(2);
			}
			Assert.True(done(), string.Join("\n", UnityEngine.EngineLoop.Exceptions));
		}

		[Fact]
		public void SignUpThenSignInThroughTheGameServer()
		{
			StartScene();
			SectionDataManager.instance.signupSectionData.username = "Tester";

			bool signedUp = false;
			ErrorData error = null;
			LoginManager.instance.StartSignupSequence(() => signedUp = true, e => error = e);
			RunUntil(() => signedUp || error != null);
			Assert.Null(error);
			Assert.True(LoginManager.isLoggedIn);
			Assert.True(ApplicationLogic.instance.hasGameToken);
			Assert.Equal("Tester", PlayerDataManager.instance.playerData.name);

			string firstSession = ApplicationLogic.instance.sessionId;
			bool signedIn = false;
			LoginManager.instance.StartSigninSequence(() => signedIn = true, e => error = e);
			RunUntil(() => signedIn || error != null);
			Assert.Null(error);
			Assert.NotEqual(firstSession, ApplicationLogic.instance.sessionId);
			Assert.Empty(UnityEngine.EngineLoop.Exceptions);
		}

		[Fact]
		public void MasterDataLoadsFromTheUrlTheVersionNames()
		{
			StartScene();
			var service = new SystemService();
			bool loaded = false;
			ErrorData error = null;
			service.Version(version => service.Master(response => loaded = true, e => error = e), e => error = e);
			RunUntil(() => loaded || error != null);
			Assert.Null(error);
			Assert.Equal("Question 1", SecretQuestionData.GetDataById(1).question);
		}

		[Fact]
		public void AnEnvelopeErrorReachesTheCallerWithTheServersCodeAndAction()
		{
			StartScene();
			ApplicationLogic.instance.gameToken = "no-such-token";
			ErrorData error = null;
			new SystemService().Login("", ApplicationLogic.instance.gameToken, Config.platformCode, Config.version, response => { }, e => error = e);
			RunUntil(() => error != null);
			// The server's code comes through; the login error is handed to the caller before its dialog opens.
			Assert.Equal(100017, error.errorCode);
			Assert.Equal(ErrorData.ActionType.None, error.actionType);
		}

		[Fact]
		public void ErrorActionsRetryOrHandTheErrorToTheCaller()
		{
			StartScene();
			var handed = new List<ErrorData.ActionType>();
			System.Action<ErrorData.ActionType, System.Func<bool>> handle = (action, canRetry) =>
				ApiErrorHandler.HandleError<RequestChallengeResponse>(Metadata.CreateError(new ErrorData(1, "", action)), new RequestChallengeRequest(),
					m => handed.Add(m.isSuccess ? ErrorData.ActionType.None : m.error.actionType), false, false, canRetry);
			// The application decides; a retry that may not be retried goes back to the caller.
			handle(ErrorData.ActionType.ApplicationDecide, null);
			handle(ErrorData.ActionType.DialogConfirm, () => false);
			Assert.Equal(new[] { ErrorData.ActionType.ApplicationDecide, ErrorData.ActionType.DialogConfirm }, handed);

			// Retry sends the request again at once, and the caller gets the server's answer.
			handle(ErrorData.ActionType.Retry, null);
			RunUntil(() => handed.Count == 3);
			Assert.Equal(ErrorData.ActionType.None, handed[2]);
			Assert.Empty(UnityEngine.EngineLoop.Exceptions);
		}

		[Fact]
		public void ATimeoutBeforeAnyFailedRequestReachesTheConnectionErrorsHandling()
		{
			StartScene();
			Metadata handed = null;
			// A timeout of 0 runs out at once; a retry that may not be retried goes back to the caller.
			ApplicationLogic.instance.Execute<RequestChallengeResponse>(new RequestChallengeRequest { timeout = 0 }, m => handed = m, false, false, () => false);
			RunUntil(() => handed != null);
			Assert.Equal(ErrorData.ActionType.DialogConfirm, handed.error.actionType);
			Assert.Equal("connection_error_message", handed.error.message);
		}

		[Fact]
		public void MasterDataCacheReadsBackWhatWasSavedUntilTheServersTableVersionChanges()
		{
			StartScene();
			ApplicationLogic.instance.versionInfo = JsonConvert.DeserializeObject<RequiredVersionResponse>("{\"master_data_table_versions\":[{\"table_name\":\"secret_question\",\"version\":\"7\"}]}");
			MasterDataManager.instance.SetMasterData(JsonConvert.DeserializeObject<MasterData>("{\"secret_question\":[{\"id\":3,\"question\":\"Q3\"}]}"));

			List<IMasterDataCache> invalid = null;
			bool loaded = false;
			MasterDataManager.LoadFromCache(() => loaded = true, caches => invalid = caches);
			RunUntil(() => loaded || invalid != null);
			Assert.True(loaded);
			Assert.Equal("Q3", SecretQuestionData.GetDataById(3).question);

			// A newer version of the table on the server makes the saved one stale.
			ApplicationLogic.instance.versionInfo.masterDataTableVersions[0].version = "8";
			loaded = false;
			MasterDataManager.LoadFromCache(() => loaded = true, caches => invalid = caches);
			RunUntil(() => loaded || invalid != null);
			Assert.Equal("secret_question", Assert.Single(invalid).tableName);
		}

		// The music table is kept by row id, which names each clip for the asset list, and by bgm id,
		// by which the sound manager finds a row.
		[Fact]
		public void MusicRowsAreFoundByRowIdAndByBgmId()
		{
			StartScene();
			ApplicationLogic.instance.versionInfo = JsonConvert.DeserializeObject<RequiredVersionResponse>("{\"master_data_table_versions\":[{\"table_name\":\"bgm\",\"version\":\"1\"}]}");
			MasterDataManager.instance.SetMasterData(JsonConvert.DeserializeObject<MasterData>("{\"bgm\":[{\"id\":1,\"bgm_id\":12},{\"id\":2,\"bgm_id\":5}]}"));
			Assert.Equal(new[] { "BGM_12", "BGM_5" }, BgmData.GetBgmName());
			Assert.Equal(2, BgmData.GetDataByBgmId(5).id);
		}
	}
}
