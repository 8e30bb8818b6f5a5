using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mobage.Core.Base.Ui
{
	/// <summary>
	/// Base of the SDK sample screens: a list of named actions (one button each) and the last
	/// message shown, which also goes to the log.
	/// </summary>
	public class TestUi : MonoBehaviour
	{
		protected readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
		protected string message = string.Empty;

		protected void showMessage(string message)
		{
			this.message = message;
			Debug.Log(message);
		}

		protected void AddAction(string label, Action action)
		{
			actions.Add(new KeyValuePair<string, Action>(label, action));
		}
	}
}
