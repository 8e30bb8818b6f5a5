// Stand-in for the push notification plugin's component (GCM). Registration with a sender id is kept and
// answered on the component's next frame with a registration id made on this machine, as the device hands
// one out; no push service is reached and no message arrives.
using System;
using UnityEngine;

public class GCMInterface : MonoBehaviour
{
	public string registrationId { get; private set; } = string.Empty;
	public bool notificationEnabled { get; set; }
	public string senderId { get; private set; }
	public string notificationIcon { get; private set; }

	event Action<string> onRegister;
	event Action<string> onMessage;
	bool registering;

	public void Register(string senderId) { this.senderId = senderId; registering = !string.IsNullOrEmpty(senderId); }
	public void Unregister() { senderId = null; registrationId = string.Empty; }
	public void SetNotificationIcon(string iconName) { notificationIcon = iconName; }
	public void AddOnRegisterListener(Action<string> listener) { onRegister += listener; }
	public void RemoveOnRegisterListener(Action<string> listener) { onRegister -= listener; }
	public void AddOnMessageListener(Action<string> listener) { onMessage += listener; }

	void Update()
	{
		if (!registering) return;
		registering = false;
		registrationId = "local-" + Guid.NewGuid().ToString("N");
		if (onRegister != null) onRegister(registrationId);
	}
}
