/*
 * Photon LoadBalancingClient over UDP that registers the custom types when built and passes status
 * changes, operation responses and events on to optional delegate properties. Each override runs
 * the base handling first, so a subscriber sees the client state already updated; with no
 * subscriber, only the base work happens.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

public class NikuPhotonClient : LoadBalancingClient {
	public System.Action<StatusCode> OnStatusChangedCallback	{ get; set; }
	public System.Action<OperationResponse> OnOperationResponseCallback { get; set; }
	public System.Action<EventData> OnEventCallback 	{ get; set; }

	public NikuPhotonClient() : base(ConnectionProtocol.Udp) {
		// 自作データ型を登録
		CustomTypes.Register();
	}

	/// <summary>サーバーとの接続状態の変化をハンドルしてMonoBehaviourにコールバックする機能</summary>
	public override void OnStatusChanged(StatusCode statusCode) {
		base.OnStatusChanged(statusCode);
		if(OnStatusChangedCallback != null) {
			OnStatusChangedCallback(statusCode);
		}
	}

	/// <summary>サーバーから受け取った返答処理をハンドルしてMonoBehaviourにコールバックする機能</summary>
	public override void OnOperationResponse(OperationResponse operationResponse) {
		base.OnOperationResponse(operationResponse);
		if(OnOperationResponseCallback != null) {
			OnOperationResponseCallback(operationResponse);
		}
	}

	/// <summary>サーバーから受け取ったイベント発生通知をハンドルしてMonoBehaviourにコールバックする機能</summary>
	public override void OnEvent(EventData photonEvent) {
		base.OnEvent(photonEvent);
		if(OnEventCallback != null) {
			OnEventCallback(photonEvent);
		}
	}
}
