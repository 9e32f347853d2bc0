using UnityEngine;

/// <summary>
/// The backend's ad picture: a tap opens the ad's link and registers the tap.
/// </summary>
[System.Serializable]
public class adRedirect : MonoBehaviour
{
	public string url;

	public virtual void setRedirect(string link)
	{
		url = link;
	}

	public virtual void OnClick()
	{
		Application.OpenURL(url);
		GameObject.Find("DataspinManager").SendMessage("RegisterAdTap");
	}
}
