/*
 * Rotates the player once toward `targetAngle` over `rotateTime` seconds when the player first
 * touches or enters this zone.
 */
using UnityEngine;

public class RotateZone : MonoBehaviour 
{
	public Vector3 targetAngle;
	private Vector3 startAngle;
	public float rotateTime;
	private float rotateClock;
	private bool active;
	private bool used;
	private Transform player;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(active)
		{
			float r = (Time.time - rotateClock)/rotateTime;
			// Each frame turns around the zone's right axis by the total angle between start and
			// target, scaled by this frame's share of `rotateTime`. For example, 90° over 2 s
			// turns 45° per second.
			player.Rotate(transform.right * Quaternion.Angle(Quaternion.Euler(startAngle), Quaternion.Euler(targetAngle)) * (Time.deltaTime/rotateTime));
			if(r >= 1)
			{
				active = false;
				// Snapping to the target removes any overshoot or leftover from the per-frame
				// steps.
				player.eulerAngles = targetAngle;
			}
		}
	}
	
	void OnTriggerEnter (Collider c)
	{
		// `used` makes the zone single-use; `active` stops a second contact from restarting a turn
		// in progress.
		if(c.tag == "Player" && !used && !active)
		{
			startAngle = c.transform.eulerAngles;
			player = c.transform;
			rotateClock = Time.time;
			active = true;
			used = true;
		}
	}
	
	void OnCollisionEnter (Collision c)
	{
		if(c.gameObject.tag == "Player" && !used && !active)
		{
			startAngle = c.transform.eulerAngles;
			player = c.transform;
			rotateClock = Time.time;
			active = true;
			used = true;
		}
	}
}
