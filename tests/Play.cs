// Plays the game as the start does: the scene the example builds, on the engine stand-in, with a
// fresh backend stand-in on a loopback port that the game's web requests are pointed at, the way
// the start command's proxy setting points them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using DataspinServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static readonly int port = FreePort();
	static readonly string data = Path.Combine(AppContext.BaseDirectory, "data.json");
	public static Backend backend;
	public static StringWriter output;

	static Play()
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		// The salt mainSteering gives CryptoPlayerPrefs, so saved values read back in the game.
		CryptoPlayerPrefs.setSalt(2316115);
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int free = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return free;
	}

	/// <summary>
	/// A new phone holding what saved writes and the credits and cash given, a backend whose
	/// account for the phone holds the same (or the backend of the last start), the scene built and
	/// a second for the session to start.
	/// </summary>
	public static mainSteering Start(int credits = 0, int cash = 0, Action saved = null, bool sameBackend = false, string data = null)
	{
		if (!sameBackend)
		{
			backend?.Dispose();
			backend = new Backend(port, data ?? Play.data);
			backend.SetBalance(SystemInfo.deviceUniqueIdentifier, credits, cash);
		}
		PlayerPrefs.DeleteAll();
		CryptoPlayerPrefs.SetInt("c", credits);
		CryptoPlayerPrefs.SetInt("cash", cash);
		saved?.Invoke();
		PlayGameServices.signedIn = false;
		output = new StringWriter();
		Console.SetOut(output);
		Scene.Build();
		Run(1f);
		return Car;
	}

	/// <summary>Runs frames until done, or until that much of the wall clock has passed.</summary>
	public static bool RunUntil(Func<bool> done, double seconds = 5)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done() && DateTime.Now < end)
			Run(Scene.FrameTime);
		return done();
	}

	public static mainSteering Car => Scene.Get<mainSteering>();

	public static T Get<T>() where T : Component => Scene.Get<T>();

	public static GameObject Object(string name) => Scene.Object(name);

	public static UILabel Label(string name) => Object(name).GetComponent<UILabel>();

	public static UIPanel Panel(string name) => Object(name).GetComponent<UIPanel>();

	public static void Run(float seconds) => Scene.Run(seconds);

	/// <summary>Taps an object: NGUI sends OnClick to it.</summary>
	public static void Tap(string name)
	{
		Object(name).SendMessage("OnClick");
		Run(Scene.FrameTime);
	}

	/// <summary>The requests of that action that reached the backend.</summary>
	public static List<JsonObject> Sent(string action) => backend.Received().Where(r => (string)r["action"] == action).ToList();

	public static int Uid => PlayerPrefs.GetInt("uid");

	/// <summary>
	/// A run started from the start button with the phone held up, past its run-up; a fast one
	/// with the phone tilted for speed; one without near misses (no reach for the near-miss rays)
	/// where a test counts the score that other things pay.
	/// </summary>
	public static mainSteering StartRun(bool fast = false, bool nearMisses = true)
	{
		Input.acceleration = Held;
		Car.SendMessage("StartGry");
		if (fast)
			Input.acceleration = Tilted;
		Run(5f);
		if (!nearMisses)
			Car.raydist = 0;
		return Car;
	}

	/// <summary>Opens the shop as its button does, past its fade: its components start then.</summary>
	public static void OpenShop()
	{
		Car.SendMessage("GoToShop");
		Run(2f);
	}

	public static readonly Vector3 Held = new Vector3(0f, -0.7f, -0.7f);
	public static readonly Vector3 Tilted = new Vector3(0f, -0.3f, -0.95f);

	public static void Hit(string tag, float normalX = 0f)
	{
		Scene.Collide("hit", tag, normalX);
		Run(Scene.FrameTime);
	}
}
