using UnityEngine;

[System.Serializable]
public class stereoscopicSwicther : MonoBehaviour
{
}
