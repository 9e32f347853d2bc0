/*
 * On click, opens the default mail client addressed to a fixed recipient with a fixed subject and
 * a URI-escaped prompt as the body.
 */
using System;
using UnityEngine;

[Serializable]
public class feedbackMail : MonoBehaviour
{
  public string body;
  public virtual void OnClick()
  {
    body = "Describe please, what would you change in our game: ";
    Application.OpenURL("mailto:" + "feedback@studio.example" + "?subject=" + "Voxel%20Rush%20Feedback" + "&body=" + Uri.EscapeDataString(body));
  }
  
  public virtual void Main()
  {
  }
}
