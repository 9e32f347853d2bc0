using UnityEngine;

/// <summary>
/// The spawner of seeded games. Where each obstacle goes comes from LGC, seeded with seed, so
/// every player of the challenge meets the same obstacles; it runs the car's Bonus_Rez too, whose
/// pickups come from bonux_LGC. No obstacle comes during the run-up (rozbiegowka), and they get
/// closer together over time, as in a single game.
/// </summary>
[System.Serializable]
public class multiplayerRez : MonoBehaviour
{
	public int seed;
	public bool rozbiegowka;
	public float startFreq = 0.3f;
	public float freq = 0.3f;
	public GameObject m_obstacle;
	public LGC LGC;
	public mainSteering mainSteering;

	public virtual void StartRezzing()
	{
		InvokeRepeating("Rez", freq, freq);
		InvokeRepeating("Harder", 3, 3);
		mainSteering.InvokeRepeating("Bonus_Rez", 2, mainSteering.bonus_rez_time);
	}

	public virtual void StopRezzing()
	{
		CancelInvoke("Rez");
		CancelInvoke("Harder");
		mainSteering.CancelInvoke("Bonus_Rez");
	}

	public virtual void ResetFreq()
	{
		freq = startFreq;
	}

	public virtual void Rez()
	{
		if (!rozbiegowka)
		{
			Vector3 here = mainSteering.transform.position;
			Instantiate(m_obstacle, here + new Vector3(LGC.LGC_rand(seed, 13, 7, 817) - 400, 0, 360), Quaternion.identity);
			Instantiate(m_obstacle, here + new Vector3(LGC.LGC_rand(seed, 13, 7, 817) - 400, 0, 410), Quaternion.identity);
		}
	}

	/// <summary>
	/// Like mainSteering.zmien_trudnosc: InvokeRepeating keeps its first rate, so the spawns are
	/// started again at the shorter one.
	/// </summary>
	public virtual void Harder()
	{
		if (freq > 0.09f)
		{
			CancelInvoke("Rez");
			freq -= 0.007f;
			InvokeRepeating("Rez", freq, freq);
		}
	}
}
