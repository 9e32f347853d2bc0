/*
 * Opens the offer wall on click and sets state to show. On the next resume from pause it sends
 * Click to claimer once and clears state.
 */
using UnityEngine;

[System.Serializable]
public class tapjoyShowOfferwall : MonoBehaviour
{
	public string state;
	public GameObject claimer;

public virtual void  OnClick (  ){
TapjoyAndroid.showOffers();
state = "show";
}

public virtual void  OnApplicationPause ( bool paused  ){
if (((paused==false)&&(state=="show")))
	{
	(claimer as GameObject).SendMessage("Click");
	state = string.Empty;
	}
}
}
