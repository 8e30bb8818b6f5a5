// The start command: loads the first scene and runs the number of frames named on the command line.
using System;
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
		Console.WriteLine("ran " + Time.frameCount + " frames, " + Time.time.ToString("F2") + " s; "
			+ "group " + Name(scenes.currentGroupScene) + ", page " + Name(scenes.currentPageScene)
			+ ", window " + Name(scenes.currentWindowScene));
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}

	static string Name(Component scene) { return scene != null ? scene.GetType().Name : "none"; }
}
