using UnityEngine;

/// <summary>
/// The cash and credits labels of a menu screen; Render refreshes every one in the scene.
/// </summary>
[System.Serializable]
public class labels : MonoBehaviour
{
	public UILabel cashLabel;
	public UILabel creditsLabel;

	public static void Render()
	{
		foreach (labels l in FindObjectsOfType(typeof(labels)))
		{
			l.cashLabel.text = "V$ " + przecinek.Dodaj(CryptoPlayerPrefs.GetInt("cash"));
			l.creditsLabel.text = CryptoPlayerPrefs.GetInt("c") + " credits";
		}
	}
}
