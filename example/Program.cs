// The start command: loads the first scene, runs the number of frames named on the command line,
// then sends each further argument as a tap (see Taps) and runs frames until the screen settles.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		GameServerProcess.Start();
		FirstScene.Load();
		var scenes = SceneManager.Instance;
		string page = null;
		scenes.onFinishChangePageScene += () =>
		{
			if (page != Name(scenes.currentPageScene)) Console.WriteLine("frame " + Time.frameCount + ": page " + (page = Name(scenes.currentPageScene)));
		};
		EngineLoop.RunFrames(frames);
		Console.WriteLine("ran " + Time.frameCount + " frames, " + Time.time.ToString("F2") + " s; " + Taps.Describe());
		for (int i = 1; i < args.Length; i++)
		{
			// A URL may open in the tap itself (a dialog's OK).
			int opened = Application.openedURLs.Count;
			var scheduled = LocalNotificationManager.Requests.Values.ToList();
			if (!Taps.Tap(args[i]))
			{
				Console.WriteLine("tap " + args[i] + ": no such handler or button");
				return 1;
			}
			Taps.Settle();
			Console.WriteLine("tap " + args[i] + " -> frame " + Time.frameCount + ": " + Taps.Describe());
			foreach (string url in Application.openedURLs.GetRange(opened, Application.openedURLs.Count - opened)) Console.WriteLine("opened URL " + url);
			foreach (var n in LocalNotificationManager.Requests.Values.Except(scheduled)) Console.WriteLine("local notification " + n.notifyId + " in " + n.seconds + " s: " + n.title + ": " + n.message);
		}
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}

	static string Name(Component scene) { return scene != null ? scene.GetType().Name : "none"; }
}
