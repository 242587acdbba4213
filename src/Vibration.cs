/*
 * Keeps a vibration timer: Vibrate sets the duration and raises shouldVibrate, and Update lowers
 * the flag once the time runs out.
 */
using UnityEngine;

public class Vibration : MonoBehaviour {
	
	public bool vibrateWhenCanInteract;
	public bool vibrateOnFootstep;
	public bool vibrateOnLand;
	public bool vibrateOnGrab;
	
	bool shouldVibrate = false;
	float time;
	
	void Start () {
	
	}
	
	void Update () {
	
		if(shouldVibrate){
			time -= Time.deltaTime;
			if(time<=0)
				shouldVibrate = false;
			
		}
	}
	
	/// <summary>
	/// A new call replaces the remaining time rather than adding to it.
	/// </summary>
	public void Vibrate(float duration){
		time = duration;
		shouldVibrate = true;
	}
}
