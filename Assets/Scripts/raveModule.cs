using UnityEngine;

/// <summary>
/// The rave module: while it is enabled (rave_module 1), the light takes a new colour on every beat
/// of a run.
/// </summary>
[System.Serializable]
public class raveModule : MonoBehaviour
{
	public mainSteering mainSteering;
	public float beat = 0.46f;

	public virtual void Check()
	{
		CancelInvoke("Flash");
		if (CryptoPlayerPrefs.GetInt("rave_module") == 1)
			InvokeRepeating("Flash", 0, beat);
	}

	public virtual void Flash()
	{
		if (mainSteering.playing == 1)
		{
			mainSteering.light_colour = new Color(Random.value, Random.value, Random.value);
			(mainSteering.swiatlo.GetComponent(typeof(Light)) as Light).color = mainSteering.light_colour;
		}
	}
}
