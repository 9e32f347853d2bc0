// Stand-in for the Unity engine (UnityEngine), not Unity itself: time, input, the application,
// the device and saved preferences. What a phone or the player would supply, the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		/// <summary>0 stops scaled time: deltaTime, time, invokes and WaitForSeconds.</summary>
		public static float timeScale { get => scale; set => scale = value; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>Follows the host's clock, whatever the time scale.</summary>
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float realDelta)
		{
			unscaledDeltaTime = realDelta;
			deltaTime = realDelta * scale;
			time += deltaTime;
			realtimeSinceStartup += realDelta;
		}

		internal static void Reset()
		{
			scale = 1f;
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		Menu = 319,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10,
	}

	/// <summary>The device's sensors and keys; the host sets them.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];

		/// <summary>Gravity as the phone feels it; lying flat face up is (0, 0, -1).</summary>
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static string[] GetJoystickNames() => joysticks;
		public static void SetJoystickNames(params string[] names) => joysticks = names;

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>The key counts as pressed down during the next frame.</summary>
		public static void PressKey(KeyCode key) => down.Add(key);

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame() => down.Clear();

		internal static void Reset()
		{
			down.Clear();
			axes.Clear();
			joysticks = new string[0];
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		internal static string pendingLevel;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; }
		/// <summary>Set by Quit: the host ends its loop.</summary>
		public static bool quitRequested { get; private set; }

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		/// <summary>Takes effect at the end of the frame: the scene is emptied and the host builds the level.</summary>
		public static void LoadLevel(string name) => pendingLevel = name;

		public static void Quit() => quitRequested = true;

		internal static void Reset()
		{
			pendingLevel = null;
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "stand-in-device-0001";
		public static string deviceModel { get; set; } = "stand-in phone";
		public static string graphicsDeviceVersion { get; set; } = "OpenGL ES 2.0";
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("Handheld: vibrate");
	}

	/// <summary>Kept in memory for the run, as the phone would keep them on disk.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
		public static void LogException(Exception exception, Object context) => LogException(exception);
	}
}
