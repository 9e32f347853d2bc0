using System.Collections;
using UnityEngine;

/// <summary>
/// The widget that shows the player's cash (V$) and credits.
/// </summary>
[System.Serializable]
public class cashAndCreditsLevel : MonoBehaviour
{
	public UILabel cashLabel;
	public UILabel creditsLabel;

	public virtual void SetCredits(int credits)
	{
		creditsLabel.text = credits + " credits";
	}

	public virtual void SetVS(int cash)
	{
		cashLabel.text = "V$ " + przecinek.Dodaj(cash);
	}

	/// <summary>
	/// Shows the credits saved on the phone, from the next frame on.
	/// </summary>
	public virtual IEnumerator UpdateCr()
	{
		yield return null;
		SetCredits(CryptoPlayerPrefs.GetInt("c"));
	}

	public virtual IEnumerator UpdateVs()
	{
		yield return null;
		SetVS(CryptoPlayerPrefs.GetInt("cash"));
	}
}
