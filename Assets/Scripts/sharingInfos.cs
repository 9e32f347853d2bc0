/*
 * Receives the share messages. ShareStart shows panel and hides the status label by zeroing its
 * alpha. ShareFailed and ShareComplete set the label text, make it visible and hide panel.
 */
using UnityEngine;

[System.Serializable]
public class sharingInfos : MonoBehaviour
{
	public GameObject panel;
	public GameObject status;

public virtual void  ShareStart (  ){
NGUITools.SetActive(panel, true);
(status.GetComponent(typeof(UILabel)) as UILabel).alpha=0f;
(panel.GetComponent(typeof(UIPanel)) as UIPanel).alpha=1f;
}

public virtual void  ShareFailed (  ){
(status.GetComponent(typeof(UILabel)) as UILabel).text="failed";
(status.GetComponent(typeof(UILabel)) as UILabel).alpha=1f;
NGUITools.SetActive(panel, false);
}

public virtual void  ShareComplete (  ){
(status.GetComponent(typeof(UILabel)) as UILabel).text="complete";
(status.GetComponent(typeof(UILabel)) as UILabel).alpha=1f;
NGUITools.SetActive(panel, false);
}
}
