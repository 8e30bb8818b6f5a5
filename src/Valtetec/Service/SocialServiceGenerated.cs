/*
 * Declares friend-related operations. Each is an abstract method with success and failure
 * delegates, plus a shorthand overload that substitutes an empty failure delegate. Four operations
 * identify the other player by an int playerId, and FriendSearch uses an int playerCode instead.
 * FriendList, FriendRecievedRequests and FriendRequestRejectAll take no arguments beyond their
 * callbacks. Nothing is cached, so each list call goes separately to the implementation.
 */
using UnityEngine;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;

namespace Valtetec.Service
{
	public abstract class SocialServiceGenerated : AbstractService
	{
		/// <summary>
		/// Returns a new SocialService on each call; no shared instance is kept here.
		/// </summary>
		public static SocialService New ()
		{
			return new SocialService();
		}

        public delegate void OnSuccessFriendRequest(FriendRequestResponse response);
        public delegate void OnFailureFriendRequest(ErrorData error);
        /// <summary>
        /// playerId is forwarded unchanged; zero or negative ids are not rejected at this level.
        /// </summary>
        public abstract void FriendRequest(int playerId, OnSuccessFriendRequest onSuccess, OnFailureFriendRequest onFailure);
		public void FriendRequest(int playerId, OnSuccessFriendRequest onSuccess)
		{
            FriendRequest(playerId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendRequestRejectAll(FriendRequestRejectAllResponse response);
        public delegate void OnFailureFriendRequestRejectAll(ErrorData error);
        /// <summary>
        /// Takes no player argument, unlike FriendRequestReject below, which acts on one playerId.
        /// </summary>
        public abstract void FriendRequestRejectAll(OnSuccessFriendRequestRejectAll onSuccess, OnFailureFriendRequestRejectAll onFailure);
		public void FriendRequestRejectAll(OnSuccessFriendRequestRejectAll onSuccess)
		{
            FriendRequestRejectAll(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendRequestReject(FriendRequestRejectResponse response);
        public delegate void OnFailureFriendRequestReject(ErrorData error);
        public abstract void FriendRequestReject(int playerId, OnSuccessFriendRequestReject onSuccess, OnFailureFriendRequestReject onFailure);
		public void FriendRequestReject(int playerId, OnSuccessFriendRequestReject onSuccess)
		{
            FriendRequestReject(playerId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendRequestAccept(FriendRequestAcceptResponse response);
        public delegate void OnFailureFriendRequestAccept(ErrorData error);
        public abstract void FriendRequestAccept(int playerId, OnSuccessFriendRequestAccept onSuccess, OnFailureFriendRequestAccept onFailure);
		public void FriendRequestAccept(int playerId, OnSuccessFriendRequestAccept onSuccess)
		{
            FriendRequestAccept(playerId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendRemove(FriendRemoveResponse response);
        public delegate void OnFailureFriendRemove(ErrorData error);
        /// <summary>
        /// FriendRemove has the same argument shape as FriendRequestReject and FriendRequestAccept.
        /// Only the method name and delegate types tell them apart, so a wrong call still compiles.
        /// </summary>
        public abstract void FriendRemove(int playerId, OnSuccessFriendRemove onSuccess, OnFailureFriendRemove onFailure);
		public void FriendRemove(int playerId, OnSuccessFriendRemove onSuccess)
		{
            FriendRemove(playerId, onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendList(FriendListResponse response);
        public delegate void OnFailureFriendList(ErrorData error);
        /// <summary>
        /// Both list operations deliver their data only through the success delegate's response
        /// object; the methods themselves return void.
        /// </summary>
        public abstract void FriendList(OnSuccessFriendList onSuccess, OnFailureFriendList onFailure);
		public void FriendList(OnSuccessFriendList onSuccess)
		{
            FriendList(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendRecievedRequests(FriendRecievedRequestsResponse response);
        public delegate void OnFailureFriendRecievedRequests(ErrorData error);
        public abstract void FriendRecievedRequests(OnSuccessFriendRecievedRequests onSuccess, OnFailureFriendRecievedRequests onFailure);
		public void FriendRecievedRequests(OnSuccessFriendRecievedRequests onSuccess)
		{
            FriendRecievedRequests(onSuccess, delegate(ErrorData error) {});
		}
        public delegate void OnSuccessFriendSearch(FriendSearchResponse response);
        public delegate void OnFailureFriendSearch(ErrorData error);
        /// <summary>
        /// playerCode and playerId are both int, so passing a playerId here compiles without
        /// complaint even though the parameter is named differently.
        /// </summary>
        public abstract void FriendSearch(int playerCode, OnSuccessFriendSearch onSuccess, OnFailureFriendSearch onFailure);
		/// <summary>
		/// The caller of this overload never receives the ErrorData from a failed search, because
		/// the substituted delegate has an empty body.
		/// </summary>
		public void FriendSearch(int playerCode, OnSuccessFriendSearch onSuccess)
		{
            FriendSearch(playerCode, onSuccess, delegate(ErrorData error) {});
		}
	}
}
