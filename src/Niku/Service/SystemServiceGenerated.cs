/*
 * Declares a callback-based request API in which each operation has a success delegate type, a
 * failure delegate type and two overloads. The short overload forwards its arguments unchanged to
 * the abstract full overload and adds a failure callback that does nothing. The subclass decides
 * how each request is made and when either callback runs. The class holds no fields, so no state
 * passes between operations here: results reach the caller through the success delegate as a typed
 * response, or through the failure delegate as an ErrorData. New hands out a fresh SystemService
 * on each call.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Valtetec.Models.Data.Response;

namespace Niku.Service
{
	public abstract class SystemServiceGenerated : AbstractService
	{
		/// <summary>
		/// Each operation has its own success and failure delegate types, even where the signatures
		/// match. C# delegate types are not interchangeable, so a stored delegate of one
		/// operation's type cannot be passed to another operation. A lambda or method group still
		/// converts to any of them.
		/// </summary>
		public delegate void OnSuccessAndroidVersion(RequiredVersionResponse response);
		public delegate void OnFailureAndroidVersion(ErrorData error);
		
		/// <summary>
		/// Convenience overload: any failure the implementation reports goes to an empty handler
		/// and is lost. Through this overload a caller cannot tell a failed request from one still
		/// pending. Use the two-callback overload when the caller must react to errors.
		/// </summary>
		public void AndroidVersion(OnSuccessAndroidVersion onSuccess)
		{
			// The extra argument selects the abstract two-callback overload. The lambda converts
			// to OnFailureAndroidVersion because its single ErrorData parameter and void result
			// match that delegate.
			AndroidVersion(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		/// <summary>
		/// Subclasses implement the request here. Nothing in this class checks onSuccess, onFailure
		/// or any request argument for null, so any validation belongs to the implementation.
		/// </summary>
		public abstract void AndroidVersion(OnSuccessAndroidVersion onSuccess, OnFailureAndroidVersion onFailure);
		
		public delegate void OnSuccessIOSVersion(RequiredVersionResponse response);
		public delegate void OnFailureIOSVersion(ErrorData error);
		
		/// <summary>
		/// AndroidVersion and IOSVersion both deliver a RequiredVersionResponse, but through
		/// separate delegate types. One handler method can serve both, yet a delegate stored as
		/// OnSuccessIOSVersion cannot be passed to AndroidVersion.
		/// </summary>
		public void IOSVersion(OnSuccessIOSVersion onSuccess)
		{
			IOSVersion(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void IOSVersion(OnSuccessIOSVersion onSuccess, OnFailureIOSVersion onFailure);
		
		/// <summary>
		/// As in every pair in this class, the failure delegate receives ErrorData and the success
		/// delegate receives a response type specific to the operation.
		/// </summary>
		public delegate void OnSuccessMaster(MasterDataResponse response);
		public delegate void OnFailureMaster(ErrorData error);
		
		/// <summary>
		/// No request arguments are passed, so anything the request depends on must come from the
		/// implementation itself.
		/// </summary>
		public void Master(OnSuccessMaster onSuccess)
		{
			Master(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Master(OnSuccessMaster onSuccess, OnFailureMaster onFailure);
		
		public delegate void OnSuccessRequestChallenge(RequestChallengeResponse response);
		public delegate void OnFailureRequestChallenge(ErrorData error);
		
		public void RequestChallenge(OnSuccessRequestChallenge onSuccess)
		{
			RequestChallenge(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void RequestChallenge(OnSuccessRequestChallenge onSuccess, OnFailureRequestChallenge onFailure);
		
		public delegate void OnSuccessSignup(SignupResponse response);
		public delegate void OnFailureSignup(ErrorData error);
		
		/// <summary>
		/// All five arguments go to the abstract overload in the same order. No string is checked
		/// for null or empty here, and platform is an unrestricted int, so any range rule is
		/// enforced only by the implementation.
		/// </summary>
		public void Signup(string challenge, string response, string adid, int platform, string version, OnSuccessSignup onSuccess)
		{
			Signup(challenge, response, adid, platform, version, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Signup(string challenge, string response, string adid, int platform, string version, OnSuccessSignup onSuccess, OnFailureSignup onFailure);
		
		public delegate void OnSuccessLogin(LoginResponse response);
		public delegate void OnFailureLogin(ErrorData error);
		
		/// <summary>
		/// Like Signup, every argument is forwarded untouched and in order. A caller that must know
		/// whether a login failed needs the overload that takes onFailure, because this one gives
		/// no signal on failure.
		/// </summary>
		public void Login(string adid, string gameToken, int platform, string version, OnSuccessLogin onSuccess)
		{
			Login(adid, gameToken, platform, version, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Login(string adid, string gameToken, int platform, string version, OnSuccessLogin onSuccess, OnFailureLogin onFailure);
		
		public delegate void OnSuccessUserinfo(UserinfoResponse response);
		public delegate void OnFailureUserinfo(ErrorData error);
		
		public void Userinfo(OnSuccessUserinfo onSuccess)
		{
			Userinfo(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Userinfo(OnSuccessUserinfo onSuccess, OnFailureUserinfo onFailure);
		
		public delegate void OnSuccessEditname(EditnameResponse response);
		public delegate void OnFailureEditname(ErrorData error);
		
		/// <summary>
		/// Editname and Checkname take the same single string and differ only in response type. The
		/// name is forwarded as given, so no trimming or length limit is applied in this class.
		/// </summary>
		public void Editname(string name, OnSuccessEditname onSuccess)
		{
			Editname(name, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Editname(string name, OnSuccessEditname onSuccess, OnFailureEditname onFailure);
		
		public delegate void OnSuccessCheckname(ChecknameResponse response);
		public delegate void OnFailureCheckname(ErrorData error);
		
		public void Checkname(string name, OnSuccessCheckname onSuccess)
		{
			Checkname(name, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Checkname(string name, OnSuccessCheckname onSuccess, OnFailureCheckname onFailure);
		
		public delegate void OnSuccessEditDeckName(EditDeckNameResponse response);
		public delegate void OnFailureEditDeckName(ErrorData error);
		
		/// <summary>
		/// deckType and deckId are two adjacent ints. A swapped pair still compiles, and nothing
		/// here checks either value.
		/// </summary>
		public void EditDeckName(int deckType, int deckId, string name, OnSuccessEditDeckName onSuccess)
		{
			EditDeckName(deckType, deckId, name, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void EditDeckName(int deckType, int deckId, string name, OnSuccessEditDeckName onSuccess, OnFailureEditDeckName onFailure);
		
		public delegate void OnSuccessBattleRecord(BattleRecordResponse response);
		public delegate void OnFailureBattleRecord(ErrorData error);
		
		public void BattleRecord(OnSuccessBattleRecord onSuccess)
		{
			BattleRecord(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void BattleRecord(OnSuccessBattleRecord onSuccess, OnFailureBattleRecord onFailure);
		
		public delegate void OnSuccessAgreement(AgreementResponse response);
		public delegate void OnFailureAgreement(ErrorData error);
		
		/// <summary>
		/// agreementId is forwarded with no range check. Zero or a negative value reaches the
		/// implementation unchanged.
		/// </summary>
		public void Agreement(int agreementId, OnSuccessAgreement onSuccess)
		{
			Agreement(agreementId, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Agreement(int agreementId, OnSuccessAgreement onSuccess, OnFailureAgreement onFailure);
		
		public delegate void OnSuccessLoginBonus(LoginBonusResponse response);
		public delegate void OnFailureLoginBonus(ErrorData error);
		
		public void LoginBonus(OnSuccessLoginBonus onSuccess)
		{
			LoginBonus(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void LoginBonus(OnSuccessLoginBonus onSuccess, OnFailureLoginBonus onFailure);
		
		public delegate void OnSuccessLoginCampaign(LoginCampaignResponse response);
		public delegate void OnFailureLoginCampaign(ErrorData error);
		
		/// <summary>
		/// The parameter is a single string, so the caller must put whatever it holds into one
		/// string before the call. Nothing here splits, joins or checks it.
		/// </summary>
		public void LoginCampaign(string loginCampaignIds, OnSuccessLoginCampaign onSuccess)
		{
			LoginCampaign(loginCampaignIds, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void LoginCampaign(string loginCampaignIds, OnSuccessLoginCampaign onSuccess, OnFailureLoginCampaign onFailure);
		
		public delegate void OnSuccessRequestTransfer(RequestTransferResponse response);
		public delegate void OnFailureRequestTransfer(ErrorData error);
		
		/// <summary>
		/// RequestTransfer takes no arguments and Transfer takes a transferSessionId string. This
		/// class keeps no field that links the two, so any value carried from one call to the other
		/// must be held by the caller.
		/// </summary>
		public void RequestTransfer(OnSuccessRequestTransfer onSuccess)
		{
			RequestTransfer(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void RequestTransfer(OnSuccessRequestTransfer onSuccess, OnFailureRequestTransfer onFailure);
		
		public delegate void OnSuccessTransfer(TransferResponse response);
		public delegate void OnFailureTransfer(ErrorData error);
		
		public void Transfer(string transferSessionId, OnSuccessTransfer onSuccess)
		{
			Transfer(transferSessionId, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Transfer(string transferSessionId, OnSuccessTransfer onSuccess, OnFailureTransfer onFailure);
		
		public delegate void OnSuccessRegisterSNSTransfer(RegisterSNSTransferResponse response);
		public delegate void OnFailureRegisterSNSTransfer(ErrorData error);
		
		/// <summary>
		/// RegisterSNSTransfer and SNSTransfer take identical arguments, an int snsType and a
		/// string snsId. They differ only in the abstract method and response type they reach, so
		/// calling the wrong one compiles and is not caught here.
		/// </summary>
		public void RegisterSNSTransfer(int snsType, string snsId, OnSuccessRegisterSNSTransfer onSuccess)
		{
			RegisterSNSTransfer(snsType, snsId, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void RegisterSNSTransfer(int snsType, string snsId, OnSuccessRegisterSNSTransfer onSuccess, OnFailureRegisterSNSTransfer onFailure);
		
		public delegate void OnSuccessSNSTransfer(SNSTransferResponse response);
		public delegate void OnFailureSNSTransfer(ErrorData error);
		
		public void SNSTransfer(int snsType, string snsId, OnSuccessSNSTransfer onSuccess)
		{
			SNSTransfer(snsType, snsId, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void SNSTransfer(int snsType, string snsId, OnSuccessSNSTransfer onSuccess, OnFailureSNSTransfer onFailure);
		
		public delegate void OnSuccessSaveApnsToken(SaveApnsTokenResponse response);
		public delegate void OnFailureSaveApnsToken(ErrorData error);
		
		/// <summary>
		/// The token string is passed through unchanged, including null or empty.
		/// </summary>
		public void SaveApnsToken(string token, OnSuccessSaveApnsToken onSuccess)
		{
			SaveApnsToken(token, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void SaveApnsToken(string token, OnSuccessSaveApnsToken onSuccess, OnFailureSaveApnsToken onFailure);
		
		public delegate void OnSuccessSaveGcmToken(SaveGcmTokenResponse response);
		public delegate void OnFailureSaveGcmToken(ErrorData error);
		
		/// <summary>
		/// Same single-string forwarding as SaveApnsToken, but it reaches a different abstract
		/// method and reports a SaveGcmTokenResponse.
		/// </summary>
		public void SaveGcmToken(string token, OnSuccessSaveGcmToken onSuccess)
		{
			SaveGcmToken(token, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void SaveGcmToken(string token, OnSuccessSaveGcmToken onSuccess, OnFailureSaveGcmToken onFailure);
		
		public delegate void OnSuccessSerial(SerialResponse response);
		public delegate void OnFailureSerial(ErrorData error);
		
		/// <summary>
		/// serialCode is a string, so its exact text, including leading zeros or case, reaches the
		/// implementation as typed.
		/// </summary>
		public void Serial(string serialCode, OnSuccessSerial onSuccess)
		{
			Serial(serialCode, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Serial(string serialCode, OnSuccessSerial onSuccess, OnFailureSerial onFailure);
		
		public delegate void OnSuccessInviteCode(InviteCodeResponse response);
		public delegate void OnFailureInviteCode(ErrorData error);
		
		/// <summary>
		/// Unlike Serial, the code is an int, so a caller holding text must parse it first, and the
		/// parse drops leading zeros. For example, "0042" becomes 42 before this method sees it.
		/// </summary>
		public void InviteCode(int inviteCode, OnSuccessInviteCode onSuccess)
		{
			InviteCode(inviteCode, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void InviteCode(int inviteCode, OnSuccessInviteCode onSuccess, OnFailureInviteCode onFailure);
		
		public delegate void OnSuccessNews(NewsResponse response);
		public delegate void OnFailureNews(ErrorData error);
		
		public void News(OnSuccessNews onSuccess)
		{
			News(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void News(OnSuccessNews onSuccess, OnFailureNews onFailure);
		
		public delegate void OnSuccessPhotonAppkey(PhotonAppkeyResponse response);
		public delegate void OnFailurePhotonAppkey(ErrorData error);
		
		public void PhotonAppkey(OnSuccessPhotonAppkey onSuccess)
		{
			PhotonAppkey(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void PhotonAppkey(OnSuccessPhotonAppkey onSuccess, OnFailurePhotonAppkey onFailure);
		
		public delegate void OnSuccessPhotonError(PhotonErrorResponse response);
		public delegate void OnFailurePhotonError(ErrorData error);
		
		/// <summary>
		/// status, errorMessage and operationCode are forwarded in this order. As with every short
		/// overload, a failure of this call itself goes to the empty handler, so nothing records
		/// that this call carrying error details did not succeed.
		/// </summary>
		public void PhotonError(int status, string errorMessage, string operationCode, OnSuccessPhotonError onSuccess)
		{
			PhotonError(status, errorMessage, operationCode, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void PhotonError(int status, string errorMessage, string operationCode, OnSuccessPhotonError onSuccess, OnFailurePhotonError onFailure);
		
		public delegate void OnSuccessInvitedLog(InvitedLogResponse response);
		public delegate void OnFailureInvitedLog(ErrorData error);
		
		public void InvitedLog(string app, OnSuccessInvitedLog onSuccess)
		{
			InvitedLog(app, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void InvitedLog(string app, OnSuccessInvitedLog onSuccess, OnFailureInvitedLog onFailure);
		
		public delegate void OnSuccessClientError(ClientErrorResponse response);
		public delegate void OnFailureClientError(ErrorData error);
		
		/// <summary>
		/// Same as PhotonError: the errorMessage is forwarded, and a failure of the call is
		/// swallowed unless the caller uses the full overload.
		/// </summary>
		public void ClientError(string errorMessage, OnSuccessClientError onSuccess)
		{
			ClientError(errorMessage, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void ClientError(string errorMessage, OnSuccessClientError onSuccess, OnFailureClientError onFailure);
		
		public delegate void OnSuccessPing(PingResponse response);
		public delegate void OnFailurePing(ErrorData error);
		
		/// <summary>
		/// Through this overload only success produces a callback. A caller waiting for a reply
		/// cannot tell a failure from a delay.
		/// </summary>
		public void Ping(OnSuccessPing onSuccess)
		{
			Ping(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void Ping(OnSuccessPing onSuccess, OnFailurePing onFailure);
		
		public delegate void OnSuccessGameLog(GameLogResponse response);
		public delegate void OnFailureGameLog(ErrorData error);
		
		/// <summary>
		/// gameLog and referenceCode are both strings, so swapping them compiles. Neither is
		/// checked or altered here.
		/// </summary>
		public void GameLog(string gameLog, string referenceCode, OnSuccessGameLog onSuccess)
		{
			GameLog(gameLog, referenceCode, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void GameLog(string gameLog, string referenceCode, OnSuccessGameLog onSuccess, OnFailureGameLog onFailure);
		
		public delegate void OnSuccessEditSecretPassword(EditSecretPasswordResponse response);
		public delegate void OnFailureEditSecretPassword(ErrorData error);
		
		/// <summary>
		/// secretAnswer is forwarded exactly as given; this class does not alter, trim or keep it.
		/// secretQuestionId is an unchecked int.
		/// </summary>
		public void EditSecretPassword(int secretQuestionId, string secretAnswer, OnSuccessEditSecretPassword onSuccess)
		{
			EditSecretPassword(secretQuestionId, secretAnswer, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void EditSecretPassword(int secretQuestionId, string secretAnswer, OnSuccessEditSecretPassword onSuccess, OnFailureEditSecretPassword onFailure);
		
		public delegate void OnSuccessCheckSecretPassword(CheckSecretPasswordResponse response);
		public delegate void OnFailureCheckSecretPassword(ErrorData error);
		
		/// <summary>
		/// Takes no arguments; the result arrives only as a CheckSecretPasswordResponse through
		/// onSuccess.
		/// </summary>
		public void CheckSecretPassword(OnSuccessCheckSecretPassword onSuccess)
		{
			CheckSecretPassword(onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void CheckSecretPassword(OnSuccessCheckSecretPassword onSuccess, OnFailureCheckSecretPassword onFailure);
		
		public delegate void OnSuccessStoryData(StoryDataResponse response);
		public delegate void OnFailureStoryData(ErrorData error);
		
		/// <summary>
		/// storyNumber is forwarded with no range check.
		/// </summary>
		public void StoryData(int storyNumber, OnSuccessStoryData onSuccess)
		{
			StoryData(storyNumber, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void StoryData(int storyNumber, OnSuccessStoryData onSuccess, OnFailureStoryData onFailure);
		
		public delegate void OnSuccessMasterDataVersionError(MasterDataVersionErrorResponse response);
		public delegate void OnFailureMasterDataVersionError(ErrorData error);
		
		/// <summary>
		/// tableName is the only argument and is forwarded unchanged. A failure of this call is
		/// dropped by the empty handler like every other short overload.
		/// </summary>
		public void MasterDataVersionError(string tableName, OnSuccessMasterDataVersionError onSuccess)
		{
			MasterDataVersionError(tableName, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void MasterDataVersionError(string tableName, OnSuccessMasterDataVersionError onSuccess, OnFailureMasterDataVersionError onFailure);
		
		public delegate void OnSuccessReviewRate(ReviewRateResponse response);
		public delegate void OnFailureReviewRate(ErrorData error);
		
		/// <summary>
		/// rate is an unconstrained int. Any allowed range must be enforced by the caller or the
		/// implementation, since values such as 0 or -1 pass through here.
		/// </summary>
		public void ReviewRate(int storeReviewTermId, int rate, OnSuccessReviewRate onSuccess)
		{
			ReviewRate(storeReviewTermId, rate, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void ReviewRate(int storeReviewTermId, int rate, OnSuccessReviewRate onSuccess, OnFailureReviewRate onFailure);
		
		public delegate void OnSuccessReviewMessage(ReviewMessageResponse response);
		public delegate void OnFailureReviewMessage(ErrorData error);
		
		/// <summary>
		/// Shares storeReviewTermId with ReviewRate but sends a message string instead of a rate.
		/// The two calls are independent, and nothing here requires one before the other.
		/// </summary>
		public void ReviewMessage(int storeReviewTermId, string message, OnSuccessReviewMessage onSuccess)
		{
			ReviewMessage(storeReviewTermId, message, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void ReviewMessage(int storeReviewTermId, string message, OnSuccessReviewMessage onSuccess, OnFailureReviewMessage onFailure);
		
		public delegate void OnSuccessAppLog(AppLogResponse response);
		public delegate void OnFailureAppLog(ErrorData error);
		
		/// <summary>
		/// logType, category and id are all ints placed around the page string. A call that swaps
		/// any two of the ints compiles and reaches the implementation unchanged.
		/// </summary>
		public void AppLog(int logType, string page, int category, int id, OnSuccessAppLog onSuccess)
		{
			AppLog(logType, page, category, id, onSuccess, (ErrorData error) => {}/* ignore error */);
		}
		
		public abstract void AppLog(int logType, string page, int category, int id, OnSuccessAppLog onSuccess, OnFailureAppLog onFailure);
		
		/// <summary>
		/// Creates a new SystemService on every call, with no caching or sharing, so two callers
		/// get independent instances. The parameterless constructor used here must stay accessible
		/// from this class.
		/// </summary>
		public static SystemService New()
		{	
			return new SystemService();
		}
		
	}
}
