/*
 * Tests for level scripts that run in a simulated scene. Each test builds a level and places
 * trigger zones across the path with Zone. It taps "LeftLeg", which the tests expect to carry the
 * player along +z through zones at z = 2, 4, 6 and so on. It then waits with Until or steps time
 * with Engine.Run before checking the player body, camera, audio or built children. Private fields
 * are read through Get by their field name, so renaming those fields in the scripts breaks these
 * tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : Scene {
	/// <summary>A trigger across the path at z, holding the script.</summary>
	static T Zone<T>(float z) where T : Component {
		// The box is 4 wide, 2 high and 1 deep, centred at y 0.9, where the player stands. It is
		// named after the script type, so two zones of one type share a name.
		return Scenes.Zone(typeof(T).Name, new Vector3(0, 0.9f, z), new Vector3(4, 2, 1)).AddComponent<T>();
	}
	
	/// <summary>
	/// Reads the transform's private "children" list by name; the tests index it in creation order.
	/// </summary>
	static List<Transform> Children(GameObject go) { return Get<List<Transform>>(go.transform, "children"); }
	
	[Fact]
	public void AutoMoveWithAccelHoldsTheLimitAndWithoutItStopsAtTheLimitZAndTurnsOff() {
		Level();
		AutoMove auto = Player.AddComponent<AutoMove>();
		// Starting disabled means that only the zone's touch can turn the mover on, which Until
		// then waits for.
		auto.enabled = false;
		AutoMoveZone zone = Zone<AutoMoveZone>(2);
		zone.force = new Vector3(0, 0, 30);
		zone.limit = new Vector3(0, 0, 8);
		zone.accel = true;
		Tap("LeftLeg");
		Until(() => auto.enabled);
		Engine.Run(0.5f);
		// Exact equality: with accel on, a force of 30 would overshoot, so after 0.5 s the
		// velocity must sit clamped at the limit of 8.
		Assert.Equal(new Vector3(0, 0, 8), Body.velocity);
		Assert.True(auto.enabled);
		// With accel false, the test expects the move to end at the limit and the component to
		// switch itself off, leaving the velocity at exactly (0, 1, 12).
		auto.StartMove(new Vector3(0, 0, 30), new Vector3(0, 1, 12), false);
		Until(() => !auto.enabled, 1);
		Assert.Equal(new Vector3(0, 1, 12), Body.velocity);
	}
	
	[Fact]
	public void ARotateZoneTurnsThePlayerOnceAndSetRotationOnTouchOnEveryEntry() {
		Level();
		RotateZone rotate = Zone<RotateZone>(2);
		rotate.targetAngle = new Vector3(0, 90, 0);
		rotate.rotateTime = 0.5f;
		// Tilting the zone itself checks that the turn follows targetAngle and not the zone's own
		// orientation.
		rotate.transform.eulerAngles = new Vector3(0, 0, 90);
		SetRotationOnTouch set = Zone<SetRotationOnTouch>(4);
		set.target = Scenes.Obj("Door", null, Vector3.zero).transform;
		set.angle = new Vector3(0, 45, 0);
		Tap("LeftLeg");
		Until(() => Get<bool>(rotate, "active"));
		Engine.Run(0.25f);
		// Halfway through the 0.5 s rotateTime the yaw should be near 45; the 40–50 range allows
		// for frame steps.
		Assert.InRange(Player.transform.eulerAngles.y, 40, 50);
		Engine.Run(0.3f);
		Assert.Equal(90, Player.transform.eulerAngles.y, 2);
		Until(() => set.target.localEulerAngles.y > 0);
		Assert.Equal(45, set.target.localEulerAngles.y, 2);
		// Resets the player to z 0 and clears both angles, so that the player walks through both
		// zones a second time.
		Player.transform.eulerAngles = Vector3.zero;
		set.target.localEulerAngles = Vector3.zero;
		Player.transform.position = new Vector3(0, 0.9f, 0);
		Engine.Run(2.5f);
		// The rotate zone must not turn the player again, while the set-rotation zone reapplies
		// its 45.
		Assert.Equal(0, Player.transform.eulerAngles.y, 2);
		Assert.Equal(45, set.target.localEulerAngles.y, 2);
	}
	
	[Fact]
	public void DisplayZonesFocusTheCameraColourTheSkyAndEnableOrHideTheirTargets() {
		Level();
		CamFocusZone focus = Zone<CamFocusZone>(2);
		focus.focus = Scenes.Obj("Statue", null, new Vector3(5, 2, 10)).transform;
		Zone<ChangeSky>(4).targetColor = new Color(1, 0, 0);
		EnableZone enable = Zone<EnableZone>(6);
		enable.target = new GameObject[]{new GameObject("Lamp")};
		GameObject gate = Scenes.Box("Gate", new Vector3(10, 1, 0), Vector3.one);
		// The gate starts with both collider and renderer off, so the check below shows the zone
		// turned both on.
		gate.collider.enabled = gate.renderer.enabled = false;
		Zone<EnableColliderZone>(8).target = gate.transform;
		VisibilityZone hide = Zone<VisibilityZone>(10);
		hide.objects = new Transform[]{Scenes.Box("Tree", new Vector3(-10, 1, 0), Vector3.one).transform};
		hide.colliderToo = true;
		Tap("LeftLeg");
		Until(() => Get<Transform>(Cam, "externalFocus") == focus.focus);
		// The focus is expected to be set while the player is inside the zone and cleared after
		// the player leaves it.
		Until(() => Get<Transform>(Cam, "externalFocus") == null);
		Until(() => Camera.main.backgroundColor.r == 1);
		// The lamp starts active; after its zone it must be inactive.
		Until(() => !enable.target[0].activeInHierarchy);
		Until(() => gate.collider.enabled && gate.renderer.enabled);
		Until(() => !hide.objects[0].renderer.enabled);
		Assert.False(hide.objects[0].collider.enabled);
	}
	
	[Fact]
	public void AVisibilityZoneTogglesItsSpawnersAndAChildFollowsItsParentsVisibility() {
		Level();
		BuildBackground1 spawner = Scenes.Obj("Spawner", null, Vector3.zero).AddComponent<BuildBackground1>();
		VisibilityZone show = Zone<VisibilityZone>(2);
		show.visible = true;
		show.spawners = new BuildBackground1[]{spawner};
		// A second zone at z 4 keeps the default visibility and shares the same spawner array, so
		// it switches the spawners back off.
		Zone<VisibilityZone>(4).spawners = show.spawners;
		Tap("LeftLeg");
		// Past z 3 the player has crossed only the first zone, so the spawner should be on at this
		// point.
		Until(() => Player.transform.position.z > 3);
		Assert.True(spawner.enabled);
		Until(() => !spawner.enabled);
		
		GameObject parent = Scenes.Box("Sign", new Vector3(0, 5, 0), Vector3.one);
		GameObject child = Scenes.Obj("Light", parent.transform, Vector3.up);
		child.AddComponent<Renderer>();
		child.AddComponent<VisibilityOfParent>();
		parent.renderer.enabled = false;
		// A single frame is enough for the child to copy its parent's renderer state.
		Engine.Frame();
		Assert.False(child.renderer.enabled);
		parent.renderer.enabled = true;
		Engine.Frame();
		Assert.True(child.renderer.enabled);
	}
	
	[Fact]
	public void ASoundZonePlaysAtItsVolumeThenStepsDownAndStopsKeepingItsOwnSource() {
		Level();
		PlaySoundOnTouch sound = Zone<PlaySoundOnTouch>(2);
		sound.clip = Scenes.Clip("wind", 10);
		sound.volume = 0.6f;
		sound.stopTime = 0.5f;
		PlaySoundOnTouch bell = Zone<PlaySoundOnTouch>(8);
		// This zone gets a source and clip of its own; the check at the end expects it to keep
		// them.
		bell.gameObject.AddComponent<AudioSource>().clip = Scenes.Clip("bell", 10);
		Tap("LeftLeg");
		Until(() => sound.audio.isPlaying);
		Assert.Equal(0.6f, sound.audio.volume);
		// A panLevel of 0 means the sound plays as 2D.
		Assert.Equal(0, sound.audio.panLevel);
		Engine.Run(0.55f);
		// Expected volume path: 0.6 at the start, 0.9 after 0.55 s, 0.1 after a further 0.8 s, and
		// stopped 0.1 s later.
		Assert.Equal(0.9f, sound.audio.volume, 3);
		Engine.Run(0.8f);
		Assert.Equal(0.1f, sound.audio.volume, 3);
		Engine.Run(0.1f);
		Assert.False(sound.audio.isPlaying);
		Until(() => bell.audio.isPlaying);
		Assert.Equal("bell", bell.audio.clip.name);
	}
	
	[Fact]
	public void BuildingsAreCollisionlessCubesSpreadWithinTheBoundsUnderTheBuilder() {
		Level();
		BuildBackground city = Scenes.Obj("City", null, Vector3.zero).AddComponent<BuildBackground>();
		city.minBuilds = 3;
		city.maxBuilds = 6;
		city.xDepth = 30;
		city.groundY = 1;
		city.rightBound = 100;
		city.zRangeMin = -30;
		city.zRangeMax = 30;
		city.minHeight = 2;
		city.maxHeight = 8;
		city.minWidth = 1;
		city.maxWidth = 3;
		city.rotationRange = 5;
		city.buildMat = new Material("city");
		city.buildName = "tower";
		Engine.Frame();
		List<Transform> towers = Children(city.gameObject);
		Assert.InRange(towers.Count, 3, 6);
		for (int i = 0; i < towers.Count; i++) {
			Transform t = towers[i];
			Assert.Equal("tower_" + i, t.name);
			// Every tower sits at x = xDepth (30) and y = groundY (1).
			Assert.Equal(new Vector2(30, 1), (Vector2)new Vector3(t.position.x, t.position.y, 0));
			// z falls within 0..rightBound (100), not within zRangeMin..zRangeMax.
			Assert.InRange(t.position.z, 0, 100);
			Assert.Equal(0.1f, t.localScale.x, 3);
			Assert.InRange(t.localScale.y, 2, 8);
			Assert.InRange(t.localScale.z, 1, 3);
			// Folds the angle so that wrap-around counts as near zero: for 357, |357−180| = 177
			// and |177−180| = 3, which is within rotationRange 5.
			Assert.InRange(Mathf.Abs(Mathf.Abs(t.eulerAngles.z - 180) - 180), 0, 5);
			Assert.Null(t.FindChild("Cube").GetComponent<BoxCollider>());
			Assert.Same(city.buildMat, t.FindChild("Cube").renderer.material);
		}
	}
	
	[Fact]
	public void SteppedBuildsSpreadEvenlyAndPrefabCopiesGoUnderTheParentAndBuildInTurn() {
		Level();
		BuildBackground1 row = Scenes.Obj("Row", null, Vector3.zero).AddComponent<BuildBackground1>();
		row.minBuilds = row.maxBuilds = 5;
		row.positionRangeMax = new Vector3(10, 0, 0);
		row.xStep = true;
		row.scaleMin = new Vector3(1, 1, 1);
		row.scaleMax = new Vector3(2, 3, 3);
		row.uniformScale = true;
		row.buildMat = new Material[]{new Material("a"), new Material("b")};
		row.buildName = "post";
		Engine.Frame();
		List<Transform> posts = Children(row.gameObject);
		for (int i = 0; i < 5; i++) {
			Assert.Equal("post_" + i, posts[i].name);
			// With xStep, five builds over a maximum x of 10 are spaced 2 apart: 0, 2, 4, 6, 8.
			Assert.Equal(2 * i, posts[i].localPosition.x, 3);
			// uniformScale makes the x and z scales equal.
			Assert.Equal(posts[i].localScale.x, posts[i].localScale.z);
			Assert.Contains(posts[i].FindChild("Cube").renderer.material, row.buildMat);
		}
		
		GameObject tree = new GameObject("Tree");
		BuildBackground1 leaves = tree.AddComponent<BuildBackground1>();
		// The template's own builder is disabled; recursiveBuild is what lets each copy build in
		// turn.
		leaves.enabled = false;
		leaves.minBuilds = leaves.maxBuilds = 1;
		leaves.buildName = "leaf";
		BuildBackground1 forest = Scenes.Obj("Forest", null, Vector3.zero).AddComponent<BuildBackground1>();
		forest.prefab = Engine.Prefab(tree);
		forest.parentObj = Scenes.Obj("Park", null, Vector3.zero).transform;
		forest.minBuilds = forest.maxBuilds = 2;
		forest.sendParentForward = forest.recursiveBuild = true;
		forest.buildName = "tree";
		Engine.Run(0.05f);
		List<Transform> park = Children(forest.parentObj.gameObject);
		// The two trees come first, then one leaf from each tree. The leaves land in Park because
		// sendParentForward hands parentObj down to the copies, as the next check confirms.
		Assert.Equal(new[]{"tree_0", "tree_1", "leaf_0", "leaf_0"}, park.ConvertAll(t => t.name));
		Assert.Same(forest.parentObj, park[1].GetComponent<BuildBackground1>().parentObj);
		Assert.Null(GameObject.Find("Tree"));
	}
	
	[Fact]
	public void VibrateHoldsForItsDurationThenClears() {
		Vibration v = Level().AddComponent<Vibration>();
		v.Vibrate(0.5f);
		// The flag stays set at 0.45 s and is cleared by 0.55 s, a 0.05 s margin on either side of
		// the 0.5 s duration.
		Engine.Run(0.45f);
		Assert.True(Get<bool>(v, "shouldVibrate"));
		Engine.Run(0.1f);
		Assert.False(Get<bool>(v, "shouldVibrate"));
	}
}
