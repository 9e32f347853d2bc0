using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the game camera: adds up how long the sponsored cubes were in view (addTime) and how many
/// came into view (addCube), and reports that with the run's figures at game over (submitInfo).
/// </summary>
public class nvidiaStats : MonoBehaviour {

	public float timeSeen;
	public int cubesSeen;

	void addTime(float time) {
		timeSeen += time;
	}

	void addCube() {
		cubesSeen++;
	}

	/// <summary>
	/// info holds cubes caught, V$ and credits from them, the run's seconds and cubes spawned.
	/// The report takes cubes shown, time seen, then those five, in that order.
	/// </summary>
	void submitInfo(List<int> info) {
		List<string> container = new List<string>();
		container.Add(cubesSeen.ToString());
		container.Add(timeSeen.ToString("f0"));
		foreach (int figure in info)
			container.Add(figure.ToString());
		DataspinManager manager = GameObject.Find("DataspinManager").GetComponent<DataspinManager>();
		manager.StartCoroutine(manager._NvidiaCustomEvent(container));
		timeSeen = 0;
		cubesSeen = 0;
	}
}
