using System;
using UnityEngine;
using Xunit;

public class ClimbTests : Scene {
	static WallHook Hook { get { return GameObject.Find("Hook").GetComponent<WallHook>(); } }
	
	static void RunToWall() {
		Tap("LeftLeg");
		Until(() => Input.state == TouchInput.MoveState.climb);
	}
	
	/// <summary>Where the point shows on the screen, through the main camera.</summary>
	static Vector3 ScreenPoint(Vector3 p) {
		Transform c = Camera.main.transform;
		Vector3 l = Quaternion.Inverse(c.rotation) * (p - c.position);
		// h is the tangent of 30 degrees, half of a 60-degree vertical field of view, so the
		// projection matches only a main camera with that view.
		float h = (float)Math.Tan(Math.PI / 6);
		// Maps camera-space x/z and y/z from -1..1 to pixels, so a point straight ahead lands at
		// half the width and half the height. A point behind the camera gives mirrored values.
		return new Vector3((l.x / l.z / (h * Camera.main.aspect) + 1) / 2 * Screen.width, (l.y / l.z / h + 1) / 2 * Screen.height, 0);
	}
	
	[Fact]
	public void AWallIsClimbedAndAHookGrabbedHeldAndLeaptFrom() {
		Level("Climb");
		Renderer display = Hook.displayObject.renderer;
		RunToWall();
		Assert.Same(Climber.climbPhysicMat, Player.collider.material);
		Assert.Equal(6, Body.velocity.y, 1);
		Assert.Equal(5, Climber.distance.z, 2);
		Assert.Same(Cam.climbPoint, CamSequence);
		// Lets the climb settle so the player's z matches the climb distance of 5.
		Engine.Run(0.3f);
		Assert.Equal(5, Player.transform.position.z, 2);
		Assert.Same(Hook.onMat, display.material);
		Assert.Same(Hook, Climber.nearHook);
		// Interact stays pressed through the grab; releasing it below is what leaps.
		Engine.Press("Interact");
		Engine.Run(0.1f);
		Assert.Same(Hook.usedMat, display.material);
		Assert.Equal(Arm.ArmState.grabbing, Climber.rightArm.armState);
		Engine.Run(0.25f);
		Assert.Equal(Arm.ArmState.grabbed, Climber.rightArm.armState);
		Assert.Equal(RigidbodyConstraints.FreezeAll, Body.constraints);
		Assert.Equal("grab", Source("arms").clip.name);
		Near(Hook.handhold.position, Climber.rightArm.transform.position);
		Engine.Release("Interact");
		Engine.Run(0.05f);
		Assert.Equal(-1.96f, Body.velocity.x, 2);
		Assert.True(Body.velocity.y < -5);
		Assert.Equal(Arm.ArmState.releasing, Climber.rightArm.armState);
		Assert.Equal("leap", Source("arms").clip.name);
		Assert.Same(Get<Material>(Hook, "offMat"), display.material);
	}
	
	[Fact]
	public void InSwipeModeAHookIsHeldWithNoFingerAndASwipeLeapsAgainstIt() {
		Level("Climb");
		// Swipe mode holds the grab with no finger down, and the 100-pixel threshold lets the
		// 300-pixel drag below count as a leap.
		Climber.noSwipe = false;
		Climber.convertScreenSwipeToWorld = true;
		Climber.climbLeapThreshold = 100;
		RunToWall();
		Engine.Run(0.3f);
		Tap("Interact");
		Engine.Run(0.3f);
		Assert.Equal(Arm.ArmState.grabbed, Climber.rightArm.armState);
		Engine.Touch(0, 200, 900);
		Engine.Drag(0, 300, 900);
		Engine.Drag(0, 500, 900);
		Engine.Lift(0);
		Engine.Run(0.1f);
		Assert.Equal(-4, Body.velocity.x, 1);
		Assert.Equal(Arm.ArmState.releasing, Climber.rightArm.armState);
	}
	
	[Fact]
	public void AUsedHookDoesNotLightUpAndLeavingItsZoneUnlightsIt() {
		Level("Climb");
		// Marking the hook used before the climb shows a used hook neither lights up nor becomes
		// the near hook.
		Hook.Use(true);
		RunToWall();
		Assert.Same(Hook.usedMat, Hook.displayObject.renderer.material);
		Assert.Null(Climber.nearHook);
		Hook.Use(false);
		Hook.SetProximity(true);
		Input.state = TouchInput.MoveState.still;
		// This spot lies outside the hook's zone, so the next frame turns the hook off.
		Player.transform.position = new Vector3(0, 0.9f, 0);
		Engine.Run(0.1f);
		Assert.False(Hook.active);
		Assert.Same(Get<Material>(Hook, "offMat"), Hook.displayObject.renderer.material);
	}
	
	[Fact]
	public void AHookAtOrBelowIgnoreHookIsNotGrabbed() {
		Level("Climb");
		// With ignoreHook at 5 the scene's hook counts as at or below it, so Interact grabs with
		// neither arm.
		Climber.ignoreHook = 5;
		RunToWall();
		Engine.Run(0.3f);
		Tap("Interact");
		Assert.Equal(Arm.ArmState.none, Climber.rightArm.armState);
		Assert.Equal(Arm.ArmState.none, Climber.leftArm.armState);
	}
	
	[Fact]
	public void ATopHookTopsOutThroughItsEndClimbPoints() {
		Level("ClimbTop");
		RunToWall();
		Engine.Run(0.3f);
		Engine.Click(true);
		Engine.Run(0.4f);
		Engine.Click(false);
		Engine.Run(0.05f);
		Assert.Equal(TouchInput.MoveState.endClimb, Input.state);
		Assert.Same(Cam.endClimbPoint, CamSequence);
		Until(() => Input.state != TouchInput.MoveState.endClimb, 1.2f);
		Near(Hook.endClimbPoints[1].position, Player.transform.position, 0.2f);
		Assert.Equal(TouchInput.MoveState.still, Input.state);
		Assert.Same(Climber.defaultPhysicMat, Player.collider.material);
		Assert.Null(Climber.nearHook);
	}
	
	[Fact]
	public void AClickOnAnInteractableHookGrabsWithoutForgivenessAndAnywhereWithIt() {
		Level("Climb");
		Input.keyboardControls = false;
		RunToWall();
		Engine.Run(0.6f);
		// The bottom-left corner is off the hook, so without forgiveness this click must not grab.
		Engine.Mouse(0, 0);
		Engine.Click(true);
		Engine.Run(0.05f);
		Assert.Equal(Arm.ArmState.none, Climber.rightArm.armState);
		Engine.Mouse(ScreenPoint(Hook.transform.position).x, ScreenPoint(Hook.transform.position).y);
		// Release first so the next press reads as a new click.
		Engine.Click(false);
		Engine.Click(true);
		Engine.Run(0.05f);
		Assert.Equal(Arm.ArmState.grabbing, Climber.rightArm.armState);
		Engine.Click(false);
		
		// The second run clicks with forgiveness on and without aiming at the hook, and still
		// expects a grab.
		Level("Climb");
		Input.keyboardControls = false;
		Climber.forgiveness = true;
		RunToWall();
		Engine.Run(0.3f);
		Engine.Click(true);
		Engine.Run(0.05f);
		Assert.Equal(Arm.ArmState.grabbing, Climber.rightArm.armState);
	}
	
	[Fact]
	public void TwoFingersOnALitBlockPropelToTheWaypointThenLaunch() {
		Level("Propel");
		PropelBlock block = GameObject.Find("PropelBlock").GetComponent<PropelBlock>();
		Renderer display = block.displayObj.renderer;
		Tap("LeftLeg");
		Until(() => block.active);
		Assert.Same(block.onMat, display.material);
		Engine.Touch(0, 100, 1000);
		Engine.Touch(1, 600, 1000);
		// One frame with both touches down starts the propel.
		Engine.Frame();
		Assert.Equal(TouchInput.MoveState.propel, Input.state);
		Assert.Same(block.usedMat, display.material);
		Assert.Equal(Arm.ArmState.propelling, Climber.leftArm.armState);
		Assert.Equal(Arm.ArmState.propelling, Climber.rightArm.armState);
		Assert.Same(block.waypoint, Get<Transform>(Cam, "externalFocus"));
		Until(() => Input.state != TouchInput.MoveState.propel, 0.3f);
		Near(block.waypoint.position, Player.transform.position, 0.2f);
		Assert.Equal(TouchInput.MoveState.jump, Input.state);
		Assert.Equal(6, Body.velocity.z, 2);
		Assert.Same(Get<Material>(block, "offMat"), display.material);
		Assert.Null(Get<Transform>(Cam, "externalFocus"));
		Engine.Run(0.3f);
		Assert.Equal(Arm.ArmState.none, Climber.leftArm.armState);
	}
	
	[Fact]
	public void PropelTimeFollowsDistanceHeldTo0_1Through0_25Seconds() {
		Level("Propel");
		PropelBlock block = GameObject.Find("PropelBlock").GetComponent<PropelBlock>();
		float[] times = new float[3];
		float[] distances = {1, 3, 10};
		for (int i = 0; i < 3; i++) {
			// Puts the player 1, 3 and 10 units short of the waypoint; 3 gives 0.15 s, while 1 and
			// 10 land on the 0.1 and 0.25 bounds.
			Player.transform.position = block.waypoint.position - new Vector3(0, 0, distances[i]);
			Input.StartPropel(block);
			times[i] = Get<float>(Input, "propelTime");
		}
		Assert.Equal(new float[]{0.1f, 0.15f, 0.25f}, times);
	}
	
	[Fact]
	public void ACeilingHookSwingsThePlayerAlongTheArcToTheWaypointTurning() {
		Level("Hook");
		CeilingHook hook = GameObject.Find("CeilingHook").GetComponent<CeilingHook>();
		Renderer display = hook.displayObj[0].renderer;
		Tap("LeftLeg");
		Until(() => hook.active);
		Assert.Same(hook.onMat, display.material);
		Engine.Press("Interact");
		Engine.Frame();
		Assert.Equal(Arm.ArmState.reachSwing, Climber.rightArm.armState);
		Assert.Equal("grab", Source("arms").clip.name);
		Until(() => Input.state == TouchInput.MoveState.hookSwing, 0.3f);
		Near(hook.handhold.position, Climber.rightArm.transform.position);
		// The fulcrum sits one unit above the player during the swing.
		Assert.Equal(Player.transform.position.y + 1, hook.fulcrum.position.y, 2);
		Assert.True(Player.collider.isTrigger);
		Assert.Same(hook.usedMat, display.material);
		Until(() => Input.state != TouchInput.MoveState.hookSwing, 1.1f);
		Near(hook.waypoint.position, Player.transform.position);
		Assert.Equal(90, Player.transform.eulerAngles.y, 3);
		Assert.Equal(TouchInput.MoveState.jump, Input.state);
		// The swing ends with a velocity of about (5, 3, 0), along the player's new 90-degree
		// heading toward +x.
		Near(new Vector3(5, 3, 0), Body.velocity);
		Assert.Equal(Arm.ArmState.swung, Climber.rightArm.armState);
		Assert.False(Player.collider.isTrigger);
		Assert.Same(Get<Material>(hook, "offMat"), display.material);
	}
	
	[Fact]
	public void AClickOnALitPoleHangsThePlayerOnAHinge() {
		Level("Pole");
		SwingPole pole = GameObject.Find("SwingZone").GetComponent<SwingPole>();
		Tap("LeftLeg");
		Until(() => pole.active);
		Assert.Same(pole.onMat, pole.displayObject.renderer.material);
		Engine.Click(true);
		Engine.Frame();
		Vector3 toPole = pole.transform.position - Player.transform.position;
		Assert.Equal(TouchInput.MoveState.swing, Input.state);
		Near(toPole.normalized, Player.transform.up);
		Assert.Equal(RigidbodyConstraints.None, Body.constraints);
		HingeJoint hinge = Player.GetComponent<HingeJoint>();
		// Up now points at the pole, so the anchor lies up the player's local y by the distance to
		// it.
		Assert.Equal(toPole.magnitude, hinge.anchor.y, 1);
		Assert.Equal(1, hinge.spring.damper);
		// Limits of -180 to 0 let the player swing through half a turn about the x axis.
		Assert.Equal(-180, hinge.limits.min);
		Assert.Equal(0, hinge.limits.max);
		Assert.Equal(Vector3.right, hinge.axis);
	}
	
	[Fact]
	public void LeavingThePoleZoneUnlightsIt() {
		Level("Pole");
		SwingPole pole = GameObject.Find("SwingZone").GetComponent<SwingPole>();
		Tap("LeftLeg");
		Until(() => pole.active);
		Player.transform.position = new Vector3(0, 0.9f, 0);
		Engine.Run(0.05f);
		Assert.False(pole.active);
		Assert.Same(Get<Material>(pole, "offMat"), pole.displayObject.renderer.material);
	}
}
