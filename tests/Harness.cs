/*
 * Sets up each run: it makes a unique folder under the temp path, starts the game server once per
 * process and passes its address through GAME_SERVER, resets the loop on that folder and starts
 * the named components. Screen and Dialog read the view manager's current state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using SYVORIX.UIFrame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene as the host does: a fresh data folder, the server stand-in, the start components.
static class Harness
{
	/// <summary>
	/// Kept for the whole process; tests run one at a time, so it is checked without a lock.
	/// </summary>
	static string server;

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static GameObject Start(string dataDir, params string[] components)
	{
		if (server == null)
		{
			server = GameServer.Server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
		}
		Loop.Reset(dataDir);
		GameObject first = null;
		foreach (string c in components)
		{
			GameObject go = Loop.Start(c);
			if (first == null)
				first = go;
		}
		Loop.Run(1f);
		return first;
	}

	public static string Screen()
	{
		return AY_ViewManager.main.GetCurrScreen().viewName;
	}

	public static bool Dialog(string name)
	{
		return AY_ViewManager.main.GetDialog(name) != null;
	}
}
