/*
 * Shows the energy manager's fraction on a slider and as a whole-percent label, and tints the bar
 * and header white below 0.39 and orange at or above it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class energySlider : MonoBehaviour
{
	public UISlider slider;

	public UISprite foreground;

	public UILabel thumb;

	public UILabel energyHeader;

	public energyManager energyManager;

	public virtual void Get()
	{
		float fraction = energyManager.Percentage();
		slider.sliderValue = fraction;
		// The f0 format rounds the percent, so 0.456 shows as "46%".
		thumb.text = RuntimeServices.op_Addition((fraction * 100f).ToString("f0"), "%");
		if (fraction < 0.39f)
		{
			foreground.color = new Color(1f, 1f, 1f);
			energyHeader.color = new Color(1f, 1f, 1f);
		}
		else
		{
			foreground.color = new Color(1f, 0.72f, 0f);
			energyHeader.color = new Color(1f, 0.72f, 0f);
		}
	}

	public virtual void Main()
	{
	}
}
