using UnityEngine;

[System.Serializable]
public class takeScreenshot : MonoBehaviour
{
}
