/*
 * Reads the launch URL the app was opened with (the Android intent data, or a stored preference on
 * iOS), lets the sequences for transfer, coop join and serial or invite codes act on it, and
 * clears it when the app pauses. The helpers parse the URL's host and query parameters. Every
 * parse failure yields an empty string, so callers can compare results without null or exception
 * checks. EncryptUrlParams and DecryptUrlParams build and read a versioned "vA" prefix around
 * XOR-encrypted values, such as the room code.
 */
using System.Text;
using Beltelio.Util;
using UnityEngine;
using System;

public class URLSchemeProcessor
{
	public const string CoopLineHostName = "joincoop";

	public const string SendSerialCodeHostName = "send_serial_code";

	public const string SendInviteCodeHostName = "send_invite_code";

	private const string URLSchemaParamVersion = "vA";

	/// <summary>
	/// Twenty keys; a key's position (0–19) is written into the encoded value, so reordering the
	/// keys breaks decoding of values built earlier.
	/// </summary>
	private static readonly string[] ParamEncryptKeys = new string[] {
		"KEY_PLACEHOLDER_00", "KEY_PLACEHOLDER_01", "KEY_PLACEHOLDER_02", "KEY_PLACEHOLDER_03", "KEY_PLACEHOLDER_04", 
		"KEY_PLACEHOLDER_05", "KEY_PLACEHOLDER_06", "KEY_PLACEHOLDER_07", "KEY_PLACEHOLDER_08", "KEY_PLACEHOLDER_09", 
		"KEY_PLACEHOLDER_10", "KEY_PLACEHOLDER_11", "KEY_PLACEHOLDER_12", "KEY_PLACEHOLDER_13", "KEY_PLACEHOLDER_14", 
		"KEY_PLACEHOLDER_15", "KEY_PLACEHOLDER_16", "KEY_PLACEHOLDER_17", "KEY_PLACEHOLDER_18", "KEY_PLACEHOLDER_19",};

	/// <summary>
	/// Hash of the last Android intent that was cleared. Android keeps returning the same intent
	/// after a clear, so GetURLSchemeAndroid compares against this to treat that intent as already
	/// used.
	/// </summary>
	private static int clearedIntentHashCode = 0;

	private static bool IsTransferCode
	{
		get
		{
			string urlScheme = GetURLScheme();
			// This is a substring match anywhere in the URL, not a host comparison.
			return urlScheme.Contains("transfer");
		}
	}

	public static void OnApplicationPause(bool paused)
	{
		// On resume the pending URL is acted on; on pause it is cleared, so the same link is not
		// handled again on the next resume.
		if (!paused)
		{
			ProcessURLScheme();
		}
		else
		{
			ClearURLScheme();
		}
	}

	public static void ProcessURLScheme()
	{
		if (IsTransferCode)
		{
			TransferHelper.CallTransferApi();
		}

		JoinCoopSequence.instance.JoinCoopIfNeeded();
		SerialCodeSequenceManager.instance.SendSerialAndInviteCodeIfNeeded();
	}

	public static string GetURLScheme()
	{
		string text = string.Empty;
		if (Config.isAndroid)
		{
			text = GetURLSchemeAndroid();
		}
		else if (Config.isIOS)
		{
			text = GetURLSchemeIOS();
		}
		return text;
	}

	public static void ClearURLScheme()
	{
		if (Config.isAndroid)
		{
			ClearURLSchemeAndroid();
		}
		else if (Config.isIOS)
		{
			ClearURLSchemeIOS();
		}
	}

	public static string EncryptUrlParams(string param)
	{
		// Next's upper bound is exclusive, so index is always a valid key position.
		int index = new System.Random().Next(0, ParamEncryptKeys.Length);
		string key = ParamEncryptKeys[index];
		string encryptedParam = WWW.EscapeURL(EncryptUtil.SimpleXorEncrypt(param, key));
		// The header is the key's first character plus a two-character index padded with 'z'. For
		// example, index 7 gives "z7", so the value starts "vA" + key[0] + "z7"; index 12 gives
		// "12".
		string versionField = key[0] + index.ToString().PadLeft(2, 'z');
		return URLSchemaParamVersion + versionField + encryptedParam;
	}

	public static string DecryptUrlParams(string param)
	{
		try
		{
			// Values without the "vA" prefix are returned unchanged, so plain parameters pass
			// through as they are.
			if (param.StartsWith(URLSchemaParamVersion))
			{
				// The layout is "vA" (0–1), the key character (2), the index (3–4), and the
				// payload (5 onward). For "z7", 'z' becomes '0', giving 7.
				string encryptedParam = WWW.UnEscapeURL(param.Substring(5));
				int index = int.Parse(param.Substring(3, 2).Replace('z', '0'));
				string key = ParamEncryptKeys[index];
				// The key character is checked against the key at that index to reject values
				// built with a different key list.
				if (key[0] != param[2])
				{
					throw new InvalidOperationException();
				}
				return EncryptUtil.SimpleXorDecrypt(encryptedParam, key);
			}
			else
			{
				return param;
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
			return param;
		}
	}

	private static string GetURLSchemeAndroid()
	{
		string text = string.Empty;
		if (!Application.isEditor)
		{
			try
			{
				AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject androidJavaObject2 = androidJavaObject.Call<AndroidJavaObject>("getIntent", new object[0]);
				int intentHashCode = androidJavaObject2.Call<int>("hashCode", new object[0]);
				DebugScreen.Log("GetURLSchemeAndroid intent.hashCode=" + intentHashCode, false);
				// Data is returned only if this intent differs from the cleared one; otherwise the
				// result stays empty.
				if (clearedIntentHashCode != intentHashCode)
				{
					AndroidJavaObject androidJavaObject3 = androidJavaObject2.Call<AndroidJavaObject>("getData", new object[0]);
					text += androidJavaObject3.Call<string>("toString", new object[0]);
				}
			}
			catch
			{
			}
		}
		return text;
	}

	private static string GetURLSchemeIOS()
	{
		return PlayerPrefsX.GetString("niku_url_scheme", string.Empty);
	}

	private static void ClearURLSchemeAndroid()
	{
		if (!Application.isEditor)
		{
			try
			{
				AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject androidJavaObject2 = androidJavaObject.Call<AndroidJavaObject>("getIntent", new object[0]);
				DebugScreen.Log("ClearURLSchemeAndroid intent.hashCode=" + androidJavaObject2.Call<int>("hashCode", new object[0]), false);
				// Only the hash is recorded; the intent itself is left unchanged.
				clearedIntentHashCode = androidJavaObject2.Call<int>("hashCode", new object[0]);
			}
			catch
			{
			}
		}
	}

	private static void ClearURLSchemeIOS()
	{
		PlayerPrefsX.DeleteKeyAndSave("niku_url_scheme");
	}

	public static string GetHost(string urlScheme)
	{
		string result = string.Empty;
		try
		{
			Uri uri = new Uri(urlScheme);
			// An invalid or empty URI throws and leaves the result empty, which never equals any
			// host-name constant.
			result = uri.Host;
		}
		catch
		{
		}
		return result;
	}

	public static bool HasLineCoopInviteURLScheme()
	{
		return GetHost(GetURLScheme()) == CoopLineHostName;
	}

	public static bool IsHost()
	{
		return GetHostUserCode(GetURLScheme()) == ApplicationLogic.instance.playerCode;
	}

	public static string GetHostUserCode(string urlScheme)
	{
		string result = string.Empty;
		try
		{
			string queryParamValues = GetQueryParamValues(urlScheme, "room_code");
			string value = DecryptUrlParams(queryParamValues);
			// The decrypted room code is split on '_'; for "abc_123", the first part "abc" is
			// returned and GetPassword returns "123". A missing second part throws inside the try
			// and gives an empty result.
			result = value.Split('_')[0];
		}
		catch
		{
		}
		return result;
	}

	public static string GetPassword(string urlScheme)
	{
		string result = string.Empty;
		try
		{
			string queryParamValues = GetQueryParamValues(urlScheme, "room_code");
			string value = DecryptUrlParams(queryParamValues);
			result = value.Split('_')[1];
		}
		catch
		{
		}
		return result;
	}

	public static bool HasSendSerialOrInviteCodeURLScheme()
	{
		return HasSendSerialCodeURLScheme() || HasSendInviteCodeURLScheme();
	}

	private static bool HasSendSerialCodeURLScheme()
	{
		return GetHost(GetURLScheme()) == SendSerialCodeHostName;
	}

	private static bool HasSendInviteCodeURLScheme()
	{
		return GetHost(GetURLScheme()) == SendInviteCodeHostName;
	}

	public static int GetInvideCode(string urlScheme)
	{
		return GetQueryParamValues(urlScheme, "invite_code").ToInt32(0);
	}

	public static string GetSerialCode(string urlScheme)
	{
		return GetQueryParamValues(urlScheme, "serial_code");
	}

	public static string GetTransferSessionId(string urlScheme)
	{
		return GetQueryParamValues(urlScheme, "transfer_session_id");
	}

	private static string GetQueryParamValues(string urlScheme, string key)
	{
		string result = string.Empty;
		try
		{
			System.Uri uri = new Uri(urlScheme);
			System.Collections.Generic.Dictionary<string, string> queryParameters = uri.Query.GetQueryParameters();
			// A missing key gives an empty string, not an exception.
			if (queryParameters.ContainsKey(key))
			{
				result = queryParameters[key];
			}
		}
		catch
		{
		}
		return result;
	}
}
