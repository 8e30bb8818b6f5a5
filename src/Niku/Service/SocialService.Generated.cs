/*
 * Sends friend-related calls to the server: sending, rejecting and accepting friend requests,
 * removing friends, and reading the friend list, received requests and search results. Every
 * method fills a request's parameter map and sends it through ApplicationLogic.instance.Execute.
 * On success it unpacks the typed response with GetResponseContents and calls onSuccess; on
 * failure it forwards result.error to onFailure. The four calls that act on requests (send,
 * reject, reject all, accept) also call myPageApiManager.UnmarkMypageApiCalled before onSuccess.
 * Removal and the three read-only calls change no local state.
 */
using Valtetec.Service;
namespace Niku.Service
{
    /// <summary>
    /// ソーシャルサービス
    /// </summary>
    public class SocialService : SocialServiceGenerated
    {
        /// <summary>
        /// Sends a friend request to the given player id. On success the my-page data are marked as
        /// not fetched before the caller's handler runs, so the handler already sees that state. On
        /// failure the mark is left as it was.
        /// </summary>
        override public void FriendRequest(
            int playerId
            , OnSuccessFriendRequest onSuccess
            , OnFailureFriendRequest onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRequestRequest();
            request.parameters ["player_id"] = playerId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRequestResponse>(
                request,
                (result) =>
                {
                    // GetResponseContents runs the lambda below only on this branch. A failed
                    // result skips it and goes straight to onFailure with result.error.
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRequestResponse> (
                            response => {
                                myPageApiManager.UnmarkMypageApiCalled ();
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Rejects the request from one player id. As with sending, the my-page mark is cleared
        /// only on success, and onSuccess runs after that.
        /// </summary>
        override public void FriendRequestReject(
            int playerId
            , OnSuccessFriendRequestReject onSuccess
            , OnFailureFriendRequestReject onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRequestRejectRequest();
            request.parameters ["player_id"] = playerId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRequestRejectResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRequestRejectResponse> (
                            response => {
                                myPageApiManager.UnmarkMypageApiCalled ();
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Rejects every pending request at once. The request carries no parameters and names no
        /// players, and a success clears the my-page mark like the single reject.
        /// </summary>
        override public void FriendRequestRejectAll(
            OnSuccessFriendRequestRejectAll onSuccess
            , OnFailureFriendRequestRejectAll onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRequestRejectAllRequest();

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRequestRejectAllResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRequestRejectAllResponse> (
                            response => {
                                myPageApiManager.UnmarkMypageApiCalled ();
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Accepts the request from one player id. On success it clears the my-page mark before
        /// onSuccess, like the other calls that act on requests.
        /// </summary>
        override public void FriendRequestAccept(
            int playerId
            , OnSuccessFriendRequestAccept onSuccess
            , OnFailureFriendRequestAccept onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRequestAcceptRequest();
            request.parameters ["player_id"] = playerId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRequestAcceptResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRequestAcceptResponse> (
                            response => {
                                myPageApiManager.UnmarkMypageApiCalled ();
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Removes a friend by player id. Unlike the request calls above, success does not call
        /// UnmarkMypageApiCalled; the response goes straight to onSuccess.
        /// </summary>
        override public void FriendRemove(
            int playerId
            , OnSuccessFriendRemove onSuccess
            , OnFailureFriendRemove onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRemoveRequest();
            request.parameters ["player_id"] = playerId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRemoveResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRemoveResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }
        /// <summary>
        /// Fetches the friend list with an empty parameter map and hands the typed response to
        /// onSuccess unchanged.
        /// </summary>
        override public void FriendList(
            OnSuccessFriendList onSuccess
            , OnFailureFriendList onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendListRequest();

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendListResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendListResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Fetches the requests this player has received. Nothing is cached locally, so each call
        /// goes to the server.
        /// </summary>
        override public void FriendRecievedRequests(
            OnSuccessFriendRecievedRequests onSuccess
            , OnFailureFriendRecievedRequests onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendRecievedRequestsRequest();

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendRecievedRequestsResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendRecievedRequestsResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Looks a player up by player_code, an int here rather than the player_id used by the
        /// other calls. The response is forwarded without local changes.
        /// </summary>
        override public void FriendSearch(
            int playerCode
            , OnSuccessFriendSearch onSuccess
            , OnFailureFriendSearch onFailure
            )
        {
            var request = new Niku.Models.Data.Request.FriendSearchRequest();
            request.parameters ["player_code"] = playerCode;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.FriendSearchResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.FriendSearchResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }
    }
}
