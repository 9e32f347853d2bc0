/*
 * An empty component that adds nothing to the object holding it.
 */
using UnityEngine;

[System.Serializable]
public class leaderBoardWyjazd : MonoBehaviour
{
}
