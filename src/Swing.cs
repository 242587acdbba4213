/*
 * Lets the player grab a swing on left click. Trigger enter and exit tell a tagged pole whether
 * the player is near, and a click near an active pole switches movement to swing and hangs the
 * body from a hinge joint.
 */
using UnityEngine;

public class Swing : MonoBehaviour {
	
	private SwingPole nearSwing;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			if(nearSwing)
				if(nearSwing.active) {
					GrabSwing();
				}
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Swing")
		{
			c.GetComponent<SwingPole>().SetProximity(true);
			nearSwing = c.GetComponent<SwingPole>();
		}	
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.tag == "Swing")
			c.GetComponent<SwingPole>().SetProximity(false);
	}
	
	void GrabSwing()
	{
		GetComponent<TouchInput>().state = TouchInput.MoveState.swing;
		transform.LookAt(nearSwing.transform);
		transform.Rotate(new Vector3(90,0,0));
		rigidbody.constraints = RigidbodyConstraints.None;
			gameObject.AddComponent<HingeJoint>();
		Vector3 d = nearSwing.transform.position - transform.position;
		// The anchor sits along local up at the pole's distance, so the body pivots about a point
		// that far away.
		hingeJoint.anchor = new Vector3(0, d.magnitude,0);
		hingeJoint.useSpring = true;
		JointSpring s = hingeJoint.spring;
		s.spring = 0f;
		s.damper = 1f;
		hingeJoint.spring = s;
		hingeJoint.useLimits = true;
		JointLimits l = hingeJoint.limits;
		// The swing is held between -180 and 0 degrees around the local x axis.
		l.min = -180f;
		l.max = 0f;
		hingeJoint.limits = l;
		hingeJoint.axis = Vector3.right;
		
		
	}
}
