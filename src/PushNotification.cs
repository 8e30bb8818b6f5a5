/*
 * Static wrapper around a single GCMInterface component for push notifications. Initialize must
 * run first: it finds or creates the component, copies the notification setting from
 * SettingsManager and reloads it on each settings change, and resets the listener lists. Register
 * then starts registration; the first registration result switches the component over to
 * delivering messages, and both the token and later messages are forwarded to listeners added
 * here.
 */
using System;
using UnityEngine;

public class PushNotification
{
	private static GCMInterface _gcmInterface = null;

	// Whether the app is set to receive GCM service or not
	public static readonly bool available = true;

	public static string deviceToken	// or registrationId
	{
		// Without an interface the token is empty, notifications read as disabled and the setter
		// does nothing.
		get
		{
			return _gcmInterface != null ? _gcmInterface.registrationId : string.Empty;
		}
	}

	public static bool notificationEnabled
	{
		get
		{
			return _gcmInterface != null ? _gcmInterface.notificationEnabled : false;
		}
		set
		{
			if (_gcmInterface != null)
				_gcmInterface.notificationEnabled = value;
		}
	}

	//-------------------------------

    public delegate void OnRegisterDelegate	(string token);
    public delegate void OnMessageDelegate	(string messageJson);
	
	private static event OnRegisterDelegate		_onRegister;
	private static event OnMessageDelegate		_onMessage;

	//-------------------------------

	public static void Initialize ()
	{
		//---- find gcm interface object in your scene.
		if (_gcmInterface == null)
		{
			if ((_gcmInterface = GameObject.FindObjectOfType<GCMInterface>()) == null)
			{
				var gameObj = new GameObject("_Push_Notification_");
				_gcmInterface = gameObj.AddComponent<GCMInterface>();
			}
		}
		
		//---- load setting
		LoadSetting();
		SettingsManager.instance.onSettingChanged += LoadSetting;
		
		//---- clear callbacks
		_onRegister = null;
		_onMessage = null;
	}

	private static void LoadSetting ()
	{
		notificationEnabled = SettingsManager.instance.notificationEnable;
	}

	//-------------------------------

	public static void Register (string apiKey)
	{
		// Uses the interface without a null check, so Initialize must have run.
		_gcmInterface.AddOnRegisterListener(OnRegisterInternal);
		_gcmInterface.Register(apiKey);
		_gcmInterface.SetNotificationIcon("notification_icon");
	}
		
	public static void Unregister ()
	{
		if (_gcmInterface != null)
			_gcmInterface.Unregister();
	}

	private static void OnRegisterInternal (string tokenOrRegistrationId)
	{
		// The register listener removes itself, so it handles one registration result, and message
		// forwarding starts only after that.
		_gcmInterface.RemoveOnRegisterListener(OnRegisterInternal);
		_gcmInterface.AddOnMessageListener(OnMessageInternal);
		
		if (_onRegister != null)
			_onRegister(tokenOrRegistrationId.Trim());
	}
	
	private static void OnMessageInternal (string messageJson)
	{
		if (_onMessage != null)
			_onMessage(messageJson);
	}
	
	//-------------------------------

	public static void AddOnRegisterListener (OnRegisterDelegate func)
	{
		_onRegister += func;
	}

	public static void RemoveOnRegisterListener (OnRegisterDelegate func)
	{
		_onRegister -= func;
	}

	public static void AddOnMessageListener (OnMessageDelegate func)
	{
		_onMessage += func;
	}
	
	public static void RemoveOnMessageListener (OnMessageDelegate func)
	{
		_onMessage -= func;
	}
}
