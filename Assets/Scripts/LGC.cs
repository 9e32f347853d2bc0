using UnityEngine;

/// <summary>
/// A seeded generator. mainSteering is one, for a single game's obstacles; in seeded games the
/// obstacles (multiplayerRez's LGC), bonuses (bonux_LGC) and events (event_LGC) each come from
/// their own, all given the same seed, so every player gets the same run.
/// </summary>
[System.Serializable]
public class LGC : MonoBehaviour
{
	public int x,zaczynom,seed;
	/// <summary>
	/// Linear congruential step x = (a*x + c) % m. On the first call after SetSeed, the sequence
	/// restarts from the given seed, so the same seed and constants always give the same series of
	/// values.
	/// </summary>
	public int LGC_rand (int seed,int a,int c,int m) //Linear Congruential Generator
	{
	    if(zaczynom==1)
		x=seed;	

		zaczynom=0;
     	// This is plain int arithmetic in an unchecked context, so a*x + c wraps around on
     	// overflow. The result then takes the sign of the wrapped value, which means it can fall
     	// anywhere in (-m, m).
     	x = (a*x+c)%m;
	    return x;
	}
	/// <summary>
	/// Arms LGC_rand to restart from tseed on its next call. x is set here too, so any code that
	/// reads x directly also sees the new seed.
	/// </summary>
	public void SetSeed(int tseed)
	{
		zaczynom=1;
		x=tseed;
		seed=tseed;
		Debug.Log("seed: "+seed);
	}
}
