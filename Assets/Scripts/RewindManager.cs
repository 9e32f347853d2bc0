using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewind. While a run goes on, the car's state (mainSteering writes it to MyRewindFloat: speed,
/// direction, distance, angle, score) and its position are recorded every physics step. From
/// StartRewind they are played back, newest first, RewindSpeed records a step, and mainSteering
/// reads them back, until StopRewind.
/// </summary>
[System.Serializable]
public class RewindManager : MonoBehaviour
{
	public static float[] MyRewindFloat = new float[5];
	public static float RewindSpeed = 1;
	public static bool RewindStarted;
	static readonly List<float[]> states = new List<float[]>();
	static readonly List<Vector3> positions = new List<Vector3>();
	public Transform target;
	public int maxRecords = 600;
	float behind;

	public virtual void Start()
	{
		RewindStarted = false;
		states.Clear();
		positions.Clear();
	}

	public static void StartRewind()
	{
		RewindStarted = true;
		GameObject.Find("vehicle").SendMessage("RewindSwitch", true);
	}

	public static void StopRewind()
	{
		RewindStarted = false;
		GameObject.Find("vehicle").SendMessage("RewindSwitch", false);
	}

	public virtual void FixedUpdate()
	{
		if (!RewindStarted)
		{
			states.Add((float[])MyRewindFloat.Clone());
			positions.Add(target.position);
			if (states.Count > maxRecords)
			{
				states.RemoveAt(0);
				positions.RemoveAt(0);
			}
		}
		else if (states.Count > 0)
		{
			for (behind += RewindSpeed; behind >= 1 && states.Count > 1; behind--)
			{
				states.RemoveAt(states.Count - 1);
				positions.RemoveAt(positions.Count - 1);
			}
			states[states.Count - 1].CopyTo(MyRewindFloat, 0);
			target.position = positions[positions.Count - 1];
		}
	}
}
