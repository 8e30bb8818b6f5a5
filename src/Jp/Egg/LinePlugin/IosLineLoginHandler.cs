/*
 * Drives the native LINE login plugin linked into the iOS binary. Init stores the instance pointer
 * that the native init returns, and Login passes that pointer back. Logout logs out and then
 * passes the same pointer to the native destroy call, and Init obtains a fresh pointer.
 */
using System.Runtime.InteropServices;
using System;

namespace Jp.Egg.LinePlugin
{
    public class IosLineLoginHandler : ILinePluginHandler
    {
        IntPtr lineLogin;

        Action<string> loginCallback;

        [DllImport("__Internal")]
        static extern IntPtr _LinePlugin_Init(string receiverName);

        [DllImport("__Internal")]
        static extern void _LinePlugin_Login(IntPtr instance);

        [DllImport("__Internal")]
        static extern void _LinePlugin_Logout (IntPtr instance);

        [DllImport("__Internal")]
        static extern void _LinePlugin_Destroy (IntPtr instance);

        public void Init(string gameObjectName)
        {
            this.lineLogin = _LinePlugin_Init (gameObjectName);
        }

        public void Login()
        {
            _LinePlugin_Login (this.lineLogin);
        }

        public void Logout()
        {
            _LinePlugin_Logout(this.lineLogin);
            _LinePlugin_Destroy (this.lineLogin);
        }
    }
}
