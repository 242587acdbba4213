using UnityEngine;
using Xunit;

public class FlowTests : Scene {
	static GUITexture Overlay { get { return GameObject.Find("Overlay").GetComponent<GUITexture>(); } }
	static Pause PauseButton { get { return GameObject.Find("PauseButton").GetComponent<Pause>(); } }
	static Material HookOf(string button) { return GameObject.Find(button).transform.FindChild("Hook").renderer.material; }
	
	/// <summary>
	/// Releases after hold seconds, then runs one frame so the release is handled before the caller
	/// goes on.
	/// </summary>
	static void Click(float x, float y, float hold = 0.1f) {
		Engine.Mouse(x, y);
		Engine.Click(true);
		Engine.Run(hold);
		Engine.Click(false);
		Engine.Frame();
	}
	
	[Fact]
	public void TheMenuClearsSlidesToLevelSelectAndBackAndALevelButtonLoadsTheLevel() {
		Engine.Load("MainMenu");
		MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		Engine.Run(0.25f);
		// A quarter second in, the opening overlay is half faded.
		Assert.Equal(0.5f, Overlay.color.a, 1);
		Engine.Run(1);
		// The centre of the 720 by 1280 screen, where the LevelSelect button sits.
		Engine.Mouse(360, 640);
		Engine.Click(true);
		Engine.Run(0.05f);
		Assert.Same(menu.touchedMat, HookOf("LevelSelect"));
		Engine.Click(false);
		Engine.Run(0.3f);
		Assert.Same(menu.offMat, HookOf("LevelSelect"));
		// Mid-slide the menu has left its start and the level-select text is still hidden; it
		// shows 0.2 s later.
		Assert.True(menu.transform.position.z < 0.75f);
		Assert.False(menu.levelSelectText[0].renderer.enabled);
		Engine.Run(0.2f);
		Assert.True(menu.levelSelectText[0].renderer.enabled);
		Engine.Run(0.6f);
		Assert.Equal(menu.levelSelectLocation, menu.transform.position);
		Assert.True(menu.levelSelectText[0].renderer.enabled);
		// y 862 hits the back button, which slides the menu back to the main menu location.
		Click(360, 862);
		Engine.Run(1.1f);
		Assert.Equal(menu.mainMenuLocation, menu.transform.position);
		Click(360, 640);
		Engine.Run(1.1f);
		// y 418 hits a level button.
		Click(360, 418);
		Engine.Run(1);
		// The overlay is fully opaque before the level loads, and the load follows half a second
		// later.
		Assert.Equal(1, Overlay.color.a);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(0.5f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotNull(Player);
	}
	
	[Fact]
	public void AReleaseOffThePressedButtonDoesNothingAndEscapeQuits() {
		Engine.Load("MainMenu");
		MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		Engine.Run(1);
		Engine.Mouse(360, 640);
		Engine.Click(true);
		// Dragging off the pressed button before release cancels it, so the menu stays put.
		Engine.Mouse(360, 100);
		Engine.Click(false);
		Engine.Run(1);
		Assert.Same(menu.offMat, HookOf("LevelSelect"));
		Assert.Equal(menu.mainMenuLocation, menu.transform.position);
		Assert.False(Engine.quit);
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.quit);
	}
	
	[Fact]
	public void ARespawnTriggerFadesOutAndPutsThePlayerAtTheLastCheckpoint() {
		Engine.Load("Respawn");
		Engine.Frame();
		// The scene opens near opaque and fades in within half a second.
		Assert.True(Overlay.color.a > 0.9f);
		Engine.Run(0.5f);
		Assert.Equal(0, Overlay.color.a);
		Tap("LeftLeg");
		Until(() => Player.GetComponent<PlayerRespawn>().respawnPoint.name == "Checkpoint2");
		// Waits for the respawn fade to begin once the second checkpoint is reached.
		Until(() => Overlay.color.a > 0);
		Engine.Run(0.4f);
		Assert.True(Overlay.color.a > 0.7f);
		Until(() => Body.velocity == Vector3.zero, 0.2f);
		// The respawn puts the player at the checkpoint with velocity zeroed, facing +x.
		Assert.Equal(new Vector3(0, 0.9f, 4), Player.transform.position);
		Assert.Equal(90, Player.transform.eulerAngles.y, 3);
		Assert.Same(Get<Vector3[]>(Cam, "defaultFocusPoint"), CamSequence);
		Engine.Run(0.5f);
		Assert.Equal(0, Overlay.color.a);
	}
	
	[Fact]
	public void TheRespawnButtonByButtonTouchOrClickUnpausesFirstThenRespawns() {
		Level();
		PlayerRespawn respawn = Player.GetComponent<PlayerRespawn>();
		Body.velocity = new Vector3(0, 0, 2);
		// Pausing first checks that the respawn button resumes time before respawning.
		PauseButton.CheckPause();
		Tap("Respawn");
		Assert.Equal(1, Time.timeScale);
		Assert.False(PauseButton.paused);
		Engine.Run(0.5f);
		Assert.Equal(new Vector3(0, 0.9f, 0), Player.transform.position);
		Engine.Run(0.5f);
		Body.velocity = new Vector3(0, 0, 2);
		// Top-left, where the respawn button sits; the pause button is top-right at x 670.
		Engine.Touch(0, 50, 1230);
		Engine.Run(0.6f);
		Assert.Equal(Vector3.zero, Body.velocity);
		Engine.Lift(0);
		Engine.Run(0.5f);
		Body.velocity = new Vector3(0, 0, 2);
		Click(50, 1230);
		Engine.Run(0.6f);
		Assert.Equal(Vector3.zero, Body.velocity);
	}
	
	[Fact]
	public void ATeleportZoneMovesThePlayerAndFadesInFromItsColour() {
		Level("Teleport");
		GameObject.Find("Teleport").GetComponent<TeleportZone>().disableControl = true;
		Tap("LeftLeg");
		Until(() => Input.state == TouchInput.MoveState.lookAround);
		Assert.Equal(30, Player.transform.position.z, 1);
		Assert.Equal(new Color(1, 1, 1).r, Overlay.color.r, 1);
		Engine.Run(0.5f);
		Assert.Equal(0, Overlay.color.a, 3);
	}
	
	[Fact]
	public void TouchingPauseStopsTimeShowsTheBoxesAndHidesTheGuidesUntilTouchedAgain() {
		Level();
		Guide guide = GameObject.Find("Guide").GetComponent<Guide>();
		guide.StartClip("run");
		Engine.Frame();
		Engine.Touch(0, 670, 1230);
		Engine.Frame();
		// normalTime keeps the scale of 1 to return to on unpause.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, PauseButton.normalTime);
		Assert.False(guide.guiTexture.enabled || guide.bg.enabled);
		Assert.Equal(PauseButton.overlayPauseColor, Overlay.color);
		Assert.True(PauseButton.mainBox.enabled && PauseButton.sideBox.enabled);
		Assert.True(PauseButton.sideBox.GetComponent<MainMenuButton>().enabled);
		// Time.time must stand still while paused.
		float paused = Time.time;
		Engine.Run(0.5f);
		Assert.Equal(paused, Time.time);
		// Lift before each new touch so it counts as a fresh press.
		Engine.Lift(0);
		Engine.Run(0.05f);
		Engine.Touch(0, 670, 1230);
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(guide.guiTexture.enabled && guide.bg.enabled);
		Assert.False(PauseButton.mainBox.enabled || PauseButton.sideBox.GetComponent<MainMenuButton>().enabled);
		Engine.Lift(0);
		Engine.Run(0.05f);
		// A touch 0.05 s after unpausing is ignored even when held 0.3 s; one made 0.3 s after
		// lifting pauses again.
		Engine.Touch(0, 670, 1230);
		Engine.Run(0.3f);
		Assert.False(PauseButton.paused);
		Engine.Lift(0);
		Engine.Run(0.3f);
		Engine.Touch(0, 670, 1230);
		Engine.Frame();
		Assert.True(PauseButton.paused);
	}
	
	[Fact]
	public void ThePauseButtonOrAClickPausesAndTheMainMenuButtonLoadsTheMenu() {
		Level();
		Tap("Pause");
		Assert.True(PauseButton.paused);
		Tap("Pause");
		Assert.False(PauseButton.paused);
		Click(670, 1230);
		Assert.True(PauseButton.paused);
		// The main menu button in the pause box; loading the menu also restores the time scale to
		// 1.
		Click(360, 500);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
	
	[Fact]
	public void AHintZoneFadesTheClipInMovesItAsideAndAnEmptyOneFadesItOut() {
		Level("Tutorial");
		Guide guide = GameObject.Find("Guide").GetComponent<Guide>();
		Tap("LeftLeg");
		Until(() => guide.state != Guide.DisplayState.off);
		// A 360-pixel clip centred on 720 by 1280: (720 - 360) / 2 = 180 and (1280 - 360) / 2 =
		// 460.
		Assert.Equal(new Rect(180, 460, 360, 360), guide.guiTexture.pixelInset);
		Assert.Equal(new Rect(0, 0, 720, 1280), guide.bg.pixelInset);
		Assert.Same(guide.runClip[0], guide.guiTexture.texture);
		// The clip advances one frame in 0.05 s.
		Engine.Run(0.05f);
		Assert.Same(guide.runClip[1], guide.guiTexture.texture);
		Engine.Run(0.5f);
		Assert.Equal(Guide.DisplayState.main, guide.state);
		Assert.Equal(Color.gray, guide.guiTexture.color);
		Assert.Equal(0.5f, guide.bg.color.a);
		Engine.Run(1.5f);
		Assert.Equal(Guide.DisplayState.side, guide.state);
		// The side spot is 180 pixels, centred across: (720 - 180) / 2 = 270, reaching up to 1090
		// + 180 = 1270.
		Assert.Equal(new Rect(270, 1090, 180, 180), guide.guiTexture.pixelInset);
		Until(() => guide.state == Guide.DisplayState.sideToOff);
		Engine.Run(0.55f);
		Assert.Equal(Guide.DisplayState.off, guide.state);
		Assert.False(guide.guiTexture.enabled || guide.bg.enabled);
		// A name with no clip behind it leaves runClip's first frame as the texture.
		guide.StartClip("nothing");
		Assert.Same(guide.runClip[0], guide.guiTexture.texture);
	}
	
	[Fact]
	public void TheLevelEndLooksAroundWaitsFadesToBlackAndLoadsItsLevelOnce() {
		Level("End");
		LoadNewLevel end = GameObject.Find("LevelEnd").GetComponent<LoadNewLevel>();
		Tap("LeftLeg");
		Until(() => Input.state == TouchInput.MoveState.lookAround);
		// The end trigger turns its collider off once it fires.
		Assert.False(end.collider.enabled);
		Assert.True(Cam.lookAroundMode);
		Engine.Run(1.5f);
		Assert.Equal(0.5f, Overlay.color.a, 1);
		Assert.Equal("End", Application.loadedLevelName);
		Engine.Run(0.55f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		
		Level("End");
		GameObject.Find("LevelEnd").GetComponent<LoadNewLevel>().levelName = "";
		Tap("LeftLeg");
		Engine.Run(5);
		Assert.Equal(1, Overlay.color.a);
		Assert.Equal("End", Application.loadedLevelName);
	}
	
	[Fact]
	public void TheEndingHidesArmsAndIconsAndRollsTheCreditsThenTheMenu() {
		Level("Ending");
		EndCredits credits = GameObject.Find("Credits").GetComponent<EndCredits>();
		FinalCutscene cut = GameObject.Find("Ending").GetComponent<FinalCutscene>();
		Tap("LeftLeg");
		Until(() => Input.state == TouchInput.MoveState.lookAround);
		Assert.True(Cam.lookAroundMode);
		Assert.False(Player.transform.FindChild("Arms").FindChild("LeftArm").FindChild("Cube").renderer.enabled);
		Assert.False(Player.transform.FindChild("Arms").FindChild("RightArm").FindChild("Cube").renderer.enabled);
		Assert.Same(cut.mat, Player.collider.material);
		Assert.False(cut.gui[0].enabled || cut.gui[1].enabled);
		Assert.False(credits.title.renderer.enabled);
		// The credits start fading in five seconds after the look-around begins.
		Engine.Run(5);
		Assert.Equal(EndCredits.CreditsState.fadeIn, credits.state);
		Assert.Equal("Made by", credits.title.text);
		Assert.Equal("First", credits.credit.text);
		Until(() => credits.currentCredit == 1);
		Assert.Equal("Thanks to", credits.title.text);
		// Between credits the title is faded out; by the next credit it is back to full black.
		Assert.Equal(0, credits.title.color.a);
		Until(() => credits.currentCredit == 2);
		Assert.Equal("Thanks to", credits.title.text);
		Assert.Equal(Color.black, credits.title.color);
		Until(() => credits.state == EndCredits.CreditsState.done);
		Assert.Equal(0, credits.title.color.a);
		// After the last credit the overlay turns black, and the menu loads a second later.
		Engine.Run(1.05f);
		Assert.Equal(Color.black, credits.overlay.color);
		Engine.Run(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
	
	[Fact]
	public void PlayOnStartRollsTheCreditsAtOnce() {
		Engine.Load("Ending");
		// Set before the first frame, so playOnStart takes effect without the player reaching the
		// ending.
		GameObject.Find("Credits").GetComponent<EndCredits>().playOnStart = true;
		Engine.Frame();
		Assert.Equal(EndCredits.CreditsState.fadeIn, GameObject.Find("Credits").GetComponent<EndCredits>().state);
	}
}
