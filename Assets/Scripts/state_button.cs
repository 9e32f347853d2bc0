/*
 * Clicking passes this button's fixed state value to store_handler.Refresh.
 */
using System;
using UnityEngine;
using Boo.Lang;

/*
Code for handling state buttons
*/
[Serializable]
public class state_button : MonoBehaviour
{
    public store_handler store_handler;
    public int state;

    public virtual void OnClick()
    {
        this.store_handler.Refresh(state);
    }

    void Main() { }
}
