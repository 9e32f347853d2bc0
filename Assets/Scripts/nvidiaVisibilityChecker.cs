/*
 * Tracks how long this object is seen from the object named "Game_Camera". Start finds the camera,
 * sets the material to white and starts a coroutine that loops forever, checking every refreshRate
 * seconds. A check counts when the renderer is visible, the camera is under 250 units away, and no
 * collider lies between them.
 */
using UnityEngine;
using System.Collections;

public class nvidiaVisibilityChecker : MonoBehaviour {
		
	Renderer myRenderer;
	Transform myTransform;
	Transform playerTransform;
	float distance = 0;
	bool isReported = false;
	public GameObject playerCam;
	public float refreshRate = 0f;
    
	// Use this for initialization
	void Start () {
    playerCam = GameObject.Find("Game_Camera");

    if(playerCam != null)
		    playerTransform = playerCam.transform;
    
    myRenderer = renderer;
		myRenderer.material.color = new Color(1, 1, 1, 1);
    myTransform = transform;
		
		StartCoroutine("VisibilityCheck");
    }
    
    IEnumerator VisibilityCheck() {
      
      while(true) {
      
          if(myRenderer.isVisible && playerTransform != null) {
          
              distance = Vector3.Distance(myTransform.position, playerTransform.position);
      
              if(distance < 250) {
                
                  // Any collider hit along the line blocks the check, which skips both messages
                  // but still waits.
                  if (Physics.Raycast(myTransform.position, playerTransform.position - myTransform.position, distance)) {
                      yield return new WaitForSeconds(refreshRate);
                      continue;
                  }
                  
                  // Each unblocked check adds refreshRate seconds, so four checks at 0.5 add 2
                  // seconds.
                  playerCam.SendMessage("addTime", refreshRate);
                  
                  // isReported is never reset, so "addCube" goes out at most once per object.
                  if (!isReported) {
                    isReported = true;
                    playerCam.SendMessage("addCube");
                  }
                  
              }
          }
        
          yield return new WaitForSeconds(refreshRate);
      }
    }
}
