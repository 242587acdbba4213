/*
 * When a Player-tagged object enters this trigger, it turns on target's collider and renderer.
 */
using UnityEngine;

public class EnableColliderZone : MonoBehaviour {
	
	public Transform target;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			target.collider.enabled = true;
			target.renderer.enabled = true;
		}
	}
}
