// The start: builds the scene, runs the frame loop and reads commands on its input, each doing
// what a person or the phone does (see the README). It prints what the game prints.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Exceptions from one command are printed after "? " and the loop goes on to the next line.
	/// </summary>
	public static void Main()
	{
		Scene.Build();
		// Lets a second of frames run before the first command is read.
		Wait(1f);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # do nothing.
			if (words.Length > 0 && !words[0].StartsWith("#"))
			{
				try
				{
					Command(words);
				}
				catch (Exception e)
				{
					Console.WriteLine("? " + e.Message);
				}
			}
		}
		// Half a second of frames follows, so work started by the quit message still gets to run.
		Engine.Broadcast("OnApplicationQuit", null);
		Wait(0.5f);
	}

	/// <summary>Lets that much time pass, frame by frame, at the pace of the wall clock.</summary>
	static void Wait(float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		// The frame count depends only on the seconds asked for; the 1e-4 keeps float rounding
		// from dropping the last frame, so with a frame time of 0.02, Wait(1) runs 50 frames.
		for (int frame = 1; frame * Scene.FrameTime <= seconds + 1e-4f; frame++)
		{
			Engine.Frame(Scene.FrameTime);
			// How far game time is ahead of the wall clock; when frames run slow this is zero or
			// less, nothing sleeps, and no frame is skipped.
			int ahead = (int)(frame * Scene.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0)
				Thread.Sleep(ahead);
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>
	/// Objects the scene keeps by name come first, then GameObject.Find; the exception's text is
	/// what Main prints.
	/// </summary>
	static GameObject Target(string name) => Scene.Object(name) ?? GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

	/// <summary>A typed argument: a number, true or false, else the text itself.</summary>
	static object Argument(string word) =>
		int.TryParse(word, out int i) ? i : float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f
		: bool.TryParse(word, out bool b) ? (object)b : word;

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "tap":
				Target(w[1]).SendMessage("OnClick");
				Wait(Scene.FrameTime);
				break;
			case "press":
				// All words after the method become one typed argument: "5" sends the int 5, while
				// "hello world" is sent as a string.
				if (w.Length > 3)
					Target(w[1]).SendMessage(w[2], Argument(string.Join(" ", w.Skip(3))));
				else
					Target(w[1]).SendMessage(w[2]);
				Wait(Scene.FrameTime);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
				break;
			case "back":
			case "menu":
				Input.PressKey(w[0] == "back" ? KeyCode.Escape : KeyCode.Menu);
				Wait(Scene.FrameTime);
				break;
			case "pad":
				// "pad 6" presses KeyCode.JoystickButton6, the key PadController reads as Back.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), "JoystickButton" + w[1]));
				Wait(Scene.FrameTime);
				break;
			case "stick":
				// PadController reads this axis as the left stick; the value stays until the next
				// stick command.
				Input.SetAxis("Horizontal", Number(w[1]));
				break;
			case "joystick":
				Input.SetJoystickNames(w.Skip(1).ToArray());
				break;
			case "hit":
				if (w[1] == "name")
					Scene.Collide(w[2], "Untagged", 0f);
				else
					Scene.Collide("hit", w[1], w.Length > 2 ? Number(w[2]) : 0f);
				Wait(Scene.FrameTime);
				break;
			case "frames":
				Wait(int.Parse(w[1]) * Scene.FrameTime);
				break;
			case "wait":
				Wait(Number(w[1]));
				break;
			case "show":
				Show(Target(w[1]));
				break;
			case "set":
				// The first component declaring a public field of that name is used; if none does,
				// First throws.
				Component holder = Target(w[1]).GetComponents<Component>().First(c => c.GetType().GetField(w[2]) != null);
				FieldInfo field = holder.GetType().GetField(w[2]);
				// The typed word is converted to the field's type, so "3" becomes 3f for a float
				// field.
				field.SetValue(holder, Convert.ChangeType(Argument(w[3]), field.FieldType, CultureInfo.InvariantCulture));
				break;
			case "pref":
				// Only whole numbers are stored as ints: "pref x 1.5" stores the string "1.5".
				if (w.Length > 2 && Argument(w[2]) is int number)
					PlayerPrefs.SetInt(w[1], number);
				else if (w.Length > 2)
					PlayerPrefs.SetString(w[1], w[2]);
				Console.WriteLine(w[1] + " = " + (PlayerPrefs.HasKey(w[1]) ? PlayerPrefs.GetString(w[1], PlayerPrefs.GetInt(w[1]).ToString()) : "(none)"));
				break;
			case "cpref":
				// The value must be an integer, or int.Parse throws.
				if (w.Length > 2)
					CryptoPlayerPrefs.SetInt(w[1], int.Parse(w[2]));
				Console.WriteLine(w[1] + " = " + (CryptoPlayerPrefs.HasKey(w[1]) ? CryptoPlayerPrefs.GetInt(w[1]).ToString() : "(none)"));
				break;
			case "net":
				// Any word other than "off" makes the network reachable.
				Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "signin":
				PlayGameServices.signedIn = true;
				Console.WriteLine("Play Games: signed in");
				break;
			case "pause":
			case "resume":
				Engine.Broadcast("OnApplicationPause", w[0] == "pause");
				Wait(Scene.FrameTime);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("? commands: tap, press, set, tilt, back, menu, pad, stick, joystick, hit, frames, wait, show, pref, cpref, net, signin, pause, resume, quit");
				break;
		}
	}

	static void Show(GameObject o)
	{
		Console.WriteLine(o.name + (o.activeInHierarchy ? "" : " (inactive)") + " at " + o.transform.position);
		// Only NGUI labels, sprites, panels, sliders and text lists get a line.
		foreach (Component c in o.GetComponents<Component>())
			switch (c)
			{
				case UILabel l: Console.WriteLine("  label: " + l.text + " (alpha " + l.alpha + ")"); break;
				case UISprite s: Console.WriteLine("  sprite: fill " + s.fillAmount + ", alpha " + s.alpha); break;
				case UIPanel p: Console.WriteLine("  panel: " + (p.enabled ? "enabled" : "disabled") + ", alpha " + p.alpha); break;
				case UISlider s: Console.WriteLine("  slider: " + s.sliderValue); break;
				case UITextList t: Console.WriteLine("  text list: " + string.Join(" | ", t.lines)); break;
			}
	}
}
