/*
 * Respawns the player from a top-left square button by touch, the "Respawn" input button, or a
 * mouse click with keyboard controls. It unpauses first if needed.
 */
using UnityEngine;

public class RespawnButton : MonoBehaviour 
{
	public Pause pauseBTN;
	private bool touched;

	// Use this for initialization
	void Start () 
	{
		float iX = 5;
		// The button is one-eighth of the screen width square, inset 5 pixels from the top-left
		// corner.
		float iWidth = Screen.width/8;
		float iHeight = Screen.width/8;
		float iY = Screen.height - 5 - iWidth;
		guiTexture.pixelInset = new Rect (iX, iY, iWidth, iHeight);
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool checking = false;
		foreach(Touch t in Input.touches)
		{
			if(guiTexture.HitTest(t.position))
			{
				checking = true;
				// The latch stays set while any finger remains on the button, so one hold triggers
				// one respawn.
				if(!touched)
				{
					touched = true;
					Respawn();
				}
			}
		}
		if(!checking)
			touched = false;
		
		if(Input.GetButtonDown("Respawn"))
			Respawn();
	}
	
	void OnMouseDown()
	{
		if(GameObject.Find("Player").GetComponent<TouchInput>().keyboardControls)
			Respawn();
	}
	
	void Respawn()
	{
		transform.parent.audio.Play();
		// Unpausing first restores time scale. The respawn fade uses `Time.time`, which does not
		// advance at scale 0.
		if(pauseBTN.paused)
			pauseBTN.CheckPause();
		GameObject.Find("Player").GetComponent<PlayerRespawn>().StartRespawn();
	}
}
