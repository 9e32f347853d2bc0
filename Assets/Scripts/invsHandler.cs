using UnityEngine;

/// <summary>
/// The list of invitations on the invitations panel.
/// </summary>
[System.Serializable]
public class invsHandler : MonoBehaviour
{
	public GameObject list;

public virtual void  Hide (  ){
TweenAlpha.Begin(list, 0.4f, 0f);
}
}
