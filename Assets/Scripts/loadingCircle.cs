using UnityEngine;

[System.Serializable]
public class loadingCircle : MonoBehaviour
{
	public float speed = 360;
	public bool spinning;

/// <summary>
/// Shows the circle and sets it turning; it turns on real time, so it also turns while the game is
/// paused.
/// </summary>
public virtual void  Hejka (  ){
spinning = true;
TweenAlpha.Begin(gameObject, 0.2f, 1);
}

public virtual void  Stop (  ){
spinning = false;
TweenAlpha.Begin(gameObject, 0.2f, 0);
}

public virtual void  Update (  ){
if (spinning)
	{
	Vector3 angles = transform.eulerAngles;
	angles.z -= speed * Time.unscaledDeltaTime;
	transform.eulerAngles = angles;
	}
}
}
