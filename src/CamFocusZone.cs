/*
 * Points the main camera's CamMove at focus over 0.5 s while a Player-tagged collider is inside
 * the trigger, and clears it on exit.
 */
using UnityEngine;

public class CamFocusZone : MonoBehaviour {
	
	public Transform focus;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			Camera.main.GetComponent<CamMove>().SetExternalFocus(focus, 0.5f);
		}
	}
	
	void OnTriggerExit(Collider c) {
		if (c.tag == "Player") {
			Camera.main.GetComponent<CamMove>().SetExternalFocus(null, 0.5f);
		}
	}
}
