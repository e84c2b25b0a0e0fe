/*
 * Builds the game's two scenes in code and drives them one frame at a time from text input.
 * Register hands the MainMenu and Island builders to Engine, which runs one when a requested load
 * is served at the start of the next Engine.Step. Make, Named, Body, Drop and Camera create
 * objects, assets and prefabs, and the builders then fill in the public tuning fields of the
 * game's scripts. Main resets the engine's static state and reads one step per input line. After
 * each line it prints the positions of the objects tagged PlayerObject and Balloon, plus what was
 * drawn through GUI.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The two levels, built in code as the engine would load them from its scene files.
/// </summary>
public static class Levels
{
	/// <summary>
	/// These names must match the ones passed to Application.LoadLevel, including the menu script's
	/// level field; an unregistered name logs an error and leaves the current scene in place.
	/// </summary>
	public static void Register()
	{
		Engine.AddLevel("Main Menu", MainMenu);
		Engine.AddLevel("Island", Island);
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine's list, so it belongs to the loaded
	/// scene at once, unless its root is a prefab, as with the arrow's Charge child.
	/// </summary>
	public static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.parent = parent;
		// The position is given in world space and converted into the parent's local space: the
		// Knockback Point at (5.5, 3) under the bat at (6, 3) with scale 1.5 gets local (-0.5 /
		// 1.5, 0) ≈ (-0.33, 0, 0).
		obj.transform.position = new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>
	/// A bare asset that carries only a name; GUI.Label and GUI.Button record this name in
	/// Engine.Drawn, so it is what the status line shows for drawn images.
	/// </summary>
	static T Named<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	/// <summary>The main camera at (x, y) with its fade child.</summary>
	public static GameObject Camera(float x, float y)
	{
		GameObject camera = Make("Main Camera", x, y, null, "MainCamera");
		camera.transform.position = new Vector3(x, y, -10);
		camera.AddComponent<Camera>();
		// The fade child is made at the camera's (x, y) but at z 0, so its local offset from the
		// camera at z -10 is (0, 0, 10).
		GameObject fade = Make("Fade", x, y, camera.transform);
		fade.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		fade.AddComponent<FadeObject>();
		return camera;
	}

	static void MainMenu()
	{
		Camera(0, 0);
		GameObject menu = Make("Menu", 0, 0);
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		script.level = "Island";
		script.levelLoadWait = 1f;
		// Engine.Prefab keeps the template out of the scene, so its components get no Start or
		// per-frame messages; only clones made by Instantiate take part.
		script.skyBlockPrefab = Engine.Prefab("Sky Block");
		script.skyBlockPrefab.AddComponent<SpriteRenderer>();
		script.topY = 10f;
		script.bottomY = -10f;
		script.speed = 2f;
		script.startGameButton = Named<Texture2D>("start button");
		script.buttonSize = 100f;
		script.buttonViewportPos = new Vector2(0.4f, 0.6f);
		for (int i = 0; i < 3; i++)
		{
			Make("Sky Block", 0.6f, -5f + 7f * i, menu.transform).AddComponent<SpriteRenderer>();
		}
	}

	static GameObject Body(GameObject obj, bool kinematic)
	{
		obj.AddComponent<SpriteRenderer>();
		obj.AddComponent<Rigidbody2D>().isKinematic = kinematic;
		return obj;
	}

	static GameObject Drop(string name, bool heart)
	{
		GameObject drop = Engine.Prefab(name);
		drop.AddComponent<SpriteRenderer>();
		drop.AddComponent<CircleCollider2D>().isTrigger = true;
		Drop script = drop.AddComponent<Drop>();
		script.isHeartDrop = heart;
		script.arrowRefillAmount = 3;
		script.speed = 4f;
		script.distanceToPlayerForAttraction = 4f;
		return drop;
	}

	static void Island()
	{
		GameObject camera = Camera(0, 7);
		camera.GetComponent<Camera>().orthographicSize = 10f;
		NormalCamera normal = camera.AddComponent<NormalCamera>();
		normal.speed = 5f;
		normal.topViewportLimitY = 0.7f;
		normal.bottomViewportLimitY = 0.15f;
		normal.viewportLimitX = 0.3f;
		normal.cameraZoom = 10f;
		normal.zoomDuration = 1f;
		HotAirBalloonCamera balloonCamera = camera.AddComponent<HotAirBalloonCamera>();
		// Only the normal camera script runs at first: a disabled behaviour gets no Start or
		// per-frame messages until enabled is set to true.
		balloonCamera.enabled = false;
		balloonCamera.cameraZoom = 14f;
		balloonCamera.zoomDuration = 1f;
		balloonCamera.chaseSpeed = 1.5f;
		balloonCamera.stopSpeed = 2f;
		balloonCamera.viewportLimitX = 0.3f;
		balloonCamera.viewporLimitY = 0.3f;
		camera.AddComponent<CameraChangeLocation>();
		camera.AddComponent<Rigidbody2D>();

		GameObject sound = Make("Sound", 0, 0, null, "audio");
		sound.AddComponent<AudioSource>();
		Make("Enemy Sound", 0, 0, null, "enemyaudio").AddComponent<AudioSource>();
		foreach (string music in new[] { "Island Music Player", "Great Sky Music Player" })
		{
			AudioSource musicPlayer = Make(music, 0, 0).AddComponent<AudioSource>();
			musicPlayer.clip = Named<AudioClip>(music);
			musicPlayer.enabled = false;
		}

		// A 40 × 1 box centred at y -0.5 spans x -20 to 20 and y -1 to 0, so the player made at y
		// 0.5 starts above its top edge.
		GameObject ground = Make("Ground", 0, -0.5f);
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);
		Make("Respawn Point", 0, 1, null, "RespawnPoint").AddComponent<BoxCollider2D>().isTrigger = true;

		GameObject player = Body(Make("Player", 0, 0.5f, null, "PlayerObject"), false);
		PlayerControls controls = player.AddComponent<PlayerControls>();
		// These key names are the tokens of an input line, matched ignoring case; for example, 'd
		// space *10' holds D and Space for ten steps.
		controls.jump = KeyCode.Space;
		controls.left = KeyCode.A;
		controls.right = KeyCode.D;
		controls.down = KeyCode.S;
		controls.shoot = KeyCode.Mouse0;
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.groundSFX = new[] { Named<AudioClip>("step") };
		movement.jumpSFX = new[] { Named<AudioClip>("jump") };
		movement.maxHorizontalSpeed = 6f;
		movement.accelerationDuration = 0.3f;
		movement.stopSpeed = 1f;
		movement.stopDuration = 0.2f;
		movement.hardTurnStopSpeed = 40f;
		movement.hardTurnNewMovementLerp = 0.3f;
		movement.maxAirHorizontalSpeed = 6f;
		movement.airAcceleration = 20f;
		movement.airAccelerationOppositeDirectionFactor = 1.5f;
		movement.slowGravityVelocity = 2f;
		movement.initialJumpForce = 10f;
		movement.distanceToFloor = new Vector3(0, -0.6f, 0);
		movement.additionalForce = 20f;
		movement.maxAdditionalForce = 4f;
		movement.gravity = 30f;
		movement.lightGravity = 15f;
		movement.jumpAnimationDuration = 0.3f;

		PlayerBow bow = player.AddComponent<PlayerBow>();
		bow.secondaryAudioPlayer = sound;
		bow.arrowHolder = Make("Arrows", 0, 0);
		bow.playerArm = Make("Arm", 0, 1f, player.transform);
		bow.playerArm.SetActive(false);
		bow.normalPlayer = Named<RuntimeAnimatorController>("player");
		bow.armlessPlayer = Named<RuntimeAnimatorController>("armless player");
		bow.MaxArrows = 10;
		bow.PlayerArrows = 10;
		bow.arrowGUI = Named<Texture2D>("arrow");
		bow.guiScreenDrawPos = new Vector2(150, 20);
		bow.guiSize = 32f;
		bow.textScreenDrawPos = new Vector2(100, 20);
		bow.fontSize = 20;
		bow.arrowLocalPos = new Vector3(0, 0.5f, 0);
		bow.minArrowForce = 500f;
		bow.maxArrowForce = 1000f;
		bow.powerShotArrowForce = 1500f;
		bow.chargeDuration = 1f;
		bow.minPowerShotLerp = 0.4f;
		bow.maxPowerShotLerp = 0.6f;
		bow.chargeMinTransparency = 0.2f;
		bow.chargeMaxTransparency = 1f;
		bow.chargeMinScale = new Vector3(0.5f, 0.5f, 1);
		bow.chargeMaxScale = Vector3.one;
		bow.arrowPrefab = Body(Engine.Prefab("Arrow"), true);
		CircleCollider2D arrowCollider = bow.arrowPrefab.AddComponent<CircleCollider2D>();
		arrowCollider.isTrigger = true;
		arrowCollider.radius = 0.25f;
		arrowCollider.enabled = false;
		bow.arrowPrefab.AddComponent<TrailRenderer>().enabled = false;
		Arrow arrow = bow.arrowPrefab.AddComponent<Arrow>();
		// Engine.Clone copies components with MemberwiseClone, so every arrow clone's Arrow script
		// also starts disabled until enabled is set to true.
		arrow.enabled = false;
		arrow.normalDamage = 1;
		arrow.PowerDamage = 2;
		Make("Charge", 0, 0, bow.arrowPrefab.transform).AddComponent<SpriteRenderer>();

		PlayerHealth health = player.AddComponent<PlayerHealth>();
		health.maxPlayerHearts = 3;
		health.playerHearts = 3;
		health.heartSize = 32f;
		health.heartScreenStartPos = new Vector2(10, 10);
		health.distanceBetweenHearts = 36f;
		health.heart = Named<Texture2D>("heart");
		health.emptyHeart = Named<Texture2D>("empty heart");
		health.invunerableDuration = 1f;
		health.death = Named<RuntimeAnimatorController>("death");

		PlayerRespawn respawn = player.AddComponent<PlayerRespawn>();
		respawn.secondaryAudioPlayer = sound;
		respawn.respawnDamage = 1;
		respawn.respawnLocationDelay = 0.5f;
		respawn.respawnViewportY = -0.1f;
		respawn.respawnDiff = new Vector3(0, 1, 0);
		respawn.respawnWait = 1f;
		respawn.reviveWait = 2f;
		respawn.balloonReviveDiff = new Vector3(0, 3, 0);
		respawn.balloonStartPos = new Vector3(-6, 1.5f, 0);
		respawn.normalAnim = bow.normalPlayer;
		player.AddComponent<PlayerStickToBalloon>().enabled = false;
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		player.AddComponent<BoxCollider2D>();

		GameObject bat = Make("Bat", 6, 3, null, "Enemy");
		bat.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		bat.AddComponent<SpriteRenderer>();
		bat.AddComponent<Animator>();
		bat.AddComponent<PolygonCollider2D>();
		Make("Knockback Point", 5.5f, 3, bat.transform);
		BatBehavior batBehavior = bat.AddComponent<BatBehavior>();
		batBehavior.health = 3;
		batBehavior.speed = 1f;
		batBehavior.distance = 0.5f;
		batBehavior.knockbackDistance = 0.5f;
		batBehavior.knockbackSpeed = 5f;
		batBehavior.timeBetweenAttacks = new[] { 2f, 4f };
		batBehavior.animationActivateTime = 0.5f;
		batBehavior.attackAmount = 3;
		batBehavior.timeBetweenDarkBalls = 0.3f;
		batBehavior.darkBallSpeed = 4f;
		batBehavior.postAttackPauseDuration = 1f;
		batBehavior.darkBallPrefab = Body(Engine.Prefab("Dark Ball"), false);
		batBehavior.darkBallPrefab.AddComponent<AudioSource>();
		batBehavior.darkBallPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
		batBehavior.darkBallPrefab.AddComponent<DarkBall>().damage = 1;
		DropSpawner drops = bat.AddComponent<DropSpawner>();
		drops.chance = 2;
		drops.heartDropPrefab = Drop("Heart Drop", true);
		drops.arrowDropPrefab = Drop("Arrow Drop", false);

		// Starts at (-6, 1.5), the same point as respawn.balloonStartPos above.
		GameObject balloon = Body(Make("Balloon", -6, 1.5f, null, "Balloon"), true);
		balloon.AddComponent<PolygonCollider2D>().enabled = false;
		balloon.AddComponent<AudioSource>();
		// The entrance sits at world (-6, 1), which is local (0, -0.5, 0) under the balloon.
		GameObject entrance = Make("Entrance", -6, 1, balloon.transform);
		entrance.AddComponent<BoxCollider2D>().isTrigger = true;
		entrance.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
		HotAirBalloonEntrance boards = entrance.AddComponent<HotAirBalloonEntrance>();
		boards.player = player;
		boards.entranceLocalPos = new Vector3(0, 0.5f, 0);
		GameObject flame = Make("Flame", -6, 2.5f, balloon.transform);
		flame.AddComponent<AudioSource>();
		flame.AddComponent<HotAirBalloonFlameSound>();
		HotAirBalloonMovement flight = balloon.AddComponent<HotAirBalloonMovement>();
		flight.enabled = false;
		flight.distanceToFloor = new Vector3(0, -1.6f, 0);
		flight.exitPos = new Vector3(2, -1, 0);
		flight.returnToNormalRotationDuration = 0.5f;
		flight.elevateChangeDirectionMinVelocity = 0.5f;
		flight.elevateSpeed = 3f;
		flight.elevateDuration = 0.5f;
		flight.shiftSpeed = 3f;
		flight.shiftRotation = 10f;
		flight.shiftDuration = 0.5f;
		flight.breakDuration = 0.5f;
		flight.hardTurnNewLerp = 0.3f;
		flight.hardTurnDuration = 0.5f;
		flight.flame = flame;
		flight.flameSizes = new[] { 0.5f, 0.75f, 1f };
		HotAirBalloonOscilation bob = balloon.AddComponent<HotAirBalloonOscilation>();
		bob.enabled = false;
		bob.oscilationDuration = 1f;
		bob.distance = 0.3f;
	}
}

/// <summary>
/// Plays the engine's part: each line of standard input is one step (key names held, @x,y moves the mouse,
/// *N repeats the step N frames); after each line one status line is printed.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// Engine keeps its objects, levels and input in static fields, and Register only appends
		// levels; without Reset a second run would register duplicates, and level lookups use the
		// first match.
		Engine.Reset();
		Levels.Register();
		// This only records the request; the menu is built at the start of the first Engine.Step,
		// so no scene objects exist before the first input line is read.
		Application.LoadLevel("Main Menu");
		int frame = 0;
		string line;
		// Runs until end of input; an empty line still runs one step with no keys held.
		while ((line = Console.ReadLine()) != null)
		{
			// Keys are held only for the steps of their own line; a key named on two consecutive
			// lines stays held, so Input.GetKeyDown does not fire again on the second.
			List<KeyCode> keys = new List<KeyCode>();
			int repeat = 1;
			foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				KeyCode key;
				if (token[0] == '@')
				{
					// '@400,300' moves the mouse to (400, 300), and it stays there for later
					// lines; y counts up from the bottom, because GUI.Button tests 600 minus y. A
					// malformed number or a missing y throws and ends the program.
					float[] xy = token.Substring(1).Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					Engine.MousePosition = new Vector3(xy[0], xy[1], 0);
				}
				else if (token[0] == '*')
				{
					// The last '*N' on a line wins; an N of 0 or less runs no step but still
					// prints a status line.
					repeat = int.Parse(token.Substring(1));
				}
				else if (Enum.TryParse(token, true, out key))
				{
					keys.Add(key);
				}
				else
				{
					// An unknown token is reported on standard error and skipped; the rest of the
					// line still runs.
					Console.Error.WriteLine("Unknown key: " + token);
				}
			}
			// frame counts steps, not lines: after a first line of '*10' the status line shows
			// frame 10.
			for (int i = 0; i < repeat; i++, frame++)
			{
				Engine.Step(keys.ToArray());
			}
			// Only active scene objects are searched, so in the menu, or when the tagged object is
			// inactive or destroyed, '-' is printed instead.
			GameObject player = GameObject.FindGameObjectWithTag("PlayerObject");
			GameObject balloon = GameObject.FindGameObjectWithTag("Balloon");
			// Drawn holds only what the last step's OnGUI drew, because Step clears it before
			// sending OnGUI; positions print with two decimals, e.g. (0.00, 0.50, 0.00).
			Console.WriteLine("frame " + frame + " | " + Application.loadedLevelName +
				" | player " + (player == null ? "-" : player.transform.position.ToString()) +
				" | balloon " + (balloon == null ? "-" : balloon.transform.position.ToString()) +
				" | drawn: " + string.Join(", ", Engine.Drawn));
		}
	}
}
