/*
 * An `Interactable` that, when the player is near and it is not yet used, lights up and waits for
 * an activation input. The input is a two-finger touch begin, or the Interact button or a mouse
 * click with keyboard controls. Activation hands this block to the player's
 * `TouchInput.StartPropel`. `Use` marks the block as spent with its own material.
 */
using UnityEngine;

public class PropelBlock : Interactable 
{
	public Material onMat, usedMat;
	private Material offMat;
	public GameObject displayObj;
	private GameObject player;
	public Transform waypoint;
	public Vector3 propelForce;
	private bool used;
	private TouchInput touch;
	
	// Use this for initialization
	void Start () 
	{
		// The starting material is kept so proximity and `Use` can restore it.
		offMat = displayObj.renderer.material;
		player = GameObject.Find("Player");
		touch = player.GetComponent<TouchInput>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(active)
		{
			if(Input.touchCount > 0)
			{
				// Fires only when the first touch begins while exactly two fingers are down.
				if(Input.touchCount == 2 && Input.touches[0].phase == TouchPhase.Began)
					Activate();
			}
			else if(touch.keyboardControls)
			{
				if(Input.GetButtonDown("Interact") || Input.GetMouseButtonDown(0))
					Activate();
			}
		}
	}
	
	public override void Activate()
	{
		if(active)
		{
			print ("wee");
			// Clearing `active` before propelling stops repeated input from triggering it twice.
			active = false;
			player.GetComponent<TouchInput>().StartPropel(this);
		}
	}
	
	public override void SetProximity(bool on)
	{
		if(on && !used)
		{
			active = true;
			displayObj.renderer.material = onMat;
		}
		else if(!on)
		{
			active = false;
			displayObj.renderer.material = offMat;
		}
	}
	
	public void Use(bool on)
	{
		used = on;
		if(on)
			displayObj.renderer.material = usedMat;
		else
			displayObj.renderer.material = offMat;
	}
}
