/*
 * Adds three audio sources to the player, for footsteps, looping background music and arm actions.
 * It plays footsteps at a rate tied to forward speed while grounded. Other components call the
 * public methods for jump, land, grab and climb sounds. Volumes are reapplied every frame from the
 * fields, so `mute` and volume changes take effect immediately.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour 
{
	private AudioSource feetSounds;
	public AudioClip[] footstep;
	public float footstepVolume;
	private float currentSpeed;
	public bool footstepPerTouch;
	public float footstepFreq;
	private float footstepTimer;
	public AudioClip jump;
	public AudioClip land;
	public AudioClip BG;
	public float bgVolume;
	private AudioSource bgTrack;
	public AudioClip grab;
	public AudioClip climb;
	private AudioSource arms;
	public bool mute;
	public float armVolume = 1;
	
	// Use this for initialization
	void Start () 
	{
		feetSounds = gameObject.AddComponent<AudioSource>();
		feetSounds.volume = footstepVolume;
		bgTrack = gameObject.AddComponent<AudioSource>();
		arms = gameObject.AddComponent<AudioSource>();
        bgTrack.volume = bgVolume;
        bgTrack.clip = BG;
        // The `loop` flag is set after `Play`; it still applies to the playing source.
        bgTrack.Play();
        bgTrack.loop = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckMute();
		// Forward speed is taken in local space and clamped between 0 and `maxSpeed`, so moving
		// backwards counts as 0.
		currentSpeed = transform.InverseTransformDirection(rigidbody.velocity).z;
		currentSpeed = Mathf.Clamp(currentSpeed, 0, GetComponent<TouchInput>().maxSpeed);
		
		// The step interval is `footstepFreq` divided by speed. With `footstepFreq` 2 and speed 4,
		// a step plays every 0.5 s. At speed 0 the float division gives infinity, so no timed step
		// plays.
		if(GetComponent<TouchInput>().grounded && footstepTimer >= footstepFreq/currentSpeed)
		{
			footstepTimer = 0;
			PlayFootstep();
		}
		
		footstepTimer += Time.deltaTime;
	}
	
	void CheckMute()
	{
		if(mute)
		{
			feetSounds.volume = 0.0f;
			bgTrack.volume = 0.0f;
			arms.volume = 0.0f;
		}
		else
		{
			feetSounds.volume = footstepVolume;
			bgTrack.volume = bgVolume;
			arms.volume = armVolume;
		}
	}
	
	public void MakeFootstepOnTouch()
	{
		if(footstepPerTouch)
		{
			PlayFootstep();
		}
	}
	
	bool ShouldPlayFootstep()
	{
		// A footstep may cut off any clip except a landing sound that is still playing.
		if(feetSounds.clip != land)	
			return true;
		else if(feetSounds.clip == land && !feetSounds.isPlaying)
			return true;
		
		return false;
	}
	
	void PlayFootstep()
	{
		if(ShouldPlayFootstep())
		{
			int r = Random.Range(0, footstep.Length);
			feetSounds.clip = footstep[r];
			feetSounds.Play();
		}
	}
	
	public void Jump()
	{
		// Jump and land always replace the current feet clip, even a landing sound.
		feetSounds.clip = jump;
		feetSounds.Play();
	}
	
	public void Land()
	{
		feetSounds.clip = land;
		feetSounds.Play();
	}
	
	public void Grab()
	{
		arms.clip = grab;
		arms.Play();
	}
	
	public void Leap()
	{
		arms.clip = climb;
		arms.Play();
	}
}
