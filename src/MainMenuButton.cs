/*
 * Returns to the main menu scene when its GUI texture is touched or clicked, restoring normal time
 * first.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour {

	public Pause pauseBTN;
	private bool touched;

	// Use this for initialization
	void Start () 
	{
		// Touch polling stays off until `Pause` enables this component while paused.
		enabled = false;
		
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
				// `touched` latches while any finger stays on the button, so holding fires only
				// once.
				if(!touched)
				{
					touched = true;
					GoToMainMenu();
				}
			}
		}
		if(!checking)
			touched = false;
	}
	
	void OnMouseDown()
	{
		if(guiTexture.enabled)
		{
			GoToMainMenu();
		}
	}
	
	void GoToMainMenu()
	{
		transform.parent.parent.audio.Play();
		// Pause sets time scale to 0, which would otherwise carry into the loaded scene.
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
}
