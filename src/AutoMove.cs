/*
 * Pushes the rigidbody with moveForce until a speed limit is met; StartMove sets the parameters
 * and enables it, and in non-accel mode it disables itself on reaching the limit.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour {
	
	public Vector3 moveForce;
	public Vector3 speedLimit;
	bool accel;
	
	void Start () {
	
	}
	
	void Update () {
		if (enabled) {
			if (accel) {
				if (rigidbody.velocity.magnitude < speedLimit.magnitude) {
					rigidbody.AddForce(moveForce * Time.deltaTime * 60);
				}
				else {
					rigidbody.velocity = speedLimit;
				}
			}
			
			else {
				// Only the z components are compared here; reaching the limit snaps the whole
				// velocity to speedLimit.
				if (rigidbody.velocity.z < speedLimit.z) {
					rigidbody.AddForce(moveForce * Time.deltaTime * 60);
				}
				else {
					rigidbody.velocity = speedLimit;
					enabled = false;
				}
			}
		}
	}
	
	public void StartMove(Vector3 speed, Vector3 limit, bool shouldAccel) {
		accel = shouldAccel;
		moveForce = speed;
		speedLimit = limit;
		enabled = true;
	}
}
