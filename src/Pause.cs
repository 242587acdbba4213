/*
 * Toggles a pause state from a corner button, using touch, a "Pause" input button, or a mouse
 * click when keyboard controls are on. Pausing saves and zeroes `Time.timeScale`, hides the two
 * guide textures if they were shown, tints the overlay, and shows the menu boxes with the
 * main-menu button's polling. Unpausing reverses each of these from the saved values. It then
 * blocks touch-triggered pauses for half a second.
 */
using UnityEngine;
using System.Collections;

public class Pause : MonoBehaviour {

	public bool touched, paused;
	public float normalTime;
	public GUITexture[] guide;
	private bool guideWasOn;
	public GUITexture overlay;
	public Color overlayPauseColor;
	private Color normalColor;
	public GUITexture mainBox, sideBox;
	private bool waitForPause;

	// Use this for initialization
	void Start () 
	{
		// The button is a square one-eighth of the screen width, inset 5 pixels from the top-right
		// corner. On an 800-pixel-wide screen that is 100 × 100 pixels. The y offset uses the
		// width because the button is square.
		float iWidth = Screen.width/8;
		float iHeight = Screen.width/8;
		float iX = Screen.width - 5 - iWidth;
		float iY = Screen.height - 5 - iWidth;
		
		guiTexture.enabled = true;
		guiTexture.pixelInset = new Rect(iX, iY, iWidth, iHeight);
		
		iWidth = Screen.width - 20;
		iHeight = iWidth;
		iX = 20;
		iY = (Screen.height/2);
		mainBox.pixelInset = new Rect(iX, iY, iWidth, iHeight);
		
		// The side box is two-thirds of the screen width, square, centred horizontally and
		// starting a quarter of the way up.
		iWidth = Screen.width * (2/3f);
		iHeight = iWidth;
		iX = Screen.width/2 - iWidth/2;
		iY = (Screen.height /4);
		sideBox.pixelInset = new Rect(iX, iY, iWidth, iHeight);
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
				// Only the touch path honours the `waitForPause` cooldown; the "Pause" button and
				// mouse clicks do not.
				if(!touched && !waitForPause)
				{
					touched = true;
					print ("touch");
					CheckPause();
				}
			}
		}
		if(!checking)
			touched = false;
		
		if(Input.GetButtonDown("Pause"))
			CheckPause();
	}
	
	void OnMouseDown()
	{
		if(GameObject.Find("Player").GetComponent<TouchInput>().keyboardControls)
			CheckPause();
	}
	
	public void CheckPause()
	{
		transform.parent.audio.Play();
		paused = !paused;
		if(paused)
		{
			// The current scale is saved so unpausing restores it rather than assuming 1.
			normalTime = Time.timeScale;
			Time.timeScale = 0;
			// `guide[0]` alone decides whether both guides count as shown, and both are restored
			// together.
			if(guide[0].enabled)
			{
				guideWasOn = true;
				guide[0].enabled = false;
				guide[1].enabled = false;
			}
			else
				guideWasOn = false;
			normalColor = overlay.color;
			overlay.color = overlayPauseColor;
			mainBox.enabled = true;
			sideBox.GetComponent<MainMenuButton>().enabled = true;
			sideBox.enabled = true;
		}
		else
		{
			if(guideWasOn)
			{
				guide[0].enabled = true;
				guide[1].enabled = true;
				guideWasOn = false;
			}
			Time.timeScale = normalTime;
			overlay.color = normalColor;
			mainBox.enabled = false;
			sideBox.enabled = false;
			sideBox.GetComponent<MainMenuButton>().enabled = false;
			// This starts after time scale is restored, so the half-second runs in game time.
			StartCoroutine(WaitForNextPause());
		}
	}
	
	IEnumerator WaitForNextPause()
	{
		waitForPause = true;
		yield return new WaitForSeconds(0.5f);
		waitForPause = false;
	}
}
