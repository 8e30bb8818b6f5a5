// Starts the game's server stand-in (stubs/GameServer) on this machine, or takes the one already serving the
// port GAME_SERVER_PORT names (so two starts meet), and points the client's server setting (the player pref
// that Config.GameServerUrl reads) at it, the setting PHOTON_SERVER, when unset, at its room relay, and the
// setting HOSTS, when unset, at it for the debug server list's host.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class GameServerProcess
{
	static Process process;
	static string url;

	/// <summary>The port comes from the setting GAME_SERVER_PORT, else a free one.</summary>
	public static string Start()
	{
		if (process == null || process.HasExited) url = Launch();
		// Set on every start, since a test's engine reset may clear the player prefs.
		PlayerPrefs.SetString("niku_game_server_url", url);
		return url;
	}

	static string Launch()
	{
		int port;
		if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PHOTON_SERVER")))
		{
			Environment.SetEnvironmentVariable("PHOTON_SERVER", "localhost:" + (port + 1));
		}
		// The debug panel's server list host and the debug servers it names, likewise.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HOSTS")))
		{
			Environment.SetEnvironmentVariable("HOSTS", "*.debug-server.example=127.0.0.1:" + port);
		}
		try
		{
			// Another start's server already serves this port.
			using (var running = new TcpClient()) running.Connect(IPAddress.Loopback, port);
			return "http://127.0.0.1:" + port + "/";
		}
		catch (SocketException)
		{
		}
		var start = new ProcessStartInfo("dotnet")
		{
			UseShellExecute = false,
			RedirectStandardOutput = true,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
		start.ArgumentList.Add(port.ToString());
		process = Process.Start(start);
		process.StandardOutput.ReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	public static void Stop()
	{
		if (process != null && !process.HasExited)
		{
			process.Kill();
			process.WaitForExit();
		}
		process = null;
	}
}
