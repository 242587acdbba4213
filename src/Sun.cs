using UnityEngine;

public class Sun : MonoBehaviour {
	
	//Here we're describing the interface for the class
	public Transform center;
	public Transform top;
	public Transform sunrise;
	public Transform sunset;
	
	//Here's our time variable
	public float u;
	//Sky transition colors
	public Color skyBlue;
	public Color deepBlue;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		SetArc();
		SetSky();
	}
	
	void SetArc() {
		// Eases u into x. At u=1 the cube root of 0.11 gives about 0.98, u=0.5 gives 0.5, and u=0
		// ends near 0.02 after the flip below.
		float theta = u; //calculates Theta
		
		//use an acceleration easing method of theta (0=<theta=<1)
		float x = Mathf.Pow(  Mathf.Abs( ( theta - 0.5f) * 0.22f), 1f/3f); //cube root with domain adjustment
		//easeFactor from -0.5 to 0.5
		if(theta + 0.5f < 0){//if theta < -0.5 make it negative
			x = -x;
		}
		x += 0.5f;
		//we've adjusted the easeFactor now it's deceleration instead of accerlation
		if (theta < 0.5f) {
			x = 1f - x; //adjust same as theta, as accerlation flips to deceleration it must be in the same range as theta also.
		}
		
		
		//Use Spherical Linear Interpolation to move along the arc of our circle:
		Vector3 midPoint = (sunrise.position + sunset.position) / 2f;
		Vector3 startRelCenter = sunrise.position - midPoint;
		Vector3 endRelCenter = sunset.position - midPoint;
		
		//use easeFactor as the % to interpolate by, given as easeFactor percent of the radius
		Vector3 interpolated = Vector3.Slerp(startRelCenter, endRelCenter,x);
		
		interpolated += midPoint;
		// Moves the world x onto negative y, so the sun always stays in the x=0 plane.
		interpolated = new Vector3(0f,-interpolated.x, interpolated.z);
		
		//apply the updated interpolated values to sun position
		transform.position = interpolated;
		//apply the updated look at direction so the sun faces the center of the circle/arc
		transform.LookAt(midPoint);
		
	}
	
	void SetSky() {
		float r = u;
		// Sine peaks at u=0.5, giving skyBlue at midday and black at u=0 and u=1.
		r = Mathf.Sin(r * Mathf.PI);
		Camera.main.backgroundColor = Color.Lerp(Color.black, skyBlue, r);
	}
}
