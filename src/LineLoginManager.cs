/*
 * Runs one LINE login at a time. Login creates a fresh Android handler named after this object,
 * keeps the caller's callback and starts the plugin. LoginSuccess and LoginFailed pass the result
 * to that callback, reopen the gate and log the plugin out.
 */
using System;
using Jp.Egg.LinePlugin;
using Beltelio;
using Beltelio.Util;
using UnityEngine;


public class LineLoginManager : Singleton<LineLoginManager>
{
    public Action<string> lineLoginCallback;

    private string mid = string.Empty;

    /// <summary>
    /// Static gate: a Login that arrives while another is pending gets an empty string at once
    /// instead of starting a second login.
    /// </summary>
    private static bool canLogin = true;

    public string Mid
    {
        get
        {
            if (!string.IsNullOrEmpty(this.mid))
            {
                // Callers receive the HMAC-SHA256 hex digest under a fixed key, never the raw id;
                // an unset id comes back empty.
                return DigestUtil.HmacSha256Hex(this.mid, "HMAC_KEY_PLACEHOLDER");
            }
            return this.mid;
        }
        set
        {
            this.mid = value;
        }
    }

    public ILinePluginHandler handler
    {
        get;
        protected set;
    }

    public void InitSetting()
    {
        handler = new AndroidLineLoginHandler();
        handler.Init(this.name);
    }

    public void Login(Action<string> callback)
    {
        if (canLogin)
        {
            canLogin = false;
            this.InitSetting();
            this.lineLoginCallback = callback;
            handler.Login();
        }
        else
        {
            callback.Call(string.Empty);
        }
    }

    public void LoginSuccess(string mid)
    {
        canLogin = true;
        this.Mid = mid;
        lineLoginCallback.Call(this.Mid);
        this.handler.Logout();
    }

    public void LoginFailed(string errorMessage)
    {
        canLogin = true;
        lineLoginCallback.Call(null);
        this.handler.Logout();
    }
}
