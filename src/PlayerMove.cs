/*
 * Each frame, pushes `mover` at a fixed velocity and reports level progress to `sun`. It also
 * turns the main camera from the horizontal and vertical axes.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour 
{
	public Vector3 vel;
	public Transform mover;
	public Transform start, end;
	public Sun sun;
	public float u;
	public float camMoveH, camMoveV;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		mover.rigidbody.velocity = vel;
		
		// Progress along z between `start` and `end`, unclamped. With start 0, end 100 and
		// position 25, this gives 0.25.
		u = (transform.position.z - start.position.z)/(end.position.z - start.position.z);
		sun.u = u;
		
		//camera controls
		Camera.main.transform.Rotate(Vector3.up * Time.deltaTime * camMoveH * Input.GetAxis("Horizontal"), Space.Self);
		Camera.main.transform.Rotate(Vector3.right * Time.deltaTime * camMoveV * -Input.GetAxis("Vertical"));
		
		float rot = Camera.main.transform.localEulerAngles.x;
	    // Pitch is kept at 0 or within 275–360 degrees. For example, 200 becomes 275 and 30
	    // becomes 0, so the camera can tilt up at most 85 degrees and never below horizontal.
	    if (rot < 275 && rot >= 180)
	    	rot = 275;
	    else if(rot < 180)
	    	rot = 0;
			
	    Camera.main.transform.localEulerAngles = new Vector3(rot , Camera.main.transform.localEulerAngles.y, Camera.main.transform.localEulerAngles.z);
	    //end camera controls
	}
}
