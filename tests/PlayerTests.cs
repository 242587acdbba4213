using UnityEngine;
using Xunit;

public class PlayerTests : Scene {
	[Fact]
	public void LegsInTurnPushUpToMaxSpeedThenLettingGoStandsStill() {
		Level();
		float[] speeds = new float[4];
		for (int i = 0; i < 4; i++) {
			// Alternating legs each add 2 to forward speed: 2, 4, 6, then held at 6.
			Engine.Press(i % 2 == 0 ? "LeftLeg" : "RightLeg");
			Engine.Run(0.05f);
			Assert.Equal(TouchInput.MoveState.walk, Input.state);
			Engine.Release(i % 2 == 0 ? "LeftLeg" : "RightLeg");
			Engine.Run(0.1f);
			// Rounded to two places so float drift does not break the exact array compare.
			speeds[i] = (float)System.Math.Round(Body.velocity.z, 2);
		}
		Assert.Equal(new float[]{2, 4, 6, 6}, speeds);
		Assert.Equal(TouchInput.MoveState.still, Input.state);
		Assert.Same(Get<Vector3[]>(Cam, "defaultFocusPoint"), CamSequence);
		Assert.StartsWith("step", Source("feetSounds").clip.name);
	}
	
	[Fact]
	public void TheSameLegTwicePushesOnce() {
		Level();
		Tap("LeftLeg");
		// A second tap with the same leg adds no speed and no count.
		Tap("LeftLeg");
		Assert.Equal(2, Body.velocity.z, 2);
		Assert.Equal(1, Input.counter);
	}
	
	[Fact]
	public void FingersInTheLowerHalvesAreLegsAndTheUpperHalfIsNot() {
		Level();
		// y 900 is in the upper half of the 1280-pixel screen, so it is no leg; y 200 is in the
		// lower half, where x 100 and x 600 pick the left and right legs.
		Engine.Touch(0, 100, 900);
		Engine.Run(0.05f);
		Assert.False(Input.leftLeg.down);
		Engine.Lift(0);
		Engine.Touch(0, 100, 200);
		Engine.Run(0.05f);
		Assert.Equal(TouchInput.MoveState.walk, Input.state);
		Engine.Lift(0);
		Engine.Touch(0, 600, 200);
		Engine.Run(0.05f);
		Assert.True(Input.rightLeg.down);
		// 4 because the right leg follows the left, giving a second push.
		Assert.Equal(4, Body.velocity.z, 2);
	}
	
	[Fact]
	public void FootstepsFollowSpeedALandingIsNotCutAndMuteSilencesAll() {
		Engine.Load("Level1");
		PlayerSounds sounds = Player.GetComponent<PlayerSounds>();
		// Steps follow speed rather than each touch in this test.
		sounds.footstepPerTouch = false;
		sounds.BG = Scenes.Clip("background", 0.2f);
		Engine.Run(0.6f);
		Assert.True(Source("bgTrack").isPlaying);
		Assert.Equal("land", Source("feetSounds").clip.name);
		Body.velocity = new Vector3(0, 0, 6);
		Engine.Run(0.1f);
		Assert.StartsWith("step", Source("feetSounds").clip.name);
		sounds.Land();
		// The landing clip is still playing 0.3 s later, not cut off by steps.
		Engine.Run(0.3f);
		Assert.Equal("land", Source("feetSounds").clip.name);
		Engine.Run(0.3f);
		Assert.StartsWith("step", Source("feetSounds").clip.name);
		sounds.mute = true;
		Engine.Run(0.05f);
		// The sum is zero only when all three sources are silent.
		Assert.Equal(0, Source("feetSounds").volume + Source("bgTrack").volume + Source("arms").volume);
	}
	
	[Fact]
	public void TiltEasesXTowardMiddlePlusRangeHeldToTheLimitWhenFast() {
		Level();
		// At rest the tilt leaves x at 0; at speed 3, x eases to 1, and a tilt of -3 is held at
		// -2.
		Engine.Tilt(new Vector3(0.25f, 0, 0));
		Engine.Run(1);
		Assert.Equal(0, Player.transform.position.x, 2);
		Body.velocity = new Vector3(0, 0, 3);
		Engine.Run(6);
		Assert.Equal(1, Player.transform.position.x, 1);
		Engine.Tilt(new Vector3(-3, 0, 0));
		Engine.Run(6);
		Assert.Equal(-2, Player.transform.position.x, 1);
	}
	
	[Fact]
	public void BothLegsHeldCrouchLettingGoJumpsAndTouchingGroundLands() {
		Level();
		Engine.Press("LeftLeg");
		Engine.Press("RightLeg");
		Engine.Run(0.3f);
		Assert.Equal(TouchInput.MoveState.jumpReady, Input.state);
		Assert.Same(Cam.crouchPoint, CamSequence);
		Engine.Release("LeftLeg");
		Engine.Release("RightLeg");
		Engine.Run(0.05f);
		Assert.Equal(TouchInput.MoveState.jump, Input.state);
		Assert.Equal(5, Body.velocity.y, 0);
		Assert.Equal("jump", Source("feetSounds").clip.name);
		Assert.Same(Cam.jumpPoint, CamSequence);
		// Grounded still reads true just after take-off, then false once airborne.
		Engine.Run(0.05f);
		Assert.True(Input.grounded);
		Engine.Run(0.1f);
		Assert.False(Input.grounded);
		Engine.Run(1);
		Assert.Equal(TouchInput.MoveState.still, Input.state);
		Assert.True(Input.grounded);
		Assert.Equal("land", Source("feetSounds").clip.name);
		Assert.Same(Cam.landPoint, CamSequence);
	}
	
	[Fact]
	public void OneLegKeyHeldAloneDoesNotJumpWhenLetGo() {
		Level();
		Engine.Press("LeftLeg");
		Engine.Run(0.3f);
		Engine.Release("LeftLeg");
		Engine.Run(0.1f);
		Assert.False(Input.bothDown);
		Assert.Equal(TouchInput.MoveState.still, Input.state);
	}
	
	[Fact]
	public void TwoFingersJumpOnlyWithoutKeyboardControls() {
		Level();
		Engine.Touch(0, 100, 200);
		Engine.Touch(1, 600, 200);
		Engine.Run(0.1f);
		Assert.Equal(TouchInput.MoveState.jumpReady, Input.state);
		Engine.Lift(0);
		Engine.Lift(1);
		Engine.Run(0.1f);
		Assert.Equal(TouchInput.MoveState.still, Input.state);
		// With keyboard controls on, two fingers gave only jumpReady; without them, letting go
		// jumps.
		Input.keyboardControls = false;
		Engine.Touch(0, 100, 200);
		Engine.Touch(1, 600, 200);
		Engine.Run(0.1f);
		Engine.Lift(0);
		Engine.Lift(1);
		Engine.Run(0.05f);
		Assert.Equal(TouchInput.MoveState.jump, Input.state);
	}
	
	[Fact]
	public void BothLegsAgainstAShortWallVaultOverIt() {
		Level("Vault");
		Tap("LeftLeg");
		Engine.Run(2);
		// readyToVault marks the player as against the short wall, whose collider is switched off
		// for the vault.
		Assert.True(Input.readyToVault);
		Engine.Touch(0, 100, 200);
		Engine.Touch(1, 600, 200);
		Engine.Run(0.05f);
		Assert.False(GameObject.Find("ShortWall").collider.enabled);
		Assert.Equal(6, Body.velocity.y, 0);
		Assert.Equal(4, Body.velocity.z, 0);
		Engine.Run(1);
		Assert.True(Player.transform.position.z > 4.5f);
	}
	
	[Fact]
	public void CameraSequencesRunThroughTheirPointsAndHoldTheLast() {
		Level();
		Cam.Land();
		Engine.Run(0.15f);
		// 0.15 s into the land sequence the focus dips to -0.3.
		Assert.Equal(-0.3f, Cam.focus.localPosition.y, 2);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, 0, 1), Cam.focus.localPosition);
		Assert.Equal(Vector3.zero, Cam.transform.localPosition);
		Cam.Jump();
		Engine.Run(1);
		Assert.Equal(Cam.jumpPoint[0], Cam.focus.localPosition);
		Assert.Equal(Cam.jumpCamPoint[0], Cam.transform.localPosition);
	}
	
	[Fact]
	public void ExternalFocusBlendsToTheTargetAndBack() {
		Level();
		Transform target = Scenes.Obj("Target", null, new Vector3(3, 1.5f, 4)).transform;
		Cam.SetExternalFocus(target, 0.5f);
		Engine.Run(0.6f);
		Assert.Equal(target.position, Cam.focus.position);
		Cam.SetExternalFocus(null, 0.5f);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(0, 0, 1), Cam.focus.localPosition);
	}
	
	[Fact]
	public void LookAroundFollowsTheMouseOrTheTiltWithinItsLimits() {
		Level();
		Cam.lookAroundMode = true;
		// The top-left mouse corner drives the focus to its (1, 1) limit.
		Engine.Mouse(0, 1280);
		Engine.Run(1);
		Near(new Vector3(1, 1, 1), Cam.focus.localPosition);
		Input.keyboardControls = false;
		// A tilt of 0.25 gives half the look range, at (0.5, -0.5).
		Engine.Tilt(new Vector3(0.25f, 0, -0.25f));
		Engine.Run(1);
		Near(new Vector3(0.5f, -0.5f, 1), Cam.focus.localPosition);
	}
	
	[Fact]
	public void TheClimbLookLeansTheLastClimbPointWithTheTilt() {
		Level();
		Input.keyboardControls = false;
		// A tilt of 2 leans climbPoint[1] to x 0.5.
		Engine.Tilt(new Vector3(2, 0, 0));
		Engine.Run(0.5f);
		Near(new Vector3(0.5f, 2.5f, 4), Cam.climbPoint[1]);
	}
}
