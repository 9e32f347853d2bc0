/*
 * Marks one of two labels as selected by coloring it orange and the other white; current is 1 for
 * vs and 0 for cr.
 */
using UnityEngine;

[System.Serializable]
public class vsOrCr : MonoBehaviour
{

	public GameObject vs;
	public GameObject cr;
	public int current;
	
	/// <summary>
	/// A click always selects vs.
	/// </summary>
	public void OnClick()
	{
		VS();
	}

	public void VS()
	{
		current = 1;
		((UILabel)vs.GetComponent( typeof(UILabel) )).color = new Color(1, 0.7372f, 0.0f);
		((UILabel)cr.GetComponent( typeof(UILabel) )).color = new Color(1, 1, 1);
	}

	public void CR()
	{
		current = 0;
		((UILabel)cr.GetComponent( typeof(UILabel) )).color = new Color(1, 0.7372f, 0.0f);
		((UILabel)vs.GetComponent( typeof(UILabel) )).color = new Color(1, 1, 1);
	}

	public void Start()
	{
		current = 1;
		VS();
	}
}
