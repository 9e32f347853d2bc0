// Stand-in for Thinksquirrel's CameraShake, written from the game's calls: every camera that
// carries it is jolted a few frames, less each time, and put back where it was.
using System.Collections;
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		public int numberOfShakes = 2;
		public Vector3 shakeAmount = Vector3.one;
		public float distance = 0.1f;
		bool shaking;

		public static void Shake()
		{
			foreach (CameraShake c in FindObjectsOfType(typeof(CameraShake)))
				c.Begin(c.numberOfShakes, c.shakeAmount, c.distance);
		}

		public static void Shake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float guiShakeModifier, bool multiplyByTimeScale)
		{
			foreach (CameraShake c in FindObjectsOfType(typeof(CameraShake)))
				c.Begin(numberOfShakes, shakeAmount, distance);
		}

		void Begin(int shakes, Vector3 amount, float reach)
		{
			if (!shaking)
				StartCoroutine(Jolt(shakes, amount, reach));
		}

		IEnumerator Jolt(int shakes, Vector3 amount, float reach)
		{
			shaking = true;
			Vector3 rest = transform.localPosition;
			for (int i = 0; i < shakes; i++)
			{
				float k = reach * (1f - i / (float)shakes);
				transform.localPosition = rest + new Vector3(amount.x * Random.Range(-k, k), amount.y * Random.Range(-k, k), amount.z * Random.Range(-k, k));
				yield return null;
			}
			transform.localPosition = rest;
			shaking = false;
		}
	}
}
