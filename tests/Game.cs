// Test helpers: the game as the start makes and runs it, and what its log said.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Helpers shared by every test class: each test starts the game through Start and then drives it
/// with Do and reads it with Get.
/// </summary>
static class Game
{
	public const string Models = "Assets/Resources/20TH Models/";
	/// <summary>
	/// Filled by the log callback that Start registers and cleared by each Start, so it holds only
	/// the latest game's messages, each as the log type, a colon and the text.
	/// </summary>
	public static readonly List<string> Log = new List<string>();

	public static Player Start(string uploadUrl = "http://127.0.0.1:9/", bool web = false)
	{
		Log.Clear();
		Application.RegisterLogCallback((text, stack, type) => Log.Add(type + ": " + text));
		Player player = new Player(web, uploadUrl);
		player.Start();
		return player;
	}

	/// <summary>
	/// Commands run in the order given, each one finished before the next, so a list such as "tap
	/// Save", "tap Close" plays out as separate steps.
	/// </summary>
	public static void Do(this Player player, params string[] commands)
	{
		foreach (string command in commands)
			player.Command(command);
	}

	public static string Get(this Player player, string line)
	{
		return player.State()[line];
	}

	public static GameObject Child(string parent, string path)
	{
		return GameObject.Find(parent).transform.Find(path).gameObject;
	}

	public static int FreePort()
	{
		// Port 0 lets the system pick a free loopback port; the listener is stopped again so that
		// the caller can bind that port itself.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
