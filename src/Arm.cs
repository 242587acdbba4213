/*
 * Animates an arm as a timed state machine: each command stores a start point, a clock and a new
 * ArmState, and Update interpolates by elapsed time over duration, moving on to the next state
 * once that ratio reaches 1. Grabbing takes the hand to a hook and holds it there until LetGo;
 * propelling moves the elbow to a handhold and back; a swing reaches the hand to a handhold, holds
 * it until ReleaseSwing, then returns it.
 */
using UnityEngine;

public class Arm : MonoBehaviour {
	/// <summary>
	/// Each flow runs in order: grabbing, grabbed, releasing; propelling, propelled; reachSwing,
	/// swinging, swung; and all of them end in none.
	/// </summary>
	public enum ArmState {none, grabbing, grabbed, releasing, propelling, propelled, reachSwing, swinging, swung};
	
	public Transform elbow; //Triangulates the arm; keeps the arm feeling natural
	Vector3 defaultPos;
	Vector3 defaultElbowPos;
	
	public Transform hook; //Destination for grab
	public float grabTime;
	float grabClock;
	
	public ArmState armState;
	
	Vector3 startPos;
		
	public Transform player;
	public Vector3 propelOffset;
	Vector3 propelHandhold;
	public float propelTime;
	float propelClock;
	Vector3 propelStart;
	
	public Vector3 swingOffset;
	Vector3 swingHandhold;
	public float swingTime;
	float swingClock;
	Vector3 swingStart;
	
	void Start () {
		defaultPos = transform.localPosition;
		defaultElbowPos = elbow.localPosition;
		armState = ArmState.none;
	}
	
	void Update () {
		if (armState == ArmState.grabbing) {
			// Example: with grabTime 0.5 and 0.25 s since StartGrab, t is 0.5 and the hand sits
			// halfway to the hook.
			float t = (Time.time - grabClock) /  grabTime;
			transform.position = Vector3.Lerp(startPos, hook.position, t);
			if (t >= 1) {
				armState = ArmState.grabbed;
				// Reaching the hook freezes the player's rigidbody on all axes and plays the grab
				// sound once, since the state leaves grabbing here.
				player.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				player.GetComponent<PlayerSounds>().Grab();
			}
		}
		else if (armState == ArmState.grabbed) {
			transform.position = hook.position;
		}
		else if (armState == ArmState.releasing) {
			float t = (Time.time - grabClock) /  grabTime;
			// Runs in local space to match LetGo, which stores a local start position, while
			// StartGrab stores a world one.
			transform.localPosition = Vector3.Lerp(startPos, defaultPos, t);
			if (t >= 1) {
				armState = ArmState.none;
			}
		}
		else if (armState == ArmState.propelling) {
			float t = (Time.time - propelClock) /  propelTime;
			// The handhold is stored in world space and converted into the parent's local space
			// every frame, so the target follows the parent as it moves.
			elbow.localPosition = Vector3.Lerp(propelStart, transform.parent.InverseTransformPoint(propelHandhold), t);
			if (t >= 1) {
				Propel();
			}
		}
		else if (armState == ArmState.propelled) {
			float t = (Time.time - propelClock) /  propelTime;
			elbow.localPosition = Vector3.Lerp(propelStart, defaultElbowPos, t);
			if (t >= 1) {
				EndPropel();
			}
		}
		else if (armState == ArmState.reachSwing) {
			float t = (Time.time - swingClock) /  swingTime;
			transform.localPosition = Vector3.Lerp(swingStart, transform.parent.InverseTransformPoint(swingHandhold), t);
			if (t >= 1) {
				GrabSwing();
			}
		}
		else if (armState == ArmState.swinging) {
			transform.position = swingHandhold;
		}
		else if (armState == ArmState.swung) {
			float t = (Time.time - swingClock) /  swingTime;
			transform.localPosition = Vector3.Lerp(swingStart, defaultPos, t);
			if (t >= 1) {
				EndSwing();
			}
		}
		
		transform.LookAt(elbow);
	}
	
	//---COMMANDS---//
	public void StartGrab(WallHook targetHook) {
		hook = targetHook.handhold;
		armState = ArmState.grabbing;
		startPos = transform.position;
		grabClock = Time.time;
	}
	
	public void LetGo() {
		armState = ArmState.releasing;
		startPos = transform.localPosition;
		grabClock = Time.time;
	}
	
	public void StartPropel(Vector3 targetPos, float time) {
		propelHandhold = targetPos + player.transform.InverseTransformDirection(propelOffset);
		armState = ArmState.propelling;
		propelClock = Time.time;
		propelTime = time;
		propelStart = elbow.localPosition;
	}
	
	void Propel() {
		armState = ArmState.propelled;
		propelClock = Time.time;
		propelStart = elbow.localPosition;
	}
	
	void EndPropel() {
		armState = ArmState.none;
	}
	
	public void ReachForSwing(Vector3 targetPos) {
		swingHandhold = targetPos + player.transform.InverseTransformDirection(swingOffset);
		armState = ArmState.reachSwing;
		swingClock = Time.time;
		swingStart = transform.localPosition;
	}
	
	void GrabSwing() {
		armState = ArmState.swinging;
		// Hands control to the player's TouchInput once the hand has reached the swing handhold.
		player.GetComponent<TouchInput>().StartHookSwing();
	}
	
	public void ReleaseSwing() {
		// Ignored unless the hand is currently holding a swing.
		if (armState == ArmState.swinging) {
			armState = ArmState.swung;
			swingClock = Time.time;
			swingStart = transform.localPosition;
		}
	}
	
	void EndSwing() {
		armState = ArmState.none;
	}
}
