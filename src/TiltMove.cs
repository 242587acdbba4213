/*
 * Steers the body sideways from device tilt, but only while its forward speed is above baseline
 * and TouchInput reports grounded.
 */
using UnityEngine;

public class TiltMove : MonoBehaviour {
	
	public float middle;
	public float range;
	public float tiltLimit;
	public float speed;
	public float baseline;
	
	void Start () {
	
	}
	
	void FixedUpdate () {
		float vel = transform.InverseTransformDirection(rigidbody.velocity).z;
		if(vel>baseline && GetComponent<TouchInput>().grounded){
			Vector3 pos = transform.position;
			float accelX = Input.acceleration.x;
			accelX = Mathf.Clamp(accelX, -tiltLimit, tiltLimit);
			// Maps the clamped tilt onto middle ± range; for example, tiltLimit 0.5, range 2,
			// middle 0 and tilt 0.25 give a target x of 1.
			float scale = accelX * range/tiltLimit;
			scale += middle;
			// currentVelocity restarts at zero each step, so SmoothDamp carries no momentum
			// between frames; 1/speed is the smoothing time.
			float currentVelocity = 0.0f;
			float xPos = pos.x;
			xPos = Mathf.SmoothDamp(xPos, scale, ref currentVelocity, 1/speed);
			pos = new Vector3(xPos, pos.y, pos.z);
			transform.position = pos;
		}
	}
}
