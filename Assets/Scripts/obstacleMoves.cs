using UnityEngine;

/// <summary>
/// An obstacle's answers to what mainSteering broadcasts to all obstacles: Castling (the crushers
/// event) moves it across to the other side of the car, Crook tilts it as crooked mode spawns
/// them, Straighten stands it upright again.
/// </summary>
[System.Serializable]
public class obstacleMoves : MonoBehaviour
{
	public virtual void Castling()
	{
		Vector3 position = transform.position;
		position.x = 2 * GameObject.Find("vehicle").transform.position.x - position.x;
		iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", 0.5f, "easetype", "easeInOutCubic"));
	}

	public virtual void Crook()
	{
		transform.rotation = Quaternion.Euler(Random.Range(-15, 15), Random.Range(-15, 15), Random.Range(-15, 15));
	}

	public virtual void Straighten()
	{
		transform.rotation = Quaternion.identity;
	}
}
