// Stand-in for the Google Play Games plugin's helper object, which runs the plugin's callbacks on the game's
// thread: here every action is queued and run in the object's next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public class PlayGamesHelperObject : MonoBehaviour
	{
		static PlayGamesHelperObject instance;
		static readonly List<Action> queue = new List<Action>();

		public static void CreateObject()
		{
			if (instance != null) return;
			var obj = new GameObject("PlayGames_QueueRunner");
			DontDestroyOnLoad(obj);
			instance = obj.AddComponent<PlayGamesHelperObject>();
		}

		public static void RunOnGameThread(Action action)
		{
			lock (queue) queue.Add(action);
		}

		void Update()
		{
			List<Action> actions;
			lock (queue) { actions = new List<Action>(queue); queue.Clear(); }
			foreach (var action in actions) action();
		}
	}
}
