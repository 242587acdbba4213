using UnityEngine;

public class SetRotationOnTouch : MonoBehaviour 
{
	public Transform target;
	public Vector3 angle;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter (Collider c)
	{
		if(c.tag == "Player")
		{
			// Sets the target's local rotation at once, every time the player enters.
			target.localEulerAngles = angle;
		}
	}
}
