// Stand-in for the push notification plugin's component (GCM). Registration reaches it and the sender id is
// kept, but no push service answers: no token is handed out and no message arrives.
using System;
using UnityEngine;

public class GCMInterface : MonoBehaviour
{
	public string registrationId { get { return string.Empty; } }
	public bool notificationEnabled { get; set; }
	public string senderId { get; private set; }
	public string notificationIcon { get; private set; }

	event Action<string> onRegister;
	event Action<string> onMessage;

	public void Register(string senderId) { this.senderId = senderId; }
	public void Unregister() { senderId = null; }
	public void SetNotificationIcon(string iconName) { notificationIcon = iconName; }
	public void AddOnRegisterListener(Action<string> listener) { onRegister += listener; }
	public void RemoveOnRegisterListener(Action<string> listener) { onRegister -= listener; }
	public void AddOnMessageListener(Action<string> listener) { onMessage += listener; }
}
