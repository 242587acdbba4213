using UnityEngine;

/// <summary>
/// Builds in code the scenes that the engine's editor would hold: the main menu, the level, and the
/// level with one job's objects added. Missing art is a blank placeholder.
/// </summary>
public static class Scenes {
	
	/// <summary>MainMenu, or the level; the named test levels add one job's objects ahead of the player.</summary>
	public static void Load(string level) {
		if (level == "MainMenu") {
			Menu();
			return;
		}
		Level();
		switch (level) {
			case "Climb": Wall(false); break;
			case "ClimbTop": Wall(true); break;
			case "Propel": Propel(); break;
			case "Hook": CeilingHook(); break;
			case "Pole": Pole(); break;
			case "Vault": Box("ShortWall", new Vector3(0, 0.5f, 4), new Vector3(4, 1, 0.5f), "ShortWall"); break;
			case "Respawn": Respawn(); break;
			case "Teleport": Teleport(); break;
			case "Tutorial": Tutorial(); break;
			case "End": End(); break;
			case "Ending": Ending(); break;
		}
	}
	
	//---HELPERS---//
	public static GameObject Obj(string name, Transform parent, Vector3 local) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		return go;
	}
	
	/// <summary>A cube with a BoxCollider and a Renderer, placed in the world.</summary>
	public static GameObject Box(string name, Vector3 position, Vector3 scale, string tag = "Untagged", bool trigger = false) {
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		go.tag = tag;
		go.transform.position = position;
		go.transform.localScale = scale;
		go.collider.isTrigger = trigger;
		return go;
	}
	
	public static GameObject Zone(string name, Vector3 position, Vector3 size, string tag = "Untagged") {
		return Box(name, position, size, tag, true);
	}
	
	public static Renderer Shown(GameObject go, Material mat) {
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = mat;
		return r;
	}
	
	public static GUITexture Gui(string name, Transform parent, bool on = true) {
		GUITexture g = Obj(name, parent, Vector3.zero).AddComponent<GUITexture>();
		g.enabled = on;
		return g;
	}
	
	public static AudioClip Clip(string name, float length = 0.3f) {
		AudioClip c = new AudioClip();
		c.name = name;
		c.length = length;
		return c;
	}
	
	static Texture[] Frames(string name) {
		Texture a = new Texture(), b = new Texture();
		a.name = name + "_0";
		b.name = name + "_1";
		return new Texture[]{a, b};
	}
	
	static TextMesh Text(string name, Transform parent, Vector3 local) {
		GameObject go = Obj(name, parent, local);
		go.AddComponent<Renderer>();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = name;
		return t;
	}
	
	static GameObject Camera(string name, Vector3 position, Quaternion rotation, Transform parent = null) {
		GameObject go = Obj(name, parent, Vector3.zero);
		go.tag = "MainCamera";
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.AddComponent<Camera>();
		return go;
	}
	
	//---MAIN MENU---//
	/// <summary>
	/// The camera looks along +x at the rig. The level-select button sits at the centre of the screen;
	/// the back and level buttons come to the centre, above and below, once the rig has slid to z 2.
	/// </summary>
	public static MainMenu Menu() {
		Camera("Main Camera", new Vector3(-5, 0, 0), Quaternion.Euler(0, 90, 0));
		GameObject rig = new GameObject("MainMenu");
		rig.AddComponent<AudioSource>().clip = Clip("click");
		MainMenu menu = rig.AddComponent<MainMenu>();
		Gui("Overlay", rig.transform).color = Color.black;
		menu.mainMenuLocation = Vector3.zero;
		menu.levelSelectLocation = new Vector3(0, 0, 2);
		menu.touchedMat = new Material("touched");
		menu.unTouchedMat = new Material("untouched");
		menu.offMat = new Material("off");
		menu.levelSelectButton = Button("LevelSelect", rig.transform, Vector3.zero, menu.offMat);
		menu.levelToMainButton = Button("Back", rig.transform, new Vector3(0, 1, -2), menu.offMat);
		menu.levelButton = new GameObject[]{Button("Level1", rig.transform, new Vector3(0, -1, -2), menu.offMat)};
		menu.levelName = new string[]{"Level1"};
		menu.levelSelectText = new TextMesh[]{Text("Level 1", rig.transform, new Vector3(0, -1.5f, -2))};
		menu.mainToLevelTime = 1;
		menu.levelToMainTime = 1;
		menu.overlayFadeTime = 1;
		menu.levelWaitTime = 1.5f;
		return menu;
	}
	
	/// <summary>A parent holding the pressable Button cube and the Hook that lights up.</summary>
	static GameObject Button(string name, Transform rig, Vector3 local, Material off) {
		Transform holder = Obj(name, rig, local).transform;
		Shown(Obj("Hook", holder, new Vector3(-0.2f, 0, 0)), off);
		GameObject button = Box("Button", Vector3.zero, new Vector3(0.2f, 0.6f, 1.5f));
		button.transform.parent = holder;
		button.transform.localPosition = Vector3.zero;
		return button;
	}
	
	//---LEVEL---//
	/// <summary>
	/// The player stands on a long Ground facing +z at a checkpoint, with the camera rig, the screen
	/// overlay, the pause and respawn icons and the tutorial guide.
	/// </summary>
	public static GameObject Level() {
		Box("Ground", new Vector3(0, -0.5f, 100), new Vector3(40, 1, 240), "Ground");
		GameObject checkpoint = Box("Checkpoint", new Vector3(0, 0.9f, 0), new Vector3(2, 2, 1), "Checkpoint", true);
		
		GameObject player = Box("Player", new Vector3(0, 0.9f, 0), Vector3.one, "Player");
		((BoxCollider)player.collider).size = new Vector3(0.6f, 1.8f, 0.6f);
		player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		player.collider.material = new PhysicMaterial();
		
		TouchInput input = player.AddComponent<TouchInput>();
		input.keyboardControls = true;
		input.forceMultiplier = 120;
		input.maxSpeed = 6;
		input.jumpForce = 300;
		input.vaultForce = new Vector3(0, 360, 240);
		input.propelSpeed = 20;
		input.hookSwingTime = 1;
		input.turnTime = 0.5f;
		
		Transform arms = Obj("Arms", player.transform, new Vector3(0, 0.4f, 0.3f)).transform;
		Climb climb = player.AddComponent<Climb>();
		climb.wallRunForce = 6;
		climb.wallDistance = 0.5f;
		climb.climbLeapStrength = new Vector2(4, 6);
		climb.defaultPhysicMat = player.collider.material;
		climb.climbPhysicMat = new PhysicMaterial();
		climb.leftArm = Arm("LeftArm", arms, player.transform, -0.3f);
		climb.rightArm = Arm("RightArm", arms, player.transform, 0.3f);
		
		PlayerSounds sounds = player.AddComponent<PlayerSounds>();
		sounds.footstep = new AudioClip[]{Clip("step1"), Clip("step2")};
		sounds.footstepVolume = 1;
		sounds.footstepPerTouch = true;
		sounds.footstepFreq = 0.5f;
		sounds.jump = Clip("jump");
		sounds.land = Clip("land", 0.5f);
		sounds.BG = Clip("background", 60);
		sounds.bgVolume = 0.5f;
		sounds.grab = Clip("grab");
		sounds.climb = Clip("leap");
		
		TiltMove tilt = player.AddComponent<TiltMove>();
		tilt.range = 2;
		tilt.tiltLimit = 0.5f;
		tilt.speed = 5;
		tilt.baseline = 1;
		player.AddComponent<Swing>();
		player.AddComponent<Interact>();
		
		Transform head = Obj("Head", player.transform, new Vector3(0, 0.6f, 0)).transform;
		Transform focus = Obj("Focus", head, new Vector3(0, 0, 1)).transform;
		CamMove cam = Camera("Main Camera", head.position, head.rotation, head).AddComponent<CamMove>();
		cam.focus = focus;
		cam.jumpPoint = new Vector3[]{new Vector3(0, 0.3f, 1)};
		cam.jumpCamPoint = new Vector3[]{new Vector3(0, 0.1f, 0)};
		cam.jumpTime = new float[]{0.3f};
		cam.landPoint = new Vector3[]{new Vector3(0, -0.3f, 1), new Vector3(0, 0, 1)};
		cam.landCamPoint = new Vector3[]{new Vector3(0, -0.2f, 0), Vector3.zero};
		cam.landTime = new float[]{0.15f, 0.3f};
		cam.crouchPoint = new Vector3[]{new Vector3(0, -0.2f, 1)};
		cam.crouchCamPoint = new Vector3[]{new Vector3(0, -0.4f, 0)};
		cam.crouchTime = new float[]{0.2f};
		cam.climbPoint = new Vector3[]{new Vector3(0, 1, 1), new Vector3(0, 3, 4)};
		cam.climbCamPoint = new Vector3[]{new Vector3(0, 0, -0.5f), new Vector3(0, 0, -1)};
		cam.climbTime = new float[]{0.3f, 0.5f};
		cam.endClimbPoint = new Vector3[]{new Vector3(0, 0, 1)};
		cam.endClimbCamPoint = new Vector3[]{Vector3.zero};
		cam.endClimbTime = new float[]{0.5f};
		cam.hookPoint = new Vector3[]{new Vector3(0, 0, 1)};
		cam.hookCamPoint = new Vector3[]{Vector3.zero};
		cam.hookTime = new float[]{0.3f};
		cam.climbLookVariance = new Vector3(1, 1, 0);
		cam.lookMin = new Vector2(-0.5f, -0.5f);
		cam.lookMax = new Vector2(0.5f, 0.5f);
		cam.focusLookMin = new Vector2(-1, -1);
		cam.focusLookMax = new Vector2(1, 1);
		cam.tolerance = 0.01f;
		
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<AudioSource>().clip = Clip("click");
		GUITexture overlay = Gui("Overlay", gui.transform);
		overlay.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		PlayerRespawn respawn = player.AddComponent<PlayerRespawn>();
		respawn.respawnPoint = checkpoint.transform;
		respawn.screenOverlay = overlay;
		
		Guide guide = Gui("Guide", gui.transform, false).gameObject.AddComponent<Guide>();
		guide.bg = Gui("GuideBG", gui.transform, false);
		guide.bg.color = new Color(0, 0, 0, 0.5f);
		guide.runClip = Frames("run");
		guide.jumpClip = Frames("jump");
		guide.grabClip = Frames("grab");
		guide.leapClip = Frames("leap");
		guide.tapClip = Frames("tap");
		guide.doubleTapClip = Frames("doubleTap");
		guide.tiltClip = Frames("tilt");
		guide.fadeInTime = 0.5f;
		guide.fadeOutTime = 0.5f;
		guide.waitToMoveTime = 1;
		guide.moveTime = 0.5f;
		
		Pause pause = Gui("PauseButton", gui.transform).gameObject.AddComponent<Pause>();
		pause.guide = new GUITexture[]{guide.guiTexture, guide.bg};
		pause.overlay = overlay;
		pause.overlayPauseColor = new Color(0, 0, 0, 0.5f);
		pause.mainBox = Gui("MainBox", pause.transform, false);
		pause.sideBox = Gui("SideBox", pause.transform, false);
		pause.sideBox.gameObject.AddComponent<MainMenuButton>().pauseBTN = pause;
		Gui("RespawnButton", gui.transform).gameObject.AddComponent<RespawnButton>().pauseBTN = pause;
		return player;
	}
	
	/// <summary>An arm with its Cube, and its elbow beside it under Arms.</summary>
	static Arm Arm(string name, Transform arms, Transform player, float side) {
		GameObject go = Obj(name, arms, new Vector3(side, 0, 0));
		Shown(Obj("Cube", go.transform, Vector3.zero), new Material("arm"));
		Arm arm = go.AddComponent<Arm>();
		arm.elbow = Obj(name + "Elbow", arms, new Vector3(side, -0.3f, -0.2f)).transform;
		arm.player = player;
		arm.grabTime = 0.25f;
		arm.swingTime = 0.25f;
		return arm;
	}
	
	//---JOB OBJECTS---//
	/// <summary>
	/// A Wall at z 5.5 with a Ground top at 4.5 to 5, and a hook tagged Interactable at 4.2 high, lit from a
	/// zone in front that holds the climbing camera too. A top hook tops out over the wall.
	/// </summary>
	public static WallHook Wall(bool top) {
		Box("Wall", new Vector3(0, 2.25f, 6), new Vector3(6, 4.5f, 1), "Wall");
		Box("WallTop", new Vector3(0, 4.75f, 6), new Vector3(6, 0.5f, 1), "Ground");
		GameObject go = Zone("Hook", new Vector3(0.3f, 4.2f, 5.4f), new Vector3(0.3f, 0.3f, 0.2f), "Interactable");
		WallHook hook = go.AddComponent<WallHook>();
		hook.displayObject = Obj("Display", go.transform, Vector3.zero);
		Shown(hook.displayObject, new Material("hookOff"));
		hook.onMat = new Material("hookOn");
		hook.usedMat = new Material("hookUsed");
		hook.handhold = Obj("Handhold", go.transform, new Vector3(0, -0.5f, -1)).transform;
		hook.top = top;
		hook.endClimbPoints = new Transform[]{Obj("Up", null, new Vector3(0.3f, 6.5f, 5)).transform, Obj("Over", null, new Vector3(0.3f, 6.5f, 6.2f)).transform};
		hook.endClimbTime = new float[]{0.5f, 0.5f};
		Zone("HookZone", new Vector3(0.5f, 2.5f, 4.6f), new Vector3(3, 5, 2.3f)).AddComponent<InteractableEnableZone>().target = hook;
		return hook;
	}
	
	/// <summary>A block at z 6 lit from z 2.5, sending the player to a waypoint at z 8, 2.5 high.</summary>
	public static PropelBlock Propel() {
		PropelBlock block = Obj("PropelBlock", null, new Vector3(0, 1, 6)).AddComponent<PropelBlock>();
		block.displayObj = Obj("Display", block.transform, Vector3.zero);
		Shown(block.displayObj, new Material("blockOff"));
		block.onMat = new Material("blockOn");
		block.usedMat = new Material("blockUsed");
		block.waypoint = Obj("Waypoint", null, new Vector3(0, 2.5f, 8)).transform;
		block.propelForce = new Vector3(0, 4, 6);
		Zone("PropelZone", new Vector3(0, 1, 4), new Vector3(3, 3, 3)).AddComponent<InteractableEnableZone>().target = block;
		return block;
	}
	
	/// <summary>A hook 3 high at z 6, lit from z 2.5, swinging the player to a waypoint at z 9 with a turn to the right.</summary>
	public static CeilingHook CeilingHook() {
		CeilingHook hook = Obj("CeilingHook", null, new Vector3(0, 3, 6)).AddComponent<CeilingHook>();
		hook.displayObj = new Transform[]{Shown(Obj("Display", hook.transform, Vector3.zero), new Material("ceilingOff")).transform};
		hook.onMat = new Material("ceilingOn");
		hook.usedMat = new Material("ceilingUsed");
		hook.fulcrum = Obj("Fulcrum", hook.transform, Vector3.zero).transform;
		hook.handhold = Obj("Handhold", hook.transform, new Vector3(0, -0.3f, 0)).transform;
		hook.waypoint = Obj("Waypoint", null, new Vector3(0, 2, 9)).transform;
		hook.turn = 1;
		hook.jumpForce = new Vector3(0, 3, 5);
		Zone("HookZone", new Vector3(0, 1, 4), new Vector3(3, 3, 3)).AddComponent<InteractableEnableZone>().target = hook;
		return hook;
	}
	
	/// <summary>A pole 3 high at z 6 in a trigger tagged Swing from z 3.</summary>
	public static SwingPole Pole() {
		GameObject pole = Box("Pole", new Vector3(0, 3, 6), new Vector3(4, 0.1f, 0.1f));
		pole.renderer.sharedMaterial = new Material("poleOff");
		SwingPole swing = Zone("SwingZone", new Vector3(0, 1.5f, 4.5f), new Vector3(3, 3, 3), "Swing").AddComponent<SwingPole>();
		swing.displayObject = pole;
		swing.onMat = new Material("poleOn");
		return swing;
	}
	
	/// <summary>A second checkpoint at z 4, turned to face +x, and a Respawn trigger at z 8.</summary>
	public static void Respawn() {
		Zone("Checkpoint2", new Vector3(0, 0.9f, 4), new Vector3(2, 2, 1), "Checkpoint").transform.rotation = Quaternion.Euler(0, 90, 0);
		Zone("Pit", new Vector3(0, 0.9f, 8), new Vector3(4, 2, 1), "Respawn");
	}
	
	/// <summary>A zone at z 4 that sends the player to z 30, the screen fading in from white.</summary>
	public static TeleportZone Teleport() {
		TeleportZone zone = Zone("Teleport", new Vector3(0, 0.9f, 4), new Vector3(4, 2, 1)).AddComponent<TeleportZone>();
		zone.target = Obj("Target", null, new Vector3(5, 0.9f, 30)).transform;
		zone.screenColor = new Color(1, 1, 1);
		return zone;
	}
	
	/// <summary>A hint zone at z 3 that starts the run clip, and one at z 8 with no clip that ends it.</summary>
	public static void Tutorial() {
		Guide guide = GameObject.Find("Guide").GetComponent<Guide>();
		TutorialZone run = Zone("RunHint", new Vector3(0, 0.9f, 3), new Vector3(4, 2, 1)).AddComponent<TutorialZone>();
		run.guide = guide;
		run.clipName = "run";
		Zone("EndHint", new Vector3(0, 0.9f, 8), new Vector3(4, 2, 1)).AddComponent<TutorialZone>().guide = guide;
	}
	
	/// <summary>The level's end at z 4: look around, then after a second fade out and load MainMenu.</summary>
	public static LoadNewLevel End() {
		LoadNewLevel end = Zone("LevelEnd", new Vector3(0, 0.9f, 4), new Vector3(4, 2, 1)).AddComponent<LoadNewLevel>();
		end.levelName = "MainMenu";
		end.lookAround = true;
		end.waitTime = 1;
		end.overlay = GameObject.Find("Overlay").GetComponent<GUITexture>();
		return end;
	}
	
	/// <summary>The ending at z 4, rolling three credits under two titles, then back to MainMenu.</summary>
	public static EndCredits Ending() {
		FinalCutscene cut = Zone("Ending", new Vector3(0, 0.9f, 4), new Vector3(4, 2, 1)).AddComponent<FinalCutscene>();
		cut.mat = new PhysicMaterial();
		cut.gui = new GUITexture[]{GameObject.Find("PauseButton").GetComponent<GUITexture>(), GameObject.Find("RespawnButton").GetComponent<GUITexture>()};
		EndCredits credits = new GameObject("Credits").AddComponent<EndCredits>();
		cut.credits = credits;
		credits.title = Text("Title", credits.transform, Vector3.up);
		credits.credit = Text("Credit", credits.transform, Vector3.zero);
		credits.titleText = new string[]{"Made by", "Thanks to"};
		credits.creditText = new string[]{"First", "Second", "Third"};
		credits.currentTitleState = new EndCredits.TitleState[]{EndCredits.TitleState.fadeBoth, EndCredits.TitleState.fadeIn, EndCredits.TitleState.fadeOut};
		credits.fadeTime = 0.5f;
		credits.hereTime = new float[]{1, 1, 1};
		credits.goneTime = new float[]{0.5f, 0.5f, 0.5f};
		credits.overlay = GameObject.Find("Overlay").GetComponent<GUITexture>();
		credits.overlayFadeTime = 1;
		credits.finalWaitTime = 2;
		return credits;
	}
}
