/*
 * Ends the level when the player walks into this object's trigger. It optionally switches the
 * player and camera into look-around mode, waits `waitTime` seconds, then fades `overlay` to black
 * over `fadeTime` seconds. When the fade completes, it loads `levelName`. `Update` drives whatever
 * fade the `Start…` methods last set up, using the shared clock and colours.
 */
using UnityEngine;
using System.Collections;

public class LoadNewLevel : MonoBehaviour 
{
	public string levelName;
	private bool fading;
	public bool lookAround;
	private float fadeClock;
	public float waitTime = 3f, fadeTime = 1f;
	private Color startColor, endColor;
	public GUITexture overlay;
	private bool endLevel;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(fading)
		{
			// Fraction of the fade elapsed, which keeps growing past 1. For example, with
			// `fadeTime` 1, half a second in gives 0.5, a half-way colour.
			float r = (Time.time - fadeClock)/fadeTime;
			overlay.color = Color.Lerp(startColor, endColor, r);
			if(r >= 1)
			{
				fading = false;
				// Only a fade started by `StartFadeOut` sets `endLevel`, so a fade-in never loads
				// a level. No load is attempted when `levelName` is empty.
				if(endLevel)
				{
					if(levelName != string.Empty)
						Application.LoadLevel(levelName);
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider c)
	{
		if(c.tag == "Player")
		{
			// Disabling this collider stops the trigger from firing again, so the sequence starts
			// only once.
			collider.enabled = false;
			StartEndLevel();
		}
	}
	
	void StartEndLevel()
	{
		if(lookAround)
		{
			GameObject.Find("Player").GetComponent<TouchInput>().state = TouchInput.MoveState.lookAround;
			Camera.main.GetComponent<CamMove>().lookAroundMode = true;
		}
		StartCoroutine(WaitToFadeOut());
		
	}
	
	IEnumerator WaitToFadeOut()
	{
		// Gives time to look around before the screen starts darkening.
		yield return new WaitForSeconds(waitTime);
		StartFadeOut();
	}
	
	void StartFadeOut()
	{
		fading = true;
		fadeClock = Time.time;
		// Starting from the overlay's current colour avoids a jump if it was already tinted.
		startColor = overlay.color;
		endColor = Color.black;
		endLevel = true;
	}
	
	void StartFadeIn()
	{
		fading = true;
		fadeClock= Time.time;
		startColor = Color.black;
		endColor = Color.clear;
	}
}
