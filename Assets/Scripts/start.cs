/*
 * Only holds inspector references to menu and mainSteering; it has no methods.
 */
using UnityEngine;

[System.Serializable]
public class start : MonoBehaviour
{
	public GameObject menu;
	public mainSteering mainSteering;
}
