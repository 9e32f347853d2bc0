/*
 * Sends the message named by methodName to objekt, then logs which method went to which object.
 */
using UnityEngine;

[System.Serializable]
public class submitnick : MonoBehaviour
{
	public string methodName;
	public GameObject objekt;

public virtual void  OnClick (  ){
objekt.SendMessage(methodName);
Debug.Log("Submituje: "+methodName+" do "+((objekt as GameObject).name));
}
}
