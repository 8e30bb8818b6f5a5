/*
 * Drives the LINE login Java plugin through Unity's Android Java bridge. Init creates the plugin
 * object and hands it the receiver game object's name. Login and Logout return without effect
 * until Init has run.
 */
using UnityEngine;

namespace Jp.Egg.LinePlugin
{
    public class AndroidLineLoginHandler : ILinePluginHandler
    {
        private AndroidJavaObject lineLogin;

        public void Init(string gameObjectName)
        {
            this.lineLogin = new AndroidJavaObject("jp.egg.lineplugin.LineLoginPlugin");
            lineLogin.Call ("Init", new object[]{ gameObjectName });
        }

        public void Login()
        {
            if (this.lineLogin == null)
            {
                return;
            }

            this.lineLogin.Call ("LoginApp");
        }

        public void Logout()
        {
            if (this.lineLogin == null)
            {
                return;
            }
            this.lineLogin.Call ("Logout");
        }
    }
}
