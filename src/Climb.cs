/*
 * Runs the player's wall climbing. A collision or trigger with a "Wall"-tagged object switches the
 * TouchInput state to climb, and while climbing Update holds the body at the wall depth stored in
 * distance. After other code calls GrabWallHook (nearHook must already be set), the end of a touch
 * or a keyboard release does one of two things. It launches a leap whose direction comes from
 * screen positions, or, if the hook was grabbed as the top one, it starts a timed glide through
 * the hook's end-climb points. That glide finishes in EndClimb, which restores the default physic
 * material and state.
 */
using UnityEngine;

public class Climb : MonoBehaviour {
	
	private TouchInput input;
	public float wallRunForce;
	public float wallDistance;
	/// <summary>
	/// World point set in StartClimb, wallDistance back from where a forward raycast hits; Update
	/// copies its depth along the facing axis into the position.
	/// </summary>
	public Vector3 distance;

	/// <summary>
	/// When true, any touch ending on a hook releases into a leap; when false, a fast swipe must
	/// start one first, and a slow tap lets go of the hook instead.
	/// </summary>
	public bool noSwipe = true;
	private bool onHook;
	/// <summary>
	/// Compared with touch speed in screen pixels per second.
	/// </summary>
	public float climbLeapThreshold;
	/// <summary>
	/// x scales the sideways and y the vertical leap velocity.
	/// </summary>
	public Vector2 climbLeapStrength;
	
	private float wallDepth;
	private Vector3 start, end;
	private Vector2 swipeStart, swipeEnd;
	
	private bool swiping;
	
	private Vector3 worldA, worldB;

	public bool forgiveness;
	public WallHook nearHook = null;
	/// <summary>
	/// Set by GrabWallHook; when true, a release starts the end-climb glide instead of a leap.
	/// </summary>
	private bool atTop;
	/// <summary>
	/// Copied from nearHook in BeginEndClimb; endClimbTime[i] is the seconds taken to reach
	/// endClimbPoints[i], and counter, timer and start track the current segment.
	/// </summary>
	private Transform[] endClimbPoints;
	private float[] endClimbTime;
	private int endClimbCounter;
	private float endClimbTimer;
	private Vector3 endClimbStart;
	
	public Arm leftArm, rightArm;
	
	public bool convertScreenSwipeToWorld, convertScreenSwipeToRay;
	private Vector3 debugStartR, debugEndR, debugStartG, debugEndG;
	
	/// <summary>
	/// A hook is only activated if it sits more than this far above the player.
	/// </summary>
	public float ignoreHook;

	public PhysicMaterial defaultPhysicMat, climbPhysicMat;
	
	// Use this for initialization
	void Start () {
		input = GetComponent<TouchInput>();
	}
	
	// Update is called once per frame
	void Update () {		
		if (input.state == TouchInput.MoveState.climb) {
			// Replaces the position's coordinate along the world axis the player faces with that
			// of distance. Facing +x, local becomes (p.z, p.y, -distance.x), and the reverse
			// mapping gives (distance.x, p.y, p.z).
			Vector3 local = GetLocalDirection(transform.position);
			local = new Vector3(local.x, local.y, GetLocalDirection(distance).z);
			if (Mathf.Abs(transform.forward.x) > Mathf.Abs(transform.forward.z)) {
				transform.position = GetLocalReverseDirection(local);
			}
			else {
				transform.position = GetLocalDirection(local);
			}
			if (onHook) {
				//touch input
				if (!noSwipe) {
					if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved) {
						// Touch speed in pixels per second: 20 pixels moved in a 0.02 s frame
						// gives 1000.
						Vector2 movement = Input.touches[0].deltaPosition / Time.deltaTime;
						print (movement.magnitude);
						// swiping keeps one fast gesture from restarting the swipe on later
						// frames.
						if (movement.magnitude > climbLeapThreshold && !swiping) {
							if (atTop) {
								BeginEndClimb();
							}
							else {
								swipeStart = Input.touches[0].position;
								swiping = true;
							}
						}
					}
					else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && swiping) {
						swiping = false;
						swipeEnd = Input.touches[0].position;
						CalculateLeapVec();
					}
					else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && !swiping) {
						onHook = false;
						nearHook.Use(false);
						if(leftArm.armState == Arm.ArmState.grabbed || leftArm.armState == Arm.ArmState.grabbing) {
							leftArm.LetGo();
						}
						if(rightArm.armState == Arm.ArmState.grabbed || rightArm.armState == Arm.ArmState.grabbing) {
							rightArm.LetGo();
						}
					}
				}
				else {
					if (Input.touchCount > 0) {
						if (Input.touches[0].phase == TouchPhase.Ended) {
							if (atTop) {
								BeginEndClimb();
							}
							else {
								// Only swipeEnd is refreshed here; swipeStart keeps its last
								// value.
								swipeEnd = Input.touches[0].position;
								CalculateLeapVec();
							}
						}
					}
					else if (input.keyboardControls && !input.keyUpDown && !Input.GetMouseButton(0)) {
						if (atTop) {
							BeginEndClimb();
						}
						else {
							swipeEnd = new Vector2(Screen.width / 2, Screen.height / 2);
							CalculateLeapVec();
						}
					}
				}
			}
			else {	//get close to hook (and press your finger against it)
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				// A click counts only with forgiveness on; keyboard controls also accept the
				// Interact button.
				if ((Input.GetMouseButtonDown(0) && forgiveness) || (input.keyboardControls && (Input.GetButtonDown("Interact") || Input.GetMouseButtonDown(0)))) {
					if(nearHook && nearHook.displayObject.renderer.isVisible) {
						// The hook must be visible and more than ignoreHook above the player's
						// position.
						if(nearHook.transform.position.y > transform.position.y + ignoreHook) {
							nearHook.Activate();
						}
					}
				}
			}
		}
		else if (input.state == TouchInput.MoveState.endClimb)
			CheckEndClimb();
	}

	private void CheckEndClimb() {
		// Fraction of the current segment done: with endClimbTime 0.5 and 0.25 s elapsed, u is 0.5
		// and the body is halfway; Lerp clamps past 1.
		float u = (Time.time - endClimbTimer) / endClimbTime[endClimbCounter];
		transform.position = Vector3.Lerp(endClimbStart, endClimbPoints[endClimbCounter].position, u);
		print ("end climb");
		if (u >= 1) {
			// Each finished segment starts the next from the current position; after the last
			// point EndClimb runs.
			endClimbCounter++;
			if (endClimbCounter >= endClimbPoints.Length)
				EndClimb();
			else {
				endClimbStart = transform.position;
				endClimbTimer = Time.time;
			}
		}
	}

	/// <summary>
	/// Builds a leap direction from the swipe in one of three modes; Leap normalizes it, so only
	/// direction matters.
	/// </summary>
	private void CalculateLeapVec() {
		Vector3 end = new Vector3(swipeEnd.x, swipeEnd.y, 10);
		Vector3 start = new Vector3(swipeStart.x, swipeStart.y, 10);
		worldA = GetWallPoint(start);
		worldB = GetWallPoint(end);
		
		Vector3 world;
		if (convertScreenSwipeToWorld)
			world = worldB - worldA;
		else if (convertScreenSwipeToRay){
			Ray ray = Camera.main.ScreenPointToRay(end);
			debugStartG = ray.origin;
			print (ray.direction * 1000);
			debugEndG = ray.direction * 1000;
			world = -ray.direction;
		}
		else
			world = (end - start) / 10;
		
		world = GetLocalDirection(world);
		Vector2 leapVec = new Vector2(world.x, world.y);
		Leap(leapVec);
	}
	
	/// <summary>
	/// Returns the origin of the camera ray through the screen point, not a point on the wall; the
	/// debug fields keep the ray for inspection.
	/// </summary>
	private Vector3 GetWallPoint(Vector3 screen) {
		Ray ray = Camera.main.ScreenPointToRay(screen);
		debugStartR = ray.origin;
		debugEndR = ray.direction * 1000;
		print ("ray: " + ray.direction * 1000);
		return ray.origin;
	}
	
	private void Leap(Vector2 leapVec) {
		if (GetComponent<HingeJoint>()) {
			Destroy(hingeJoint);
			transform.rotation = Quaternion.identity;
		}
		
		// Normalizing leaves only direction; a zero vector stays zero and sets the velocity to
		// zero.
		leapVec.Normalize();
		onHook = false;
		
		Vector3 x, y;
		// The sideways sign flips with the facing axis, and the vertical part is negated: a
		// leapVec of (0,1) gives climbLeapStrength.y along -transform.up.
		if (Mathf.Abs(transform.forward.x) > Mathf.Abs(transform.forward.z)) {
			x = transform.right * leapVec.x * climbLeapStrength.x;
		}
		else {
			x = transform.right * -leapVec.x * climbLeapStrength.x;
		}
		y = transform.up * -leapVec.y * climbLeapStrength.y;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		rigidbody.velocity = x + y;
		end = new Vector3(-leapVec.x, -leapVec.y, 0);
		nearHook.Use(false);
		ReleaseArms();
		GetComponent<PlayerSounds>().Leap();
	}
	
	/// <summary>
	/// A solid wall collision also gets the run-up boost; a trigger only switches state.
	/// </summary>
	void OnCollisionEnter(Collision c) {
		if (c.gameObject.tag == "Wall" && input.state != TouchInput.MoveState.climb) {
			StartClimb(true);
		}
	}
	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Wall" && input.state != TouchInput.MoveState.climb) {
			StartClimb();
		}
	}
	
	/// <summary>
	/// With runUp, distance is reset only if the forward raycast hits, and the vertical velocity is
	/// replaced by wallRunForce.
	/// </summary>
	void StartClimb(bool runUp = false) {
		input.state = TouchInput.MoveState.climb;
		collider.material = climbPhysicMat;
		if (runUp) {			
			RaycastHit hit;
			LayerMask hitMask = LayerMask.NameToLayer("Wall");
			if(Physics.Raycast(transform.position, transform.forward, out hit)) {
				distance = hit.point + -transform.forward * wallDistance;
			}

			rigidbody.velocity = Vector3.up * wallRunForce;
		}
		
		Camera.main.GetComponent<CamMove>().StartClimb();
	}
	
	public void GrabWallHook(bool top)
	{
		// A second grab while on a hook is ignored.
		if (!onHook) {
			onHook = true;
			start = transform.position;
			atTop = top;
			nearHook.Use(true);
			
			//choose "correct" arm
			if (GetLocalDirection(nearHook.transform.position).x < GetLocalDirection(transform.position).x) {
				leftArm.StartGrab(nearHook);
			}
			else {
				rightArm.StartGrab(nearHook);
			}
		}
	}
	
	private void ReleaseArms() {
		if(leftArm.armState == Arm.ArmState.grabbed || leftArm.armState == Arm.ArmState.grabbing) {
			leftArm.LetGo();
		}
		if(rightArm.armState == Arm.ArmState.grabbed || rightArm.armState == Arm.ArmState.grabbing) {
			rightArm.LetGo();
		}
	}

	/// <summary>
	/// Arms are not released here; EndClimb lets go after the last point.
	/// </summary>
	private void BeginEndClimb() {
		input.state = TouchInput.MoveState.endClimb;
		endClimbPoints = nearHook.endClimbPoints;
		endClimbTime = nearHook.endClimbTime;
		endClimbCounter = 0;
		endClimbTimer = Time.time;
		endClimbStart = transform.position;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		nearHook.Use(false);
		
		Camera.main.GetComponent<CamMove>().EndClimb();
	}

	private void EndClimb() {
		input.state = TouchInput.MoveState.still;
		collider.material = defaultPhysicMat;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		onHook = false;
		nearHook = null;
		if(leftArm.armState == Arm.ArmState.grabbed || leftArm.armState == Arm.ArmState.grabbing) {
			leftArm.LetGo();
		}
		if(rightArm.armState == Arm.ArmState.grabbed || rightArm.armState == Arm.ArmState.grabbing) {
			rightArm.LetGo();
		}
	}
	
	/// <summary>
	/// Treats z as distance along forward, x along right and y along up, and returns the world
	/// vector they add up to.
	/// </summary>
	Vector3 GetLocalDirection(Vector3 world) {
		Vector3 local = transform.forward * world.z + transform.right * world.x + transform.up * world.y;
		return local;
	}
	
	Vector3 GetLocalReverseDirection(Vector3 world) {
		Vector3 local = -transform.forward * world.z + -transform.right * world.x + transform.up * world.y;
		return local;
	}
}
