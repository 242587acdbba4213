/*
 * Tells target the player is near on entering this trigger and not near on leaving it.
 */
using UnityEngine;

public class InteractableEnableZone : MonoBehaviour {
	
	public Interactable target;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			print ("enter");
			target.SetProximity(true);
		}
	}
	void OnTriggerExit(Collider c) {
		if (c.tag == "Player") {
			target.SetProximity(false);
		}
	}
}
