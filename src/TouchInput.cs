/*
 * Turns touch and keyboard input into player motion through a MoveState machine. Each Update first
 * rebuilds the left and right legs from touches in the lower screen half and from the LeftLeg and
 * RightLeg buttons. It then picks a state from the legs, but only in free-movement states, or else
 * advances the current scripted move: turn, walk, dive, climb, propel or hook swing. Collision
 * callbacks keep grounded and vault readiness up to date. Other components start propel and hook
 * swings through the public methods, and those moves end in jump with a velocity built by
 * GetLocalDirection.
 */
using UnityEngine;
using System.Collections;

public class TouchInput : MonoBehaviour {
	
	public bool keyboardControls;
	public float forceMultiplier;
	public float maxSpeed;
	public float maxSpeedLimit;
	public float maxSpeedIncreaseTime;
	public float maxSpeedIncreaseDelay;
	public float jumpForce;
	public Vector3 divekickVelocity;
	public float divekickForce;
	
	/// <summary>
	/// Half the screen size, set in Start; a touch below MIDHEIGHT claims the left or right leg
	/// depending on which side of MIDWIDTH it lands.
	/// </summary>
	float MIDWIDTH;
	float MIDHEIGHT;
	
	public enum MoveState {still, walk, jumpReady, jump, slide, dive, turnLeft, turnRight, climb, endClimb, swing, vault, propel, hookSwing, hookSwingTurn, lookAround};
	public MoveState state = MoveState.still;
	MoveState prevState;
	
	/// <summary>
	/// One finger per leg; finger holds a copy of the Touch from its Began phase, so later touches
	/// are matched by touchIndex.
	/// </summary>
	public class Leg{
		public Touch finger;
		public bool down = false;
		public int touchIndex = -1; //every touch on screen gets a unique id that persists until it is lifted
		public bool moved = false; //whether this leg has moved to add a force
	}
	public Leg leftLeg, rightLeg;
	/// <summary>
	/// Steps must alternate: a leg adds force only when it differs from the leg that stepped last.
	/// </summary>
	Leg lastLegMoved;
	
	public bool leftLegDown = false;
	public bool rightLegDown = false;
	
	/// <summary>
	/// Counts steps that added a walking force; nothing here resets it.
	/// </summary>
	public int counter = 0;
	
	public enum Direction{left, right};
	
	public bool grounded;
	
	public float turnTime;
	/// <summary>
	/// Turn progress in seconds and the yaw at the start of the turn; turnedAlready blocks
	/// jumpReady and jumping until fewer than two touches remain.
	/// </summary>
	float turnClock = 0.0f;
	float startTurn;
	bool turnedAlready = false;
	
	public Vector3 vaultForce;
	public bool readyToVault = false;
	Transform vaultWall;
	
	bool readyToJump = false;
	
	float propelTime;
	public float propelSpeed;
	float propelClock = 0.0f;
	Vector3 propelStart;
	PropelBlock propelBlock;
	public Vector3 propelForce;
	
	CeilingHook hookSwing;
	public float hookSwingTime;
	float hookSwingClock = 0.0f;
	Vector3 hookSwingStart;
	public Vector3 hookSwingForce;
	
	public bool keyLeftDown = false;
	public bool keyRightDown = false;
	/// <summary>
	/// bothDown becomes true once both leg keys have been held together for 0.15 s; it stands in
	/// for a two-finger touch and is cleared by jumps and by landing.
	/// </summary>
	public bool bothDown = false;
	public bool keyUpDown = false;
	float bothDownCounter;
	bool waitingForBothDown;
	
	void Start () {
		MIDWIDTH = Screen.width/2;
		MIDHEIGHT = Screen.height/2;
		
		leftLeg = new Leg();
		rightLeg = new Leg();
	}
	
	void Update () {
		prevState = state;
		if(Input.touchCount==0){
		}
		
		// Legs must be rebuilt from this frame's input before the state checks read them.
		GetTouches();
		CheckLegMovement();
		
		
	}
	void CheckLegMovement(){
		// A leg that is up may step again once it is put down again.
		if(!leftLeg.down)
			leftLeg.moved = false;
		if(!rightLeg.down)
			rightLeg.moved = false;
		
		
		// Only free-movement states are re-evaluated from input; scripted states run to their end
		// and set the next state themselves.
		if(NormalMovement()){
			CheckMoveState ();
		}
		
		// These are separate ifs, so a state chosen above, such as walk, is acted on in the same
		// frame.
		if(state==MoveState.turnLeft){
			Turn(Direction.left);
		}
		if(state==MoveState.turnRight){
			Turn(Direction.right);
		}
		if(state==MoveState.walk)
			CheckWalk();
		if(state==MoveState.dive)
			CheckDive();
		if(state==MoveState.climb){
			CheckClimb();
		}
		if(state==MoveState.propel){
			CheckPropel();
		}
		if(state==MoveState.hookSwing){
			CheckHookSwing();
		}
	}
	/// <summary>
	/// True for still, walk, jumpReady, jump, slide, dive and vault; false for turns, climbing,
	/// swinging, propel, hook swings and lookAround.
	/// </summary>
	bool NormalMovement(){
		if(state!=MoveState.turnLeft && state!=MoveState.turnRight && state!=MoveState.climb && state!=MoveState.endClimb && state!=MoveState.swing && state!=MoveState.propel && state!=MoveState.hookSwing && state!=MoveState.hookSwingTurn && state != MoveState.lookAround)
			return true;
		return false;
	}
	void CheckPropel(){
		// progress is the time since StartPropel divided by propelTime; Lerp stops at the
		// waypoint. For example, with propelTime 0.2 the move ends 0.2 s after it starts.
		float progress = (Time.time-propelClock)/propelTime;
		transform.position = Vector3.Lerp(propelStart, propelBlock.waypoint.position, progress);
		if(progress>=1)
			EndPropel();
	}
	void CheckClimb(){
		// Two fingers or bothDown while grounded arm a jump. Lifting every finger, or both keys
		// after bothDown, then fires a climb jump, which keeps the current state.
		if(Input.touchCount==2 || bothDown){
			if(grounded){
				readyToJump = true;
			}
		}
		if(Input.touchCount==0 && !bothDown || bothDown && !keyLeftDown && !keyRightDown){
			if(grounded){
				if(readyToJump || Input.GetButtonDown("Jump")){
					bothDown = false;
					readyToJump = false;
					waitingForBothDown = false;
					Jump(true);
				}
			}
		}
		// Leaving the ground disarms a pending climb jump.
		if(!grounded)
			readyToJump = false;
	}
	void CheckMoveState(){
		if(grounded){
			// One finger or exactly one leg key means walking, but only if a leg is down; a touch
			// in the upper half sets no leg.
			if(Input.touchCount==1 || (keyLeftDown&&!keyRightDown) || (keyRightDown&&!keyLeftDown)){ //walking
				if(leftLeg.down || rightLeg.down){
					state = MoveState.walk; //check for which leg did the initial touch and react accordingly?
				}
			}
			else if((Input.touchCount==2 || bothDown) && leftLegDown && rightLegDown){ //touching with both legs
				// With both legs down, the player vaults when touching a short wall; otherwise the
				// camera crouches once on entering jumpReady.
				if(state!=MoveState.turnLeft && state!=MoveState.turnRight && !turnedAlready){
					if(readyToVault){
						Vault();
					}
					else{
						if(state!=MoveState.jumpReady){
							Camera.main.GetComponent<CamMove>().Crouch();
						}
						state = MoveState.jumpReady;
					}
				}
			}
			else if(Input.touchCount==0 || (!keyLeftDown && !keyRightDown)){
                if (!turnedAlready)
                {
					if((!keyboardControls && state==MoveState.jumpReady) || bothDown || Input.GetButtonDown("Jump")){
						bothDown = false;
						Jump();
					}
                }
				if(state!=MoveState.still && state!=MoveState.jump){ //for walking to still
					Camera.main.GetComponent<CamMove>().Default();
					state = MoveState.still;
				}
			}
			// turnedAlready clears only when grounded and fewer than two touches remain.
			if(Input.touchCount<2){
				turnedAlready = false;
			}
		}
		else{
		}
	}
	
	/// <summary>
	/// Adds an upward force of jumpForce; a climb jump leaves the state and the camera unchanged.
	/// </summary>
	void Jump(bool climbJump = false){
		rigidbody.AddForce(Vector3.up*jumpForce);
		GetComponent<PlayerSounds>().Jump();
		if(!climbJump){
			state = MoveState.jump;
			Camera.main.GetComponent<CamMove>().Jump();
		}
	}
	void CheckDive(){
		// divekickVelocity gives a direction in local axes, normalized and scaled, so the speed is
		// divekickForce; for example, (0,1,1) at force 10 gives about 7.07 up and 7.07 forward. It
		// overwrites the velocity every frame.
		Vector3 localZ = transform.forward * divekickVelocity.z;
		Vector3 localY = transform.up * divekickVelocity.y;
		Vector3 localX = transform.right * divekickVelocity.x;
		
		Vector3 dir = localZ + localY + localX;
		dir.Normalize();
		dir = dir*divekickForce;
		
		rigidbody.velocity = dir;
	}
	/// <summary>
	/// With the wall's collider off, the wall no longer blocks the body; zeroing the velocity first
	/// means the arc comes from vaultForce alone.
	/// </summary>
	void Vault(){
		state = MoveState.vault;
		readyToVault = false;
		vaultWall.collider.enabled = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(transform.up*vaultForce.y + transform.forward*vaultForce.z);
		
		Camera.main.GetComponent<CamMove>().Jump();
		print("vault");
	}
	void CheckWalk(){
		
		
		// Only the first touch can make a step; with no touches, deltaPos stays (-1,0), whose zero
		// y counts as moving down. The right-leg key then matches because id and an unset
		// touchIndex are both -1.
		int id = -1;
		if(Input.touchCount>0)
			id = Input.touches[0].fingerId;
		
		Vector2 deltaPos = new Vector2(-1,0);
		
		if(leftLeg.down){
			if(leftLeg.touchIndex==id || keyLeftDown){
				
				if(Input.touchCount>0)
					deltaPos = Input.touches[0].deltaPosition;
				
				Vector2 velocity = deltaPos/Time.deltaTime;
				if(!leftLeg.moved){
					leftLeg.moved = true;
					
					//check last used leg; if they're different, go ahead and move
					if(lastLegMoved!=leftLeg){
						lastLegMoved = leftLeg;
						
						float dirMult;
						// Swiping down pushes forward and swiping up pushes backward.
						if(velocity.y>0){ //fingers moving up...
							dirMult = -1;
						}
						else{ //moving down
							dirMult = 1;
						}
						rigidbody.AddForce(transform.forward*dirMult*forceMultiplier);
						GetComponent<PlayerSounds>().MakeFootstepOnTouch();
						counter++;
					}
				}
			}
		}
		if(rightLeg.down && rightLeg.touchIndex==id){
			
			deltaPos = new Vector2(-1,0);
			if(Input.touchCount>0)
				deltaPos = Input.touches[0].deltaPosition;
			
			Vector2 velocity = deltaPos/Time.deltaTime;
			if(!rightLeg.moved){
				rightLeg.moved = true;
				//check last used leg; if they're different, go ahead and move
				if(lastLegMoved!=rightLeg){
					lastLegMoved = rightLeg;
					float dirMult;
					if(velocity.y>0){ //fingers moving up...
						dirMult = -1;
					}
					else{ //moving down
						dirMult = 1;
					}
					rigidbody.AddForce(transform.forward*dirMult*forceMultiplier);
					GetComponent<PlayerSounds>().MakeFootstepOnTouch();
					counter++;
				}
			}
		}
		
		// Above maxSpeed, the whole velocity is replaced by maxSpeed straight forward, which drops
		// any sideways and vertical speed.
		if(transform.InverseTransformDirection(rigidbody.velocity).z > maxSpeed){
			rigidbody.velocity = transform.forward*maxSpeed;
		}
	}
	void GetTouches(){
		
		// Legs are claimed only on Began touches; a touch exactly on MIDWIDTH, or a second finger
		// on a side that is already taken, is ignored.
		foreach (Touch touch in Input.touches) {
			if(touch.phase==TouchPhase.Began){
				if(touch.position.x<MIDWIDTH){
					if(touch.position.y<MIDHEIGHT && !leftLeg.down){
						leftLeg.down = true;
						leftLeg.finger = touch;
						leftLeg.touchIndex = touch.fingerId;
					}
				}
				else if(touch.position.x>MIDWIDTH){
					if(touch.position.y<MIDHEIGHT && !rightLeg.down){
						rightLeg.down = true;
						rightLeg.finger = touch;
						rightLeg.touchIndex = touch.fingerId;
					}
				}
			}
			else if(touch.phase==TouchPhase.Ended || touch.phase==TouchPhase.Canceled){
				// A lift or a cancel clears only the leg that owns that finger id.
				if(touch.fingerId==leftLeg.touchIndex && leftLeg.down){
					leftLeg.down = false;
					leftLeg.touchIndex = -1;
				}
				if(touch.fingerId==rightLeg.touchIndex && rightLeg.down){
					rightLeg.down = false;
					rightLeg.touchIndex = -1;
				}
			}
			leftLegDown = leftLeg.down;
			rightLegDown = rightLeg.down;
		}
		// A key press puts the leg down and restarts the both-keys timer; a release clears the leg
		// after a zero-second wait, but only if the key is still up.
		if(Input.GetButtonDown("LeftLeg")){
			leftLegDown = true;
			leftLeg.down = true;
			keyLeftDown = true;
			StopCoroutine("WaitToRaiseLeft");
			waitingForBothDown = true;
			bothDownCounter = 0.0f;
		}
		if(Input.GetButtonUp("LeftLeg")){
			StartCoroutine("WaitToRaiseLeft");
			waitingForBothDown = false;
		}
		if(Input.GetButtonDown("RightLeg")){
			rightLegDown = true;
			rightLeg.down = true;
			keyRightDown = true;
			StopCoroutine("WaitToRaiseRight");
			waitingForBothDown = true;
			bothDownCounter = 0.0f;
		}
		if(Input.GetButtonUp("RightLeg")){
			StartCoroutine("WaitToRaiseRight");
			waitingForBothDown = false;
		}
		if(Input.GetButtonDown("Interact")){
			keyUpDown = true;
		}
		if(Input.GetButtonUp("Interact")){
			keyUpDown = false;
		}
		WaitForBothDown();
	}
	
	/// <summary>
	/// Time adds up only while both keys are held after a press; releasing either key clears
	/// waitingForBothDown and freezes the timer.
	/// </summary>
	void WaitForBothDown(){
		if(waitingForBothDown && keyLeftDown && keyRightDown){
			if(bothDownCounter>=0.15f){
				bothDown = true;
			}
			else{
				bothDownCounter += Time.deltaTime;
			}
		}
	}
	
	IEnumerator WaitToRaiseLeft(){
		yield return new WaitForSeconds(0);
		if(!Input.GetButton("LeftLeg")){
			leftLegDown = false;
			leftLeg.down = false;	
			keyLeftDown = false;
		}
	}
	IEnumerator WaitToRaiseRight(){
		yield return new WaitForSeconds(0);
		if(!Input.GetButton("RightLeg")){
			rightLegDown = false;
			rightLeg.down = false;
			keyRightDown = false;
		}
	}
	
	void GetVelocity(){
		foreach (Touch touch in Input.touches) {
			if(touch.phase==TouchPhase.Moved){
				print (touch.fingerId + " is at " + touch.position);
				Vector2 velocity = touch.deltaPosition/Time.deltaTime;
				rigidbody.AddForce(transform.forward*-velocity.y*forceMultiplier);
			}
		}
		
				
		if(transform.InverseTransformDirection(rigidbody.velocity).z > maxSpeed){
			rigidbody.velocity = transform.forward*maxSpeed;
		}
	}
	/// <summary>
	/// Ignored during propel; climb and lookAround keep their state, and any other state returns to
	/// still.
	/// </summary>
	void Land(){
		if(state!=MoveState.propel){
			bothDown = false;
			grounded = true;
			GetComponent<PlayerSounds>().Land();
			if(state!=MoveState.climb && state != MoveState.lookAround){
				state = MoveState.still;
				Camera.main.GetComponent<CamMove>().Land();
			}
		}
	}
	
	void OnCollisionEnter(Collision c){
		// A new ground contact while still grounded cancels a pending liftoff, so crossing between
		// ground pieces doesn't count as leaving the ground.
		if(c.gameObject.tag=="Ground"){
			if(!grounded){
				Land();
			}
			else{
				print ("wait");
				StopCoroutine("WaitForLiftoff");
			}
		}
		// readyToVault is set only when the player hits a short wall while grounded.
		if(c.gameObject.tag=="ShortWall"){
			if(grounded){
				readyToVault = true;
				vaultWall = c.transform;
			}
		}
		
	}
	void OnCollisionExit(Collision c){
	
		if(c.gameObject.tag=="Ground"){
			// Leaving the ground clears grounded only after the 0.1 s delay in WaitForLiftoff.
			StartCoroutine("WaitForLiftoff");
		}
		if(c.gameObject.tag=="ShortWall"){
			readyToVault = false;
		}
	}
	
	void OnCollisionStay(Collision c){
		if(c.gameObject.tag=="Ground"){
			grounded = true;
		}
	}
	/// <summary>
	/// If no ground contact cancels it, after 0.1 s free-movement states become jump and grounded
	/// is cleared.
	/// </summary>
	IEnumerator WaitForLiftoff(){
		yield return new WaitForSeconds(0.1f);
		print ("boom");
		if(NormalMovement()){
			state = MoveState.jump;
		}
		grounded = false;
	}
	/// <summary>
	/// Records the starting yaw so EndTurn can set exactly ±90 degrees from it.
	/// </summary>
	void StartTurn(Direction dir){
		if(dir==Direction.left){
			state = MoveState.turnLeft;
		}
		else if(dir==Direction.right){
			state = MoveState.turnRight;
		}
		turnClock = 0.0f;
		startTurn = transform.localEulerAngles.y;
		turnedAlready = true;
	}
	/// <summary>
	/// Rotates at 90/turnTime degrees per second (turnTime 0.5 gives 180); on the last frame it
	/// skips the rotation and EndTurn sets the final angle from startTurn, so small errors don't
	/// build up.
	/// </summary>
	void Turn(Direction dir){
		turnClock += Time.deltaTime;
		if(turnClock >= turnTime){
			EndTurn(dir);
		}
		else{
			if(dir==Direction.left){
				transform.Rotate(Vector3.up, -90f * Time.deltaTime/turnTime);
			}
			else if(dir==Direction.right){
				transform.Rotate(Vector3.up, 90f * Time.deltaTime/turnTime);
			}	
		}
	}
	void EndTurn(Direction dir){
		if(dir==Direction.left){
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, startTurn - 90f, transform.localEulerAngles.z);
		}
		else if(dir==Direction.right){
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, startTurn + 90f, transform.localEulerAngles.z);
		}	
		state = MoveState.still;
	}
	/// <summary>
	/// Travel time is the distance divided by propelSpeed, clamped to 0.1–0.25 s; for example, 10
	/// units at speed 20 gives 0.5, clamped to 0.25. Both arms and the camera get the same
	/// duration.
	/// </summary>
	public void StartPropel(PropelBlock block){
		propelBlock = block;
		state = MoveState.propel;
		propelStart = transform.position;
		propelClock = Time.time;
		float dist = Vector3.Distance(block.waypoint.position, propelStart);
		propelTime = dist / propelSpeed;
		propelTime = Mathf.Clamp(propelTime, 0.1f, 0.25f);
		GetComponent<Climb>().leftArm.StartPropel(block.displayObj.transform.position, propelTime);
		GetComponent<Climb>().rightArm.StartPropel(block.displayObj.transform.position, propelTime);
		GetComponent<PlayerSounds>().Land();
		Camera.main.GetComponent<CamMove>().SetExternalFocus(block.waypoint, propelTime);
		
		propelForce = block.propelForce;
		propelBlock.Use(true);
	}
	/// <summary>
	/// Launches with propelForce taken in the player's local axes, then releases the camera focus
	/// and the block.
	/// </summary>
	void EndPropel(){
		state = MoveState.jump;
		rigidbody.velocity = GetLocalDirection(propelForce);
		
		print ("done propel");
		Camera.main.GetComponent<CamMove>().SetExternalFocus(null, propelTime);
		propelBlock.Use(false);
	}
	/// <summary>
	/// A negative turn reaches with the left arm; zero or positive turn reaches with the right.
	/// </summary>
	public void ReachForHookSwing(CeilingHook hook){
		hookSwing = hook;
		print (transform.InverseTransformPoint(hookSwing.fulcrum.transform.position));
		if(hookSwing.turn<0){
			GetComponent<Climb>().leftArm.ReachForSwing(hookSwing.handhold.transform.position);
		}
		else{
			GetComponent<Climb>().rightArm.ReachForSwing(hookSwing.handhold.transform.position);
		}
		GetComponent<PlayerSounds>().Grab();
	}
	public void StartHookSwing(){
		// Moves the fulcrum to one unit above the player so the arc starts at the current height;
		// the collider stays a trigger until EndHookSwing.
		hookSwing.fulcrum.position = new Vector3(hookSwing.fulcrum.position.x, transform.position.y+1.0f, hookSwing.fulcrum.position.z);
		state = MoveState.hookSwing;
		hookSwingStart = transform.position;
		hookSwingClock = Time.time;
		collider.isTrigger = true;
		startTurn = transform.localEulerAngles.y;
		hookSwing.Use(true);
	}
	void CheckHookSwing(){
		// The position slerps the offsets from the fulcrum, so it follows an arc whose radius
		// blends from the start distance to the end distance; Slerp stops at progress 1. Yaw turns
		// 90*turn degrees over hookSwingTime.
		float progress = (Time.time-hookSwingClock)/hookSwingTime;
		
		Vector3 pos = hookSwing.fulcrum.position;
		Vector3 startDir = hookSwingStart - pos;
		Vector3 endDir = hookSwing.waypoint.position - pos;
		
		Vector3 slerpDir = Vector3.Slerp(startDir, endDir, progress);
		
		if(hookSwing.turn!=0){
			transform.Rotate(Vector3.up, 90*hookSwing.turn*Time.deltaTime/hookSwingTime);
		}
		//evenly between start and end on the arc of the swing...
		//if turning, steadily rotate from start angle to end angle
		
		slerpDir += pos;
		
		transform.position = slerpDir;

		if(progress>=1)
			EndHookSwing();
	}
	void EndHookSwing(){
		// Snaps the yaw to exactly startTurn + 90*turn so per-frame rotation errors don't remain.
		if(hookSwing.turn!=0){
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, startTurn + 90*hookSwing.turn, transform.localEulerAngles.z);
		}
		state = MoveState.jump;
		rigidbody.velocity = GetLocalDirection(hookSwing.jumpForce);
		GetComponent<Climb>().leftArm.ReleaseSwing();
		GetComponent<Climb>().rightArm.ReleaseSwing();
		collider.isTrigger = false;
		hookSwing.Use(false);
	}
	
	/// <summary>
	/// Reads x, y and z as amounts along right, up and forward; for example, (0,5,10) gives 5 up
	/// plus 10 along the facing direction.
	/// </summary>
	Vector3 GetLocalDirection(Vector3 world){
		Vector3 local = (transform.forward*world.z) + (transform.right*world.x) + (transform.up*world.y);
		return local;
	}
}
