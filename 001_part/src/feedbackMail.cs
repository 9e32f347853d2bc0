using System;
using UnityEngine;

[Serializable]
public class feedbackMail : MonoBehaviour
{
  public string body;
  public virtual void OnClick()
  {
    body = "Describe please, what would you change in our game: ";
    // The body text has not been URL-encoded, so its spaces go into the mailto link unescaped.
    Application.OpenURL("mailto:" + "feedback@studio.example" + "?subject=" + "Voxel%20Rush%20Feedback" + "&body=" + body);
  }
  
  public virtual void Main()
  {
  }
}
