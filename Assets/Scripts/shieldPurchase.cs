/*
 * A component that holds only a public cost value, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class shieldPurchase : MonoBehaviour
{
	public int cost;
}
