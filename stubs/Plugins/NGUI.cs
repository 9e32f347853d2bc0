// Stand-in for NGUI, the game's UI plugin, written from the game's calls: widgets, panels,
// sliders, a text list and the tweens, which change alpha, position, scale or field of view over
// frames on real time (they keep running while the game is paused), plus NGUITools and Localization.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;

	public float alpha
	{
		get => color.a;
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	public float fillAmount { get; set; } = 1f;
	public bool invert { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UISlider : MonoBehaviour
{
	public float sliderValue { get; set; }
}

public class UIPanel : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UITextList : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();

	public void Add(string text) => lines.Add(text);
}

/// <summary>Eases one value from where it was to a target over a duration of real time.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration;
	float elapsed;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponents<T>().FirstOrDefault() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		tween.Capture();
		if (duration <= 0f)
			tween.Update();
		return tween;
	}

	protected abstract void Capture();
	protected abstract void Apply(float factor);

	public void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		float factor = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(factor);
		if (factor >= 1f)
			enabled = false;
	}
}

/// <summary>Fades the object's panel, or else its widgets.</summary>
public class TweenAlpha : UITweener
{
	public float from, to;
	UIPanel panel;
	UIWidget[] widgets;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.to = alpha;
		return tween;
	}

	protected override void Capture()
	{
		panel = gameObject.GetComponents<UIPanel>().FirstOrDefault();
		widgets = gameObject.GetComponents<UIWidget>();
		if (panel == null && widgets.Length == 0)
			panel = gameObject.GetComponent<UIPanel>();
		from = panel != null ? panel.alpha : widgets.Length > 0 ? widgets[0].alpha : 0f;
	}

	protected override void Apply(float factor)
	{
		float value = Mathf.Lerp(from, to, factor);
		if (panel != null)
			panel.alpha = value;
		else
			foreach (UIWidget w in widgets)
				w.alpha = value;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.to = pos;
		return tween;
	}

	protected override void Capture() => from = transform.localPosition;
	protected override void Apply(float factor) => transform.localPosition = from + (to - from) * factor;
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.to = scale;
		return tween;
	}

	protected override void Capture() => from = transform.localScale;
	protected override void Apply(float factor) => transform.localScale = from + (to - from) * factor;
}

public class TweenFOV : UITweener
{
	public float from, to;

	public static TweenFOV Begin(GameObject go, float duration, float fieldOfView)
	{
		TweenFOV tween = Begin<TweenFOV>(go, duration);
		tween.to = fieldOfView;
		return tween;
	}

	protected override void Capture() => from = gameObject.GetComponent<Camera>().fieldOfView;
	protected override void Apply(float factor) => gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(from, to, factor);
}

public static class NGUITools
{
	static GameObject speaker;

	/// <summary>Volume of interface sounds, 0 to 1.</summary>
	public static float soundVolume = 1f;

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
		SetActiveChildren(go, state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		for (int i = 0; i < go.transform.childCount; i++)
			SetActive(go.transform.GetChild(i).gameObject, state);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || soundVolume * volume <= 0.01f)
			return null;
		if (speaker == null)
			speaker = new GameObject("NGUI sound");
		// Play on one shared source: each call swaps the clip on the same AudioSource, so a new
		// sound cuts off the one still playing, and the volume is set on the source itself. NGUI
		// instead calls PlayOneShot on a source on the AudioListener's object, so its sounds
		// overlap.
		AudioSource source = speaker.GetComponents<AudioSource>().FirstOrDefault() ?? speaker.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = soundVolume * volume;
		source.Play();
		return source;
	}
}

public class Localization
{
	public static readonly Localization instance = new Localization();

	public string currentLanguage { get; set; } = "English";
}
