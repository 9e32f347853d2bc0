/*
 * An empty component, declaring no fields or methods at all.
 */
using UnityEngine;

[System.Serializable]
public class skillLabel : MonoBehaviour
{
}
