/*
 * Runs a main menu by sliding this object between two positions and loading levels. A mouse press
 * picks a button by raycast and colours its "Hook" child. While the button is held, that colour is
 * shown only while the pointer stays on the same button. On release over that button, a sound
 * plays and `ChangeScreens` either starts a timed slide or loads the level paired with the button.
 * A full-screen overlay fades in at start and out before a load. `touchedButton` carries the
 * pressed button from press to release, and the `moving` and `inactive` flags gate input in
 * `Update`.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// `location` is overwritten from `mainMenuLocation` in `Start`, so its inspector value is not
	/// used.
	/// </summary>
	public Vector3 location, mainMenuLocation, levelSelectLocation;
	public Material touchedMat, unTouchedMat, offMat;
	public GameObject levelSelectButton, levelToMainButton;
	private GameObject touchedButton;
	public GameObject[] levelButton;
	private Vector3 destination, origin;
	private float moveTime, timer;
	private bool moving;
	private bool inactive;
	public float mainToLevelTime, levelToMainTime;
	/// <summary>
	/// Indexed in parallel with `levelButton`: `levelButton[i]` loads `levelName[i]`.
	/// </summary>
	public string[] levelName;
	private string levelToLoad;
	private GUITexture overlay;
	private bool overlayFading;
	private Color startColor, endColor;
	private float fadeTimer;
	public float overlayFadeTime, levelWaitTime;
	private float fadePower;
	public TextMesh[] levelSelectText;
	
	// Use this for initialization
	void Start () 
	{
		location = mainMenuLocation;
		transform.position = location;
		overlay = transform.FindChild("Overlay").GetComponent<GUITexture>();
		overlay.pixelInset = new Rect(0,0, Screen.width, Screen.height);
		// Power 0.5 makes the opening fade-in clear quickly at first and then slow down.
		StartFade(true, 0.5f);
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		
		if(overlayFading)
			FadeOverlay();
		
		CheckTextVisibility();
		
		// Button input is ignored while sliding or once a level is loading, so a press cannot start
		// another move or load.
		if(!moving && !inactive)
		{
			if(Input.GetMouseButtonDown(0))
				CheckButtonDown();
			if(Input.GetMouseButton(0))
				CheckButtonHit();
			bool touched = false;
			// A finished first touch counts as a release alongside the mouse button coming up.
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
				touched = true;
			if(Input.GetMouseButtonUp(0) || touched)
				CheckButtonUp();
		}
		else if(moving)
		{
			// `origin` and `timer` are fixed when the slide starts, so this is a linear move
			// lasting `moveTime` seconds. It ends by snapping exactly to `destination`.
			float r = (Time.time - timer)/moveTime;
			location = Vector3.Lerp(origin, destination, r);
			if(r >= 1)
			{
				location = destination;
				moving = false;
			}
			
			transform.position = location;
		}
	}
	
	/// <summary>
	/// Hover highlighting: the button under the pointer gets `unTouchedMat` unless it is already
	/// pressed. Every other button's hook gets `offMat`. Nothing changes when the ray hits nothing.
	/// </summary>
	void CheckButtonPos()
	{
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(r, out hit))
		{
			if(hit.collider.gameObject == levelSelectButton)
			{
				if(hit.transform.parent.FindChild("Hook").renderer.material != touchedMat)
					hit.transform.parent.FindChild("Hook").renderer.material = unTouchedMat;
			}
			else
				levelSelectButton.transform.parent.FindChild("Hook").renderer.material = offMat;
			
			if(hit.collider.gameObject == levelToMainButton)
			{
				if(hit.transform.parent.FindChild("Hook").renderer.material != touchedMat)
					hit.transform.parent.FindChild("Hook").renderer.material = unTouchedMat;
			}
			else
				levelToMainButton.transform.parent.FindChild("Hook").renderer.material = offMat;
			
			
			foreach(GameObject g in levelButton)
			{
				if(hit.collider.gameObject == g)
				{
					if(hit.transform.parent.FindChild("Hook").renderer.material != touchedMat)
						hit.transform.parent.FindChild("Hook").renderer.material = unTouchedMat;
				}
				else
					g.transform.parent.FindChild("Hook").renderer.material = offMat;
			}
		}
	}
	
	/// <summary>
	/// Records which button the press landed on. If the ray hits no listed button, `touchedButton`
	/// keeps its previous value, which is null after any completed release.
	/// </summary>
	void CheckButtonDown()
	{
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(r, out hit))
		{
			if(hit.collider.gameObject == levelSelectButton)
			{
				touchedButton = levelSelectButton;
				hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
			}
			if(hit.collider.gameObject == levelToMainButton)
			{
				touchedButton = levelToMainButton;
				hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
			}
			
			foreach(GameObject g in levelButton)
			{
				if(hit.collider.gameObject == g)
				{
					touchedButton = g;
					hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
				}
			}
		}
	}
	
	/// <summary>
	/// While held, the pressed button shows `touchedMat` when the pointer is on it and `offMat`
	/// when it has slid off. This lets a user cancel by dragging away before releasing.
	/// </summary>
	void CheckButtonHit()
	{
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(r, out hit))
		{
			if(hit.collider.gameObject == touchedButton)
			{
				if(touchedButton == levelSelectButton)
				{
					hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
				}
				if(touchedButton == levelToMainButton)
				{
					hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
				}
				
				foreach(GameObject g in levelButton)
				{
					if(touchedButton == g)
					{
						hit.transform.parent.FindChild("Hook").renderer.material = touchedMat;
					}
				}
			}
			
			// This runs only when a press was recorded; otherwise there is nothing to
			// un-highlight.
			if(touchedButton)
			{
				if(hit.collider.gameObject != touchedButton)
				{
					if(touchedButton == levelSelectButton)
					{
						levelSelectButton.transform.parent.FindChild("Hook").renderer.material = offMat;
					}
					if(touchedButton == levelToMainButton)
					{
						levelToMainButton.transform.parent.FindChild("Hook").renderer.material = offMat;
					}
					
					foreach(GameObject g in levelButton)
					{
						if(touchedButton == g)
						{
							g.transform.parent.FindChild("Hook").renderer.material = offMat;
						}
					}
				}
			}
		}
	}
	
	void CheckButtonUp()
	{
		if(touchedButton)
		{
			// Clears the highlight first, whether or not the release counts as a click.
			if(touchedButton == levelSelectButton)
			{
				levelSelectButton.transform.parent.FindChild("Hook").renderer.material = offMat;
			}
			if(touchedButton == levelToMainButton)
			{
				levelToMainButton.transform.parent.FindChild("Hook").renderer.material = offMat;
			}
			
			foreach(GameObject g in levelButton)
			{
				if(touchedButton == g)
				{
					g.transform.parent.FindChild("Hook").renderer.material = offMat;
				}
			}
			
			Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(r, out hit))
			{
				// A click counts only if release happens over the same button that was pressed.
				if(hit.collider.gameObject == touchedButton)
				{
					audio.Play();
					ChangeScreens();
				}
			}
			
			// Clearing must come after `ChangeScreens`, which compares `touchedButton` against
			// each button to decide what to do.
			touchedButton = null;
		}
	}
	
	void ChangeScreens()
	{
		// Each slide starts from the current position, and input stays ignored until `moving`
		// clears.
		if(touchedButton == levelSelectButton)
		{
			destination = levelSelectLocation;
			moveTime = mainToLevelTime;
			origin = transform.position;
			timer = Time.time;
			moving = true;
		}
		if(touchedButton == levelToMainButton)
		{
			destination = mainMenuLocation;
			moveTime = levelToMainTime;
			origin = transform.position;
			timer = Time.time;
			moving = true;
		}
		
		// The index of the matching button picks the level name. For example, the third entry in
		// `levelButton` loads `levelName[2]`.
		for(int i = 0; i < levelButton.Length; i++)
		{
			if(touchedButton == levelButton[i])
			{
				LoadLevel(i);
			}
		}
	}
	
	void LoadLevel(int i)
	{
		// `inactive` is never reset here, so menu input stays off until the new scene loads.
		inactive = true;
		levelToLoad = levelName[i];
		// The fade-out and the load delay run independently. `levelWaitTime` should cover
		// `overlayFadeTime` if the screen is to be black before loading.
		StartFade(false);
		StartCoroutine(WaitToLoadLevel());
	}
	
	void StartFade(bool on, float power = 1)
	{
		fadePower = power;
		overlayFading = true;
		fadeTimer = Time.time;
		if(on)
		{
			startColor = Color.black;
			endColor = Color.clear;
		}
		else
		{
			startColor = Color.clear;
			endColor = Color.black;
		}
	}
	
	void FadeOverlay()
	{
		float r = (Time.time - fadeTimer)/overlayFadeTime;
		// Eases the linear progress. With power 0.5, a quarter of the time gives 0.25^0.5 = 0.5 of
		// the colour change. With power 1 the fade is linear. For a positive power, the fade ends
		// once the full `overlayFadeTime` has passed.
		r = Mathf.Pow(r, fadePower);
		overlay.color = Color.Lerp(startColor, endColor, r);
		if(r >= 1)
			overlayFading = false;
	}
	
	IEnumerator WaitToLoadLevel()
	{
		yield return new WaitForSeconds(levelWaitTime);
		Application.LoadLevel(levelToLoad);
	}
	
	void CheckTextVisibility()
	{
		// Level-select labels render only when this object's z position is above 0.75, which ties
		// their visibility to where the slide has reached.
		if(transform.position.z > 0.75f)
		{
			foreach(TextMesh t in levelSelectText)
				t.renderer.enabled = true;
		}
		else
		{
			foreach(TextMesh t in levelSelectText)
				t.renderer.enabled = false;
		}
	}
}
