/*
 * Plays an animated tutorial clip on this object's GUITexture over a background texture. StartClip
 * picks the clip and shows it, after which Update steps it through fade-in, a hold of
 * waitToMoveTime, a move to the secondary rect and a stay there. EndClip triggers the fade to off.
 * Each phase measures time from clock and lerps from values captured by ResetVars, so ResetVars
 * runs at every phase change. Frames advance at 24 fps in every state but off.
 */
using UnityEngine;

public class Guide : MonoBehaviour {

	//off: off
	//offToMain: fade in from bottom to a prominent position
	//main: stay in prominent position
	//mainToSide: fade to a non-prominent position
	//side: stay in non-prominent position (i.e. not opaque)
	//sideToOff: fade out and turn off
	public enum DisplayState {off, offToMain, main, mainToSide, side, sideToOff};
	public DisplayState state;

	public GUITexture bg;
	private Rect fullScreen;
	private Rect prominentPos;
	private Rect secondaryPos;
	
	private Texture[] currentClip;
	private int currentFrame;
	private float frameCounter;
	public Texture[] runClip, jumpClip, grabClip, leapClip, tapClip, doubleTapClip, tiltClip;
	
	private float fps = 24;
	private Color bgMainColor;
	
	private Rect startRect, startRectBG;
	private Color startColor, startColorBG;
	public float fadeInTime, fadeOutTime, waitToMoveTime, moveTime;
	private float clock;
	
	void Start () {
		// Square of half the screen width, centred: on 1280×720 it is 640 wide at x 320, y 40.
		float width = Screen.width / 2;	//prominent size = half the screen width, square
		float height = Screen.width / 2;
		float x = Screen.width / 2 - width / 2f;
		float y = Screen.height / 2 - height / 2f;
		prominentPos = new Rect(x, y, width, height);
		
		// Quarter-width square centred horizontally, 10 pixels below the screen height: on
		// 1280×720, x 480, y 390.
		width = Screen.width / 4;			//secondary size is relative to x size of the screen
		height = Screen.width / 4;
		x = Screen.width / 2 - width / 2f;
		y = Screen.height - height - 10;
		secondaryPos = new Rect(x, y, width, height);

		fullScreen = new Rect(0,0,Screen.width, Screen.height);
		// Keeps bg's authored colour as the fade-in target before TurnOff clears it.
		bgMainColor = bg.color;

		TurnOff();
	}
	
	void Update () {
		if (state != DisplayState.off)
			PlayClip();
			
		if (state == DisplayState.offToMain)
			FadeIn();
		if (state == DisplayState.main)
			WaitToMove();
		if (state == DisplayState.mainToSide)
			Move();
		if (state == DisplayState.sideToOff)
			FadeOut();
	}
	
	/// <summary>
	/// Captures the current colours, rects and time as the start of the next phase.
	/// </summary>
	private void ResetVars() {
		startColor = guiTexture.color;
		startColorBG = bg.color;
		startRect = guiTexture.pixelInset;
		startRectBG = bg.pixelInset;
		clock = Time.time;
	}
	
	private Rect LerpRect(Rect start, Rect end, float u) {
		float x = Mathf.Lerp(start.x, end.x, u);
		float y = Mathf.Lerp(start.y, end.y, u);
		float width = Mathf.Lerp(start.width, end.width, u);
		float height = Mathf.Lerp(start.height, end.height, u);
		Rect r = new Rect(x,y,width,height);
		return r;
	}
	
	private void FadeIn() {
		float u = (Time.time - clock) / fadeInTime;
		guiTexture.pixelInset = LerpRect(startRect, prominentPos, u);
		guiTexture.color = Color.Lerp(startColor, Color.gray, u);
		bg.pixelInset = LerpRect(startRectBG, fullScreen, u);
		bg.color = Color.Lerp(startColorBG, bgMainColor, u);
		
		if (u >= 1) {
			state = DisplayState.main;
			ResetVars();
		}
	}
	private void WaitToMove() {
		float u = (Time.time - clock) / waitToMoveTime;
		if (u >= 1) {
			state = DisplayState.mainToSide;
			ResetVars();
		}
	}
	private void Move() {
		float u = (Time.time - clock) / moveTime;
		guiTexture.pixelInset = LerpRect(startRect, secondaryPos, u);
		bg.pixelInset = LerpRect(startRectBG, secondaryPos, u);
		
		if (u >= 1) {
			state = DisplayState.side;
			ResetVars();
		}
	}
	private void FadeOut() {
		float u = (Time.time - clock) / fadeOutTime;
		guiTexture.color = Color.Lerp(startColor, Color.clear, u);
		bg.color = Color.Lerp(startColorBG, Color.clear, u);
		
		if (u >= 1) {
			TurnOff();
		}
	}
	
	private void TurnOff() {
		state = DisplayState.off;
		bg.color = Color.clear;
		guiTexture.color = Color.clear;
		guiTexture.enabled = false;
		bg.enabled = false;
	}
	
	private void PlayClip() {
		frameCounter += Time.deltaTime;
		// The counter resets to zero, dropping leftover time; at a steady 60 fps it first reaches
		// 1/24 s on the third frame, so frames change every 0.05 s.
		if (frameCounter >= 1 / fps) {
			frameCounter = 0;
			
			// Wraps to frame 0 after the last frame.
			if (currentFrame >= currentClip.Length - 1)
				currentFrame = 0;
			else
				currentFrame++;
			
			guiTexture.texture = currentClip[currentFrame];
		}
	}
	
	public void StartClip(string clipName) {
		print (clipName);
		// An unrecognised name keeps the previous clip.
		switch (clipName) {
			case "run":
				currentClip = runClip;
				break;
			case "jump":
				currentClip = jumpClip;
				break;
			case "grab":
				currentClip = grabClip;
				break;
			case "leap":
				currentClip = leapClip;
				break;
			case "tap":
				currentClip = tapClip;
				break;
			case "doubleTap":
				currentClip = doubleTapClip;
				break;
			case "tilt":
				currentClip = tiltClip;
				break;
		}
		
		frameCounter = 0;
		currentFrame = 0;
		
		// Rects are set to their targets before ResetVars, so FadeIn changes only the colours.
		guiTexture.pixelInset = prominentPos;
		guiTexture.enabled = true;

		bg.pixelInset = fullScreen;
		bg.enabled = true;
		
		// The clip starts from whatever colour it had, which is clear after TurnOff.
		state = DisplayState.offToMain;
		guiTexture.texture = currentClip[currentFrame];
		
		ResetVars();
	}
	
	/// <summary>
	/// From any state but off, fades out from the current colours, even mid fade-in.
	/// </summary>
	public void EndClip() {
		ResetVars();
		if (state != DisplayState.off)
			state = DisplayState.sideToOff;
	}
}
