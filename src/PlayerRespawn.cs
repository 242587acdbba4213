/*
 * Fades the screen out, moves the player to the last checkpoint, then fades back in. A small state
 * machine in `Update` handles this, with each phase lasting half of `respawnTime`. Checkpoint
 * triggers update the target, and respawn triggers or callers start the sequence.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour 
{
	public Transform respawnPoint;
	private bool respawning;
	
	//fading
	private const int NONE = 0, FADEOUT = 1, FADEIN = 2;
	private int fadeState;
	public GUITexture screenOverlay;
	private Color overlayStartColor;
	private float fadeClock;
	public float respawnTime = 1;
	
	// Use this for initialization
	void Start () 
	{
		// Scenes open on a black screen that fades to clear.
		fadeState = FADEIN;
		screenOverlay.color = Color.black;
		overlayStartColor = Color.black;
		fadeClock = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float r = 0;
		switch(fadeState)
		{
		case FADEOUT: // fade to black then respawn
			// With `respawnTime` 1, fading out takes 0.5 s and fading back in takes another 0.5 s.
			r = (Time.time - fadeClock)/(respawnTime/2);
			screenOverlay.color = Color.Lerp(overlayStartColor, Color.black, r);
			if(r >= 1)
			{
				// `Respawn` switches the state to `FADEIN`, so this fires once per fade-out.
				Respawn();
			}
			break;
			
		case FADEIN: // make the fully black fade into clear
			r = (Time.time - fadeClock)/(respawnTime/2);
			screenOverlay.color = Color.Lerp(overlayStartColor, Color.clear, r);
			if(r >= 1)
			{
				fadeState = NONE;
			}
			break;
		}
	}
	
	void OnTriggerEnter (Collider c)
	{
		if(c.tag == "Checkpoint")
		{
			respawnPoint = c.transform;
		}
		if(c.tag == "Respawn")
		{
			StartRespawn();
		}
	}
	
	public void StartRespawn()
	{
		respawning = true;
		// Capturing the current colour lets a fade-out begin smoothly even part-way through a
		// fade-in.
		overlayStartColor = screenOverlay.color;
		fadeState = FADEOUT;
		fadeClock = Time.time;
	}
	
	void Respawn()
	{
		transform.position = respawnPoint.position;
		transform.rotation = respawnPoint.rotation;
		// Resets player input, camera, velocity and collider so the player starts still at the
		// checkpoint.
		GetComponent<TouchInput>().state = TouchInput.MoveState.still;
		Camera.main.GetComponent<CamMove>().Default();
		fadeState = FADEIN;
		respawning = false;
		rigidbody.velocity = Vector3.zero;
		collider.enabled = true;
		overlayStartColor = screenOverlay.color;
		fadeClock = Time.time;
	}
	
	/// <summary>
	/// Starts a fade-in directly from `screenColor` with no fade-out or move.
	/// </summary>
	public void Teleport(Color screenColor)
	{
		//remove the FADEOUT since it is unnecessary
		fadeState = FADEIN;
		screenOverlay.color = screenColor;
		overlayStartColor = screenOverlay.color;
		fadeClock = Time.time;
	}
}
