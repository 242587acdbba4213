/*
 * Steers the camera by placing a focus point in its parent's space each frame and looking at it.
 * Commands such as Jump or StartClimb load parallel arrays of focus points, camera positions and
 * durations, which Update eases through leg by leg, holding the last point once done. An external
 * focus blended in by SetExternalFocus overrides that target, and lookAroundMode replaces the
 * sequence with input-driven aiming.
 */
using UnityEngine;

public class CamMove : MonoBehaviour {
	
	TouchInput touch;
	
	public Transform focus;
	Vector3[] defaultFocusPoint;
	Vector3[] defaultCamPoint;
	float[] defaultMoveTime;
	bool focusMoving;
	Vector3 camStartPoint;
	/// <summary>
	/// camEndPoint, endPoint and moveTime are walked together by index; endPoint's length sets the
	/// leg count, so the other two must be at least as long.
	/// </summary>
	Vector3[] camEndPoint;
	Vector3 startPoint;
	Vector3[] endPoint;
	float[] moveTime;
	float moveClock;
	
	public bool tiltToLook = true;
	public float tiltLimit = 1f;
	public float tiltRange = 0.5f;
	
	public Vector3[] jumpPoint;
	public Vector3[] jumpCamPoint;
	public float[] jumpTime;
	
	public Vector3[] landPoint;
	public Vector3[] landCamPoint;
	public float[] landTime;
	
	int index = 0;
	bool landing = false;
	
	public float[] crouchTime;
	public Vector3[] crouchPoint;
	public Vector3[] crouchCamPoint;
	
	public float[] slideTime;
	public Vector3[] slidePoint;
	public Vector3[] slideCamPoint;
	
	public float[] climbTime;
	public Vector3[] climbPoint;
	public Vector3[] climbCamPoint;
	public float[] endClimbTime;
	public Vector3[] endClimbPoint;
	public Vector3[] endClimbCamPoint;
	
	public float[] hookTime;
	public Vector3[] hookPoint;
	public Vector3[] hookCamPoint;
	
	public Vector3 climbLookVariance;
	
	/// <summary>
	/// Smoothed tilt kept between frames by SetClimbLook; Update's local variable of the same name
	/// hides it there.
	/// </summary>
	float target;
	
	Transform externalFocus;
	bool changingFocus;
	Vector3 extStart;
	float focusTime;
	float focusClock;
	
	public bool lookAroundMode;
	public Vector2 lookMin;
	public Vector2 lookMax;
	public float tolerance;
	Vector2 lastLook;
	public Vector2 focusLookMin;
	public Vector2 focusLookMax;
	
	void Start () {
		Screen.orientation = ScreenOrientation.Portrait;
		defaultFocusPoint = new Vector3[]{focus.localPosition};
		defaultCamPoint = new Vector3[]{Vector3.zero};
		defaultMoveTime = new float[]{0.5f};
		touch = GameObject.Find("Player").GetComponent<TouchInput>();
	}
	
	void Update () {
		
		// With no sequence loaded and no external focus, this zero vector becomes the focus
		// position.
		Vector3 target = new Vector3();
		
		print(Input.acceleration);
		
		//Tilt the climb focus toward the tilt direction
		if (tiltToLook) {
			SetClimbLook();
		}
		
		if (lookAroundMode) {
			target = LookAround();
		}
		
		else if (focusMoving) {
			
			// Example of the easing below: a raw t of 0.25 gives about 0.15, and 0.5 stays 0.5.
			float t = (Time.time - moveClock) / moveTime[index];
			// Cosine ease from 0 to 1 over the move time, slow at both ends.
			t = (-Mathf.Cos(Mathf.Clamp(t, 0, 1) * Mathf.PI) + 1) / 2;
			
			target = Vector3.Lerp(startPoint, endPoint[index], t);
			transform.localPosition = Vector3.Lerp(camStartPoint, camEndPoint[index], t);
			
			// Each finished leg starts the next from wherever the focus and camera are now, so
			// legs chain without jumps.
			if (t >= 1) {
				index ++;
				if (index >= endPoint.Length) {
					focusMoving = false;
				}
				else {
					startPoint = focus.localPosition;
					camStartPoint = transform.localPosition;
					moveClock = Time.time;
				}
			}
		}
		
		else if (endPoint != null) {
			// After the last leg the final point is held every frame; for a climb this is the
			// entry SetClimbLook keeps rewriting, since endPoint refers to that same array.
			target = endPoint[endPoint.Length-1];
		}
		
		if (changingFocus) {
			float t = (Time.time - focusClock) / focusTime;
			
			if (externalFocus) {
				// The blend starts from the focus position captured in SetExternalFocus;
				// Vector3.Lerp clamps t, so after focusTime it rests on the new goal.
				target = Vector3.Lerp(extStart, transform.parent.InverseTransformPoint(externalFocus.position), t);
			}
			else {
				target = Vector3.Lerp(extStart, target, t);
			}
			
			if (t >= 1) {
				changingFocus = false;
			}
		}
		else if (externalFocus) {
			target = transform.parent.InverseTransformPoint(externalFocus.position);
		}
		
		focus.localPosition = target;
		transform.LookAt(focus);
	}
	
	void SetClimbLook() {
		
		float velo = 0;
		float direct = 0;
		if (touch.keyboardControls) {
			direct = (Input.mousePosition.x - (Screen.width / 2)) / Screen.width;
		}
		else {
			direct = Input.acceleration.x;
		}
		// Example: tiltLimit 1, tiltRange 0.5 and an accelerometer x of 0.4 give 0.4, then 0.2;
		// readings past the limit end at plus or minus tiltRange.
		direct = Mathf.Clamp(direct, -tiltLimit, tiltLimit);
		direct /= tiltLimit;
		direct *= tiltRange;
		target = Mathf.SmoothDamp(target, direct, ref velo, 0.05f);
		
		// Greater tilt shifts the last climb point sideways and lowers it from a height of 3,
		// keeping its z.
		climbPoint[climbPoint.Length-1] = new Vector3(target*climbLookVariance.x, 3f - Mathf.Abs(target)*climbLookVariance.y, climbPoint[climbPoint.Length-1].z);
	}
	
	Vector3 LookAround() {
		
		//Horizontal
		float x = 0;
		if (touch.keyboardControls) {
			x = -((Input.mousePosition.x - (Screen.width / 2)) / Screen.width);
		}
		else {
			x = Input.acceleration.x;
		}
		
		// Readings within tolerance of the last accepted value are ignored, so small jitter does
		// not move the view.
		if (Mathf.Abs(x - lastLook.x) > tolerance) {
			lastLook = new Vector2(x, lastLook.y);
		}
		else {
			x = lastLook.x;
		}
		
		x = Mathf.Clamp(x, lookMin.x, lookMax.x);
		// Maps the clamped reading to 0..1, then into the focus range; lookMin -0.5, lookMax 0.5
		// and x 0.25 give 0.75. lookMin and lookMax must differ.
		x = (x - lookMin.x) / (lookMax.x - lookMin.x);
		x = Mathf.Lerp(focusLookMin.x, focusLookMax.x, x);
		
		//Vertical
		float y = 0;
		if (touch.keyboardControls) {
			y = (Input.mousePosition.y - (Screen.height / 2)) / Screen.height;
		}
		else {
			y = Input.acceleration.z;
		}
		
		if (Mathf.Abs(y - lastLook.y) > tolerance) {
			lastLook = new Vector2(lastLook.x, y);
		}
		else {
			y = lastLook.y;
		}
		
		y = Mathf.Clamp(y, lookMin.y, lookMax.y);
		y = (y - lookMin.y) / (lookMax.y - lookMin.y);
		y = Mathf.Lerp(focusLookMin.y, focusLookMax.y, y);
		
		Vector3 target = new Vector3(x,y,1);
		
		Vector3 velo = Vector3.zero;
		target = Vector3.SmoothDamp(focus.localPosition, target, ref velo, 0.05f);
		
		return target;
	}
	
	/// <summary>
	/// Passing null releases the external focus; either way the change blends over time from the
	/// current focus position.
	/// </summary>
	public void SetExternalFocus(Transform extFocus = null, float time = 0.5f) {
		externalFocus = extFocus;
		
		focusTime = time;
		focusClock = Time.time;
		changingFocus = true;
		extStart = focus.localPosition;
		
		print(externalFocus);
	}
	
	public void Default() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = defaultCamPoint;
		endPoint = defaultFocusPoint;
		moveTime = defaultMoveTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	/// <summary>
	/// Each command resets index and captures the current focus and camera positions, so a new
	/// sequence begins where the previous one left off.
	/// </summary>
	public void Jump() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = jumpCamPoint;
		endPoint = jumpPoint;
		moveTime = jumpTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void Land() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = landCamPoint;
		endPoint = landPoint;
		moveTime = landTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void Crouch() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = crouchCamPoint;
		endPoint = crouchPoint;
		moveTime = crouchTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void Slide() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = slideCamPoint;
		endPoint = slidePoint;
		moveTime = slideTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void SetCamMove(Vector3[] camEnd, Vector3[] end, float[] time) {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = camEnd;
		endPoint = end;
		moveTime = time;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void StartClimb() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = climbCamPoint;
		endPoint = climbPoint;
		moveTime = climbTime;
		moveClock = Time.time;
		focusMoving = true;
	}
	
	public void ReleaseHook() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = hookCamPoint;
		endPoint = hookPoint;
		moveTime = hookTime;
		moveClock = Time.time;
		focusMoving = true;
		print("whoa");
	}
	
	public void EndClimb() {
		index = 0;
		startPoint = focus.localPosition;
		camStartPoint = transform.localPosition;
		camEndPoint = endClimbCamPoint;
		endPoint = endClimbPoint;
		moveTime = endClimbTime;
		moveClock = Time.time;
		focusMoving = true;
	}
}
