/*
 * On Start, sends Hejka to every component on this GameObject.
 */
using UnityEngine;

[System.Serializable]
public class startHejka : MonoBehaviour
{
	

public virtual void  Start (  ){
gameObject.SendMessage("Hejka");
}
}
