/*
 * Trigger that starts an entering Player-tagged collider's AutoMove with this zone's force, limit
 * and accel settings.
 */
using UnityEngine;

public class AutoMoveZone : MonoBehaviour {
	
	public Vector3 force;
	public Vector3 limit;
	public bool accel;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if (c.tag == "Player") {
			c.GetComponent<AutoMove>().StartMove(force, limit, accel);
		}
	}
}
