/*
 * Plays timed credits: each credit fades in, holds for hereTime, fades out and waits goneTime, all
 * timed in Update from timer. The title fades with a credit according to that credit's TitleState.
 * It moves to the next title only after a credit that faded the title out. After the last credit
 * the overlay fades to black and MainMenu loads after finalWaitTime. RollCredits starts it, from
 * Start when playOnStart is set.
 */
using UnityEngine;
using System.Collections;

public class EndCredits : MonoBehaviour {
	
	public enum CreditsState {off, fadeIn, fadeOut, here, gone, done}
	public enum TitleState {good, fadeIn, fadeOut, fadeBoth}
	public bool playOnStart;
	
	public string[] creditText;
	public string[] titleText;
	/// <summary>
	/// One entry per credit; entry 0 is unused because RollCredits forces fadeBoth, and hereTime
	/// and goneTime need as many entries as creditText.
	/// </summary>
	public TitleState[] currentTitleState;
	public float fadeTime;
	private float timer;
	
	public float[] hereTime;
	public float[] goneTime;
	
	public CreditsState state;
	public TitleState titleState;
	public int currentCredit, currentTitle;
	
	public TextMesh title, credit;
	
	public GUITexture overlay;
	public float overlayFadeTime, finalWaitTime;
	private bool overlayFading;

	void Start () { 
		title.renderer.enabled = false;
		credit.renderer.enabled = false;
		state = CreditsState.off;
		if (playOnStart)
			RollCredits();
	}
	void Update () {
		if (overlayFading)
			FadeOverlay();
		// off and done leave only the overlay fade running.
		if (state != CreditsState.done && state != CreditsState.off) {
			float u = 0f;
			if (state == CreditsState.fadeIn) {
				u = (Time.time - timer) / fadeTime;
				credit.color = Color.Lerp(Color.clear, Color.black, u);
				if (titleState == TitleState.fadeIn || titleState == TitleState.fadeBoth)
					title.color = Color.Lerp(Color.clear, Color.black, u);
				if (u >= 1) {
					timer = Time.time;
					state = CreditsState.here;
				}
			}
			else if (state == CreditsState.here) {
				u = (Time.time - timer) / hereTime[currentCredit];
				if (u >= 1) {
					timer = Time.time;
					state = CreditsState.fadeOut;
				}
			}
			else if (state == CreditsState.fadeOut) {
				u = (Time.time - timer) / fadeTime;
				credit.color = Color.Lerp(Color.black, Color.clear, u);
				if (titleState == TitleState.fadeOut || titleState == TitleState.fadeBoth)
					title.color = Color.Lerp(Color.black, Color.clear, u);
				if (u >= 1) {
					timer = Time.time;
					state = CreditsState.gone;
				}
			}
			else if (state == CreditsState.gone) {
				u = (Time.time - timer) / goneTime[currentCredit];
				if (u >= 1)
					AdvanceCredits();
			}
		}
	}
	
	private void AdvanceCredits() {
		currentCredit++;
		if (currentCredit < creditText.Length) {
			credit.text = creditText[currentCredit];
			state = CreditsState.fadeIn;
			timer = Time.time;
			// The title advances only if the credit just shown faded it out, so titleText can be
			// shorter than creditText.
			if (titleState == TitleState.fadeOut || titleState == TitleState.fadeBoth) {
				currentTitle++;
				title.text = titleText[currentTitle];
			}
			titleState = currentTitleState[currentCredit];
		}
		else {
			EndGame();
		}
		
	}
	
	public void RollCredits() {
		state = CreditsState.fadeIn;
		title.text = titleText[0];
		title.renderer.enabled = true;
		title.color = Color.clear;
		credit.text = creditText[0];
		credit.renderer.enabled = true;
		credit.color = Color.clear;
		timer = Time.time;
		titleState = TitleState.fadeBoth;
	}
	
	private void EndGame() {
		state = CreditsState.done;
		overlayFading = true;
		timer = Time.time;
		StartCoroutine(WaitToEndGame());
	}
	
	private void FadeOverlay() {
		// Color.Lerp clamps u, so the overlay stays black after the fade.
		float u = (Time.time - timer) / overlayFadeTime;
		overlay.color = Color.Lerp(Color.clear, Color.black, u);
		if (u >= 1)
			overlayFading = false;
	}
	/// <summary>
	/// Runs alongside the overlay fade; a finalWaitTime shorter than overlayFadeTime loads MainMenu
	/// before the fade completes.
	/// </summary>
	private IEnumerator WaitToEndGame() {
		yield return new WaitForSeconds(finalWaitTime);
		Application.LoadLevel("MainMenu");
	}
}
