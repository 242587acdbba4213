using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from Level() and steps the engine by frames or seconds before checking what the
/// decor scripts did.
/// </summary>
public class SceneryTests : Scene {
	[Fact]
	public void DecorSwapsMaterialsTakesTheSkyColourLooksAtItsFocusAndHidesOrGoesOnLoad() {
		Level();
		Material gold = new Material("gold");
		GameObject statue = Scenes.Box("Statue", new Vector3(3, 1, 10), Vector3.one);
		statue.AddComponent<ChangeMat>().mat = gold;
		GameObject dome = Scenes.Box("Dome", new Vector3(0, 0, 50), Vector3.one);
		dome.AddComponent<Sky>();
		GameObject eye = Scenes.Obj("Eye", null, new Vector3(0, 3, 5));
		eye.AddComponent<ConstantLookat>().focus = Player.transform;
		GameObject ghost = Scenes.Box("Ghost", new Vector3(-3, 1, 10), Vector3.one);
		ghost.AddComponent<InvisibleOnLoad>();
		Scenes.Box("Marker", new Vector3(-3, 1, 12), Vector3.one).AddComponent<DestroyOnLoad>();
		// One frame lets each script apply its on-load effect before the checks below.
		Engine.Frame();
		Assert.Same(gold, statue.renderer.material);
		Assert.Equal(Camera.main.backgroundColor, dome.renderer.material.color);
		Assert.False(ghost.renderer.enabled);
		// InvisibleOnLoad hides only the renderer, so the ghost still blocks.
		Assert.True(ghost.collider.enabled);
		Assert.Null(GameObject.Find("Marker"));
		// Tapping a leg moves the player, so the eye has to keep turning to follow a moving focus.
		Tap("LeftLeg");
		Engine.Run(1);
		Near((Player.transform.position - eye.transform.position).normalized, eye.transform.forward);
	}
	
	[Fact]
	public void AFlowerClonesItsPetalTurningEachByWhole360OverPetalsDegrees() {
		Level();
		GameObject flower = Scenes.Obj("Flower", null, new Vector3(0, 1, 10));
		Scenes.Shown(Scenes.Obj("Petal", flower.transform, Vector3.up), new Material("petal"));
		// 360 / 7 in whole numbers is 51, so neighbouring petals sit 51 degrees apart rather than
		// 51.43.
		flower.AddComponent<Flower>().petals = 7;
		Engine.Frame();
		List<Transform> petals = Get<List<Transform>>(flower.transform, "children");
		Assert.Equal(7, petals.Count);
		for (int i = 1; i < 7; i++)
			Assert.Equal(51, Vector3.Angle(petals[i - 1].localPosition, petals[i].localPosition), 2);
	}
	
	[Fact]
	public void ARandomColourGoesOnTheObjectsOwnMaterialLeavingTheSharedOneAlone() {
		Level();
		Material stone = new Material("stone");
		GameObject a = Scenes.Box("A", new Vector3(3, 1, 10), Vector3.one), b = Scenes.Box("B", new Vector3(-3, 1, 10), Vector3.one);
		a.renderer.sharedMaterial = b.renderer.sharedMaterial = stone;
		a.AddComponent<RandomMaterialColor>();
		Engine.Frame();
		// Colouring a.renderer.material gives A its own copy, so B's shared stone stays white.
		Assert.NotSame(stone, a.renderer.sharedMaterial);
		Assert.Same(stone, b.renderer.sharedMaterial);
		Assert.Equal(new Color(1, 1, 1), stone.color);
	}
	
	[Fact]
	public void SpritesCycleAtFpsWrappingAndPauseStopAndPlayFromStart() {
		Level();
		GameObject bird = new GameObject("Bird");
		SpriteRenderer view = bird.AddComponent<SpriteRenderer>();
		AnimateSprite anim = bird.AddComponent<AnimateSprite>();
		// At 10 fps each sprite shows for 0.1 s. The 0.12 s limit on each wait allows one step
		// plus slack, and the fourth wait shows index 2 wrapping back to 0.
		anim.sprites = new Sprite[]{new Sprite(), new Sprite(), new Sprite()};
		anim.fps = 10;
		Engine.Frame();
		Assert.Same(anim.sprites[0], view.sprite);
		Until(() => view.sprite == anim.sprites[1], 0.12f);
		Until(() => view.sprite == anim.sprites[2], 0.12f);
		Until(() => view.sprite == anim.sprites[0], 0.12f);
		Until(() => view.sprite == anim.sprites[1], 0.12f);
		anim.Pause();
		// 0.3 s is three steps at 10 fps, so an unpaused animation would have moved on from sprite
		// 1.
		Engine.Run(0.3f);
		Assert.Same(anim.sprites[1], view.sprite);
		anim.Stop();
		Assert.False(view.enabled);
		// Play(true) re-enables the renderer and restarts from the first sprite.
		anim.Play(true);
		Assert.True(view.enabled);
		Assert.Same(anim.sprites[0], view.sprite);
	}
	
	[Fact]
	public void ProgressAlongZMovesTheSunOnItsArcColoursTheSkyOrLerpsAFade() {
		Level();
		Sun sun = new GameObject("Sun").AddComponent<Sun>();
		sun.sunrise = Scenes.Obj("Sunrise", null, new Vector3(0, 0, -20)).transform;
		sun.sunset = Scenes.Obj("Sunset", null, new Vector3(0, 0, 20)).transform;
		sun.skyBlue = new Color(0.5f, 0.7f, 1);
		PlayerProgress progress = Player.AddComponent<PlayerProgress>();
		// Start at z 0 and End at z 10 make progress u = z / 10. After 1 s at 3 units/s, u is
		// about 0.3.
		progress.start = Scenes.Obj("Start", null, Vector3.zero).transform;
		progress.end = Scenes.Obj("End", null, new Vector3(0, 0, 10)).transform;
		progress.sun = sun;
		progress.forSun = true;
		Body.velocity = new Vector3(0, 0, 3);
		Engine.Run(1);
		// Sunrise and sunset lie 20 units either side of the origin, so the sun rides a radius-20
		// arc in the x = 0 plane, facing the origin.
		Assert.Equal(Player.transform.position.z / 10, sun.u, 3);
		Assert.Equal(0, sun.transform.position.x);
		Assert.Equal(20, sun.transform.position.magnitude, 2);
		Near(-sun.transform.position.normalized, sun.transform.forward);
		// The sky goes from black to skyBlue by sin(u·π): black at both ends of the run and full
		// blue at u 0.5.
		Assert.Equal(Color.Lerp(Color.black, sun.skyBlue, Mathf.Sin(sun.u * Mathf.PI)), Camera.main.backgroundColor);
		// At z 5, u is 0.5, the top of the arc.
		Player.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, 5);
		Engine.Run(0.1f);
		Assert.True(sun.transform.position.y > 10);
		// With sunrise and sunset swapped, the arc still bows upward.
		sun.sunrise.position = new Vector3(0, 0, 20);
		sun.sunset.position = new Vector3(0, 0, -20);
		Engine.Run(0.1f);
		Assert.True(sun.transform.position.y > 10);
		
		Fade fade = new GameObject("Fade").AddComponent<Fade>();
		fade.screenOverlay = GameObject.Find("Overlay").GetComponent<GUITexture>();
		fade.endColor = new Color(1, 1, 1);
		progress.forSun = false;
		progress.forFade = true;
		progress.fade = fade;
		Engine.Run(1);
		// The fade moves toward white, so the overlay's red channel tracks u.
		Assert.Equal(Player.transform.position.z / 10, fade.screenOverlay.color.r, 3);
	}
	
	[Fact]
	public void PlayerMoveDrivesTheMoverAndTurnsTheCameraWithPitchHeldBetweenLevelAnd85Up() {
		Level();
		Cam.enabled = false;
		PlayerMove move = Player.AddComponent<PlayerMove>();
		move.mover = Player.transform;
		move.vel = new Vector3(0, 0, 3);
		move.start = Scenes.Obj("Start", null, Vector3.zero).transform;
		move.end = Scenes.Obj("End", null, new Vector3(0, 0, 10)).transform;
		move.sun = new GameObject("Sun").AddComponent<Sun>();
		// sun.u is still checked below, so PlayerMove writes u even with the Sun script off.
		move.sun.enabled = false;
		move.camMoveH = 90;
		move.camMoveV = 200;
		Engine.Axis("Vertical", 1);
		Engine.Run(1);
		Assert.Equal(move.vel, Body.velocity);
		Assert.Equal(Player.transform.position.z / 10, move.sun.u, 3);
		// 200 degrees/s for 1 s would pass 85 up. The clamp holds pitch at 85 up, which reads as
		// 360 - 85 = 275.
		Assert.Equal(275, Camera.main.transform.localEulerAngles.x, 2);
		Engine.Axis("Vertical", -1);
		Engine.Run(0.5f);
		// 0.5 s down at 200 degrees/s is 100 degrees, more than the 85 held, so pitch stops at
		// level (0).
		Assert.Equal(0, Camera.main.transform.localEulerAngles.x, 2);
		Engine.Axis("Vertical", 0);
		Engine.Axis("Horizontal", 1);
		Engine.Run(0.5f);
		// 90 degrees/s for 0.5 s gives a 45-degree turn.
		Assert.Equal(45, Camera.main.transform.localEulerAngles.y, 1);
	}
	
	[Fact]
	public void DebugScreensShowTheAspectDrawTheCurveAndAnyKeyButTheMouseLoadsTheMenu() {
		Level();
		TextMesh box = new GameObject("Ratio").AddComponent<TextMesh>();
		box.gameObject.AddComponent<AspectRatioScene>().textbox = box;
		GUIText text = new GameObject("Debug").AddComponent<GUIText>();
		text.gameObject.AddComponent<DebugText>();
		Graph graph = new GameObject("Graph").AddComponent<Graph>();
		graph.samples = 4;
		graph.b = 8;
		graph.c = 1;
		Engine.Frame();
		Assert.Equal("0.00", box.text);
		Assert.Equal("0.5625", text.text);
		Assert.Equal(13, Engine.lines.Count);
		Assert.Equal(new Vector3(-1, -2, 0), Engine.lines[0][0]);
		Assert.Equal(new Vector3(1, 2, 0), Engine.lines[7][1]);
		Engine.SetScreen(768, 1024);
		Engine.Frame();
		Assert.Equal("0.19", box.text);
		// A mouse press and release must not leave the level.
		Engine.Click(true);
		Engine.Frame();
		Engine.Click(false);
		Engine.Frame();
		Assert.Equal("Level1", Application.loadedLevelName);
		// Any other key loads the main menu.
		Engine.Key(KeyCode.Space);
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
	
	[Fact]
	public void GameSettingsOutliveALevelLoad() {
		Level();
		new GameObject("Settings").AddComponent<GameSettings>();
		Engine.Frame();
		Application.LoadLevel("MainMenu");
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Settings"));
		// The level's player goes with the load. Only the settings object is kept.
		Assert.Null(Player);
	}
}
