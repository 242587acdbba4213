using UnityEngine;

/// <summary>
/// Cycles through sprites at a fixed rate, wrapping to the first after the last; Start shows the
/// current frame at once.
/// </summary>
public class AnimateSprite : MonoBehaviour {
	
	//An array of sprites that make up an animation
	public Sprite[] sprites;
	
	//An int that keeps track of what sprite we're on
	private int currentSprite;
	
	//The SpriteRenderer component
	private SpriteRenderer spriteObj;
	
	//The number of frames per second we want the animation to play
	public float fps;
	
	//A float to keep track of time passed
	private float timer;
	
	//A bool to pause and play the animation
	private bool playing;
	
	
	//---SCRIPT METHODS---//
	void Start() {
		spriteObj = GetComponent<SpriteRenderer>();
		Play();
	}
	
	
	void Update() {
		if (playing) { //Make sure the animation is still playing
			timer += Time.deltaTime; //Add to the timer
			// At fps 10 a frame lasts 0.1 s. Resetting to zero drops any overshoot, so on slow
			// devices the animation runs slightly below fps.
			if (timer >= 1/fps) { //Check to see if it's time for the sprite to change
				timer = 0;
				// Wraps to frame 0 after the last sprite instead of indexing past the array.
				if (currentSprite == sprites.Length - 1) { //Be sure we haven't reached the end of the array
					currentSprite = 0;
				}
				else {
					currentSprite ++;
				}
				spriteObj.sprite = sprites[currentSprite];
			}
		}
	}
	
	/// <summary>
	/// Without fromStart the animation resumes on the frame it was paused on.
	/// </summary>
	public void Play(bool fromStart=false) { //Resume the animation, or restart from the beginning
		renderer.enabled = true;
		if (fromStart == true) {
			currentSprite = 0;
		}
		spriteObj.sprite = sprites[currentSprite];
		playing = true;
	}
	
	public void Pause() { //Pause animation at the current frame
		playing = false;
	}
	
	public void Stop() { //Pause animation and stop displaying the sprite
		playing = false;
		renderer.enabled = false;
	}
}
