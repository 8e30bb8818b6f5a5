// The start command: loads the first scene and runs the number of frames named on the command line.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 60;
		GameServerProcess.Start();
		FirstScene.Load();
		EngineLoop.RunFrames(frames);
		Console.WriteLine("ran " + Time.frameCount + " frames, " + Time.time.ToString("F2") + " s; "
			+ "MainSystem " + (MainSystem.Instance != null ? "running" : "missing") + ", "
			+ "cameras " + (MainSystem.G_MainCamera != null ? MainSystem.G_MainCamera.name : "none") + " and "
			+ (MainSystem.G_RingCamera != null ? MainSystem.G_RingCamera.name : "none"));
		return EngineLoop.Exceptions.Count == 0 ? 0 : 1;
	}
}
