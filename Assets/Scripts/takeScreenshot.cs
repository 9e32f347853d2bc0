using System.Collections;
using UnityEngine;

/// <summary>
/// The HUD's picture button: at the end of the frame the screen is read into a texture, which goes
/// into the share panel's frame; time stops and the panel is shown until Back closes it
/// (mainSteering, through pic(1)).
/// </summary>
[System.Serializable]
public class takeScreenshot : MonoBehaviour
{
	public mainSteering mainSteering;
	public picToDsUploader picToDsUploader;

	public virtual IEnumerator OnClick()
	{
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();
		picToDsUploader.ramka.mainTexture = screenshot;
		Time.timeScale = 0f;
		((UIPanel)mainSteering.sharePicPanel.GetComponent(typeof(UIPanel))).enabled = true;
		((UIPanel)mainSteering.sharePicPanel.GetComponent(typeof(UIPanel))).alpha = 1f;
		mainSteering.pic(1);
	}
}
