// Stand-in for the iTween plugin, written from the game's calls: moves, rotations, shakes and
// fades that run over frames (on real time when "ignoretimescale" is set), and the camera fade,
// an object named "iTween Camera Fade" whose alpha covers the screen.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	const string FadeName = "iTween Camera Fade";

	Action<float> apply;
	Action done;
	float time, elapsed, delay;
	bool realTime;
	string ease;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	static float Number(Hashtable args, string key, float fallback) =>
		args.Contains(key) ? Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;

	static iTween Launch(GameObject target, Hashtable args, Action<float> apply)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.apply = apply;
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		tween.realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.ease = args.Contains("easetype") ? args["easetype"].ToString() : "linear";
		return tween;
	}

	public void Update()
	{
		elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = Mathf.Clamp01((elapsed - delay) / Math.Max(time, 1e-4f));
		apply(Ease(ease, t));
		if (t >= 1f)
		{
			done?.Invoke();
			Destroy(this);
			enabled = false;
		}
	}

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "easeInQuart": return t * t * t * t;
			case "easeOutQuart": return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			case "easeInOutCubic": return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
			default: return t;
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

	/// <summary>Moves to "position", or along the axes given as "x", "y", "z"; "islocal" moves in the parent's space.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Transform t = target.transform;
		Vector3 from = local ? t.localPosition : t.position;
		Vector3 to = args.Contains("position") ? (Vector3)args["position"]
			: new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		Launch(target, args, f =>
		{
			if (local) t.localPosition = Lerp(from, to, f);
			else t.position = Lerp(from, to, f);
		});
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 from = t.eulerAngles;
		Vector3 to = new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		Launch(target, args, f => t.eulerAngles = Lerp(from, to, f));
	}

	/// <summary>Shakes by up to the amount on each axis, less and less, then puts the object back.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Transform t = target.transform;
		Vector3 rest = t.localPosition;
		iTween tween = Launch(target, Hash("time", time), f =>
		{
			Vector3 a = amount * (1f - f);
			t.localPosition = rest + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
		});
		tween.done = () => t.localPosition = rest;
	}

	/// <summary>Fades the alpha of the object's material to "alpha".</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Material m = target.renderer.material;
		float from = m.color.a, to = Number(args, "alpha", 0f);
		Launch(target, args, f => SetAlpha(m, from + (to - from) * f));
	}

	/// <summary>Starts at "alpha" and fades back to the alpha the material has now.</summary>
	public static void FadeFrom(GameObject target, Hashtable args)
	{
		Material m = target.renderer.material;
		float to = m.color.a, from = Number(args, "alpha", 0f);
		SetAlpha(m, from);
		Launch(target, args, f => SetAlpha(m, from + (to - from) * f));
	}

	static void SetAlpha(Material m, float alpha)
	{
		Color c = m.color;
		c.a = alpha;
		m.color = c;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			Destroy(tween);
			tween.enabled = false;
		}
	}

	public static GameObject CameraFadeAdd()
	{
		GameObject fade = GameObject.Find(FadeName) ?? new GameObject(FadeName);
		if (fade.GetComponents<UITexture>().Length == 0)
			fade.AddComponent<UITexture>().color = new Color(0f, 0f, 0f, 0f);
		return fade;
	}

	/// <summary>Covers the screen up to "amount" (0 clear, 1 black).</summary>
	public static void CameraFadeTo(Hashtable args)
	{
		GameObject fade = GameObject.Find(FadeName);
		if (fade == null)
			return;
		UITexture cover = fade.GetComponent<UITexture>();
		float from = cover.alpha, to = Number(args, "amount", 1f);
		Launch(fade, args, f => cover.alpha = from + (to - from) * f);
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		GameObject fade = GameObject.Find(FadeName);
		if (fade == null)
			return;
		UITexture cover = fade.GetComponent<UITexture>();
		cover.alpha = Number(args, "amount", 1f);
		Launch(fade, args, f => cover.alpha = Number(args, "amount", 1f) * (1f - f));
	}
}
