using System.Collections;
using UnityEngine;

[System.Serializable]
public class stereoscopicSwicther : MonoBehaviour
{
	public GameObject normalCamera;
	public GameObject stereoCameras;

	/// <summary>
	/// At the start of a run, shows the game through the side-by-side cameras while the 3D module
	/// is enabled (3d_module 1), else through the normal one.
	/// </summary>
	public virtual IEnumerator Sztarte()
	{
		bool stereo = CryptoPlayerPrefs.GetInt("3d_module") == 1;
		NGUITools.SetActive(stereoCameras, stereo);
		NGUITools.SetActive(normalCamera, !stereo);
		yield break;
	}
}
