/*
 * Holds inspector references to mainSteering and statystyki plus a URL string, next to a Submit
 * method.
 */
using UnityEngine;

[System.Serializable]
public class submitPlay : MonoBehaviour
{
	public mainSteering mainSteering;
	public statystyki statystyki;
	public string URL = "http://stats.example/submitPlay.php";

public virtual void  Submit (  ){
}
}
