using UnityEngine;

/// <summary>
/// The HUD's text colour: white on the dark screen of crooked mode, black on the light one.
/// </summary>
[System.Serializable]
public class hudColours : MonoBehaviour
{
	public virtual void White()
	{
		Paint(Color.white);
	}

	public virtual void Black()
	{
		Paint(Color.black);
	}

	void Paint(Color colour)
	{
		foreach (UILabel label in GetComponentsInChildren(typeof(UILabel)))
		{
			colour.a = label.alpha;
			label.color = colour;
		}
	}
}
