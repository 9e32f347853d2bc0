using UnityEngine;

/// <summary>
/// Obstacles made once and used again: Rez puts the next one of the pool at the place given, so
/// the oldest, left far behind the car, is the one that moves; ResetAll puts them all away.
/// </summary>
[System.Serializable]
public class obstaclesPool : MonoBehaviour
{
	public GameObject prefab;
	public int size = 60;
	public GameObject[] pool;
	public int next;

	public virtual void Rez(Vector3 position, Quaternion rotation)
	{
		if (pool == null || pool.Length == 0)
		{
			pool = new GameObject[size];
			for (int i = 0; i < size; i++)
			{
				pool[i] = (GameObject)Instantiate(prefab, position, rotation);
				pool[i].SetActive(false);
			}
		}
		GameObject obstacle = pool[next];
		next = (next + 1) % pool.Length;
		obstacle.transform.position = position;
		obstacle.transform.rotation = rotation;
		obstacle.SetActive(true);
	}

	public virtual void ResetAll()
	{
		foreach (GameObject obstacle in pool)
			obstacle.SetActive(false);
		next = 0;
	}
}
