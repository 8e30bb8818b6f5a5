// Stand-in for the LINE login plugin's Java class jp.egg.lineplugin.LineLoginPlugin (reached through
// AndroidJavaObject; this assembly is named after the Java package). No LINE account is signed in: each
// login answers LoginFailed to the receiver object that Init named, as the plugin's messages do.
using UnityEngine;

namespace jp.egg.lineplugin
{
	public class LineLoginPlugin
	{
		string receiverName;

		public void Init(string gameObjectName) { receiverName = gameObjectName; }

		public void LoginApp()
		{
			var receiver = GameObject.Find(receiverName);
			if (receiver != null) receiver.SendMessage("LoginFailed", "not signed in", SendMessageOptions.DontRequireReceiver);
		}

		public void Logout() { }
	}
}
