/*
 * Plays a sound when the player enters this trigger. If `stopTime` is positive, the sound fades
 * out about `stopTime` seconds later.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundOnTouch : MonoBehaviour 
{
	public AudioClip clip;
	public float stopTime;
	public float volume = 1;
	
	// Use this for initialization
	void Start () 
	{
		if(!GetComponent<AudioSource>())
		{
			AudioSource A = gameObject.AddComponent<AudioSource>();
	        A.clip = clip;
	        A.volume = volume;
	        A.loop = false;
	        // A pan level of 0 makes the added source play as 2D, unaffected by distance.
	        A.panLevel = 0;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerEnter (Collider c)
	{
		if(c.tag == "Player")
		{
			audio.volume = volume;
			audio.Play();
			// String-based start and stop let a re-entry cancel a pending fade before scheduling a
			// new one.
			StopCoroutine("WaitToStop");
			if(stopTime > 0)
				StartCoroutine("WaitToStop");
		}
	}
	
	IEnumerator WaitToStop()
	{
		yield return new WaitForSeconds(stopTime);
		// Volume steps from 0.9 down to 0.1 every 0.1 s, about 0.9 s in all, regardless of
		// `volume`.
		for(int i = 9; i > 0; i--)
		{
			audio.volume = i * 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		audio.Stop();
	}
}
