/*
 * Turns the object into a randomly sized pillar that tips to 90 degrees on z, at a pace set by the
 * vehicle's forward speed, and then destroys it. The rewind coroutines stop that tween and turn it
 * back upright or set it falling again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ct : MonoBehaviour
{
  public int losowana;
  public mainSteering mainSteering;
  public virtual IEnumerator Start()
  {
    mainSteering = GameObject.Find("vehicle").GetComponent("mainSteering") as mainSteering;
    // Random.Range with ints excludes the maximum, so the width (x and z) is 10–29 and the height
    // is 50–249.
    losowana = UnityEngine.Random.Range(10, 30);
    transform.localScale = new Vector3(losowana, UnityEngine.Random.Range(50, 250), losowana);
    // With fwd_speed 10 the fall takes 32 seconds, while the wait below is 30 seconds; the object
    // is then destroyed 6 seconds later.
    iTween.RotateTo(gameObject, new Hashtable { { "z", 90 }, { "time", 10f / mainSteering.fwd_speed * 32 }, { "easetype", "easeInQuart" } });
    yield return new WaitForSeconds((float)(10f / mainSteering.fwd_speed * 30));
    UnityEngine.Object.Destroy(gameObject, 6);
  }
  
  public virtual IEnumerator RewindCollapse()
  {
    iTween.Stop(gameObject);
    // Waiting a frame lets the stopped tween finish clearing before the new one starts.
    yield return null;
    iTween.RotateTo(gameObject, new Hashtable { { "z", 0 }, { "time", 10f / mainSteering.fwd_speed * 32 }, { "easetype", "easeOutQuart" } });
  }
  
  public virtual IEnumerator UnRewindCollapse()
  {
    iTween.Stop(gameObject);
    yield return null;
    // Twice the factor of Start, so resuming the fall takes twice as long as the first fall.
    iTween.RotateTo(gameObject, new Hashtable { { "z", 90 }, { "time", 10f / mainSteering.fwd_speed * 64 }, { "easetype", "easeInQuart" } });
  }
  
  public virtual void Main()
  {
  }
}
