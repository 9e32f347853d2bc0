/*
 * Spawns prefab copies every 0.05 seconds at a random x within ±xCap and z of zBase + zStep*i,
 * until i reaches total.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class obstacleSpawner : MonoBehaviour
{

	public int total;
	public int i;
	public float xCap;
	public float zStep;
	public GameObject prefab;
	public float zBase;

	public void Start()
	{
		StartCoroutine("Spawn");
	}
	
	public IEnumerator Spawn()
	{
		while (i < total)
		{
			Instantiate(prefab, new Vector3(Random.Range(-xCap, xCap), 0.0f, zBase + zStep * i), Quaternion.identity);
			yield return new WaitForSeconds(0.05f);
			i++;
		}
	}
}
