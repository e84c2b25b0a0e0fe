/*
 * Flies the Island scene's hot-air balloon through boarding, climbing, idle bobbing, steering,
 * landing, walls, pickups and the Great Sky and level-end triggers, checking positions and which
 * scripts are on after set frame counts. Most tests begin with board, which starts from
 * Scene.IslandWithoutBat, keeps the returned bat and leaves the player aboard. Because balloon and
 * flight are looked up on every read, they follow the scene now loaded.
 */
using UnityEngine;
using Xunit;

public class BalloonTests
{
	static GameObject balloon { get { return GameObject.FindGameObjectWithTag("Balloon"); } }
	static HotAirBalloonMovement flight { get { return balloon.GetComponent<HotAirBalloonMovement>(); } }
	/// <summary>
	/// Set only by board; the hitbox test takes its drop and dark-ball prefabs from it, so that
	/// test must board first.
	/// </summary>
	static BatBehavior bat;

	/// <summary>Walks into the entrance boards and jumps, then rises for riseFrames.</summary>
	static void board(int riseFrames)
	{
		bat = Scene.IslandWithoutBat();
		Scene.Player.transform.position = new Vector3(-6.5f, 0.5f, 0);
		Scene.Run(3);
		// Space is down for one frame and up for the next, then held for riseFrames more; board(0)
		// stops with the player just aboard.
		Engine.Step(KeyCode.Space);
		Engine.Step();
		Scene.Run(riseFrames, KeyCode.Space);
	}

	static GameObject at(string name, Vector3 position, string tag = "Untagged")
	{
		// A 1 x 1 trigger box; tests that want a solid piece turn isTrigger off afterwards.
		GameObject obj = Levels.Make(name, position.x, position.y, null, tag);
		obj.AddComponent<BoxCollider2D>().isTrigger = true;
		return obj;
	}

	[Fact]
	public void BoardRiseBobShiftLandAndGetOff()
	{
		board(0);
		Transform player = Scene.Player.transform;
		Assert.Same(balloon.transform, player.parent);
		Assert.False(balloon.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.False(Camera.main.GetComponent<NormalCamera>().enabled);
		Assert.True(Camera.main.GetComponent<HotAirBalloonCamera>().enabled);

		float cameraY = Camera.main.transform.position.y;
		Scene.Run(50, KeyCode.Space);
		Assert.True(balloon.transform.position.y > 3.5f);
		Assert.Equal(balloon.transform.position + new Vector3(0, 0.5f, 0), player.position);
		Assert.Equal(1f, flight.flame.transform.localScale.x);
		Assert.Equal(1f, flight.flame.audio.volume);
		Assert.Equal(14f, Camera.main.orthographicSize, 3);
		Assert.True(Camera.main.transform.position.y > cameraY + 1f);

		Scene.Run(60);
		Assert.True(balloon.GetComponent<HotAirBalloonOscilation>().enabled && !flight.enabled);
		float low = float.MaxValue, high = float.MinValue;
		// Clamp(low, MinValue, y) is min(low, y) and Clamp(high, y, MaxValue) is max(high, y), so
		// high - low is the bob's full swing over 110 frames.
		for (int i = 0; i < 110; i++)
		{
			Engine.Step();
			low = Mathf.Clamp(low, float.MinValue, balloon.transform.position.y);
			high = Mathf.Clamp(high, balloon.transform.position.y, float.MaxValue);
		}
		Assert.Equal(0.3f, high - low, 2);
		// One D frame hands control back to flight; 30 more tilt the balloon to 350 degrees, 10
		// degrees clockwise.
		Engine.Step(KeyCode.D);
		Assert.True(flight.enabled);
		float x = balloon.transform.position.x;
		Scene.Run(30, KeyCode.D);
		Assert.True(balloon.transform.position.x > x + 0.5f);
		Assert.Equal(350f, balloon.transform.eulerAngles.z, 1);
		Scene.Run(3, KeyCode.A);
		Assert.InRange(balloon.rigidbody2D.velocity.x, 0.1f, 2.9f);
		Assert.True(balloon.transform.eulerAngles.z > 350f);
		Scene.Run(40);
		Assert.True(balloon.GetComponent<HotAirBalloonOscilation>().enabled && !flight.enabled);
		Scene.Run(30, KeyCode.A);
		// The camera moves through its own Rigidbody2D, so its velocity shows it following the
		// balloon's leftward drift.
		Engine.Step();
		Assert.True(Camera.main.rigidbody2D.velocity.x < -1f);

		// Flame scale and volume fall to 0.5 and 0.3 while S is held; a plain frame and a fresh S
		// press then put the player at exitPos from the balloon and undo the boarding changes.
		Scene.Run(200, KeyCode.S);
		Assert.Equal(0.5f, flight.flame.transform.localScale.x);
		Assert.Equal(0.3f, flight.flame.audio.volume);
		Engine.Step();
		Engine.Step(KeyCode.S);
		Assert.Null(player.parent);
		Assert.Equal(balloon.transform.position + flight.exitPos, player.position);
		Assert.True(Camera.main.GetComponent<NormalCamera>().enabled);
		Assert.True(balloon.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.Equal(0f, balloon.transform.eulerAngles.z);
	}

	[Fact]
	public void EntranceSetToForceEnterBoardsThePlayerWithoutAJump()
	{
		Scene.Load("Island");
		balloon.transform.GetChild(0).GetComponent<HotAirBalloonEntrance>().forceEnterOnStart = true;
		Scene.Run(10);
		Assert.Same(balloon.transform, Scene.Player.transform.parent);
		Assert.True(flight.enabled && Scene.Player.GetComponent<PlayerStickToBalloon>().enabled);
	}

	[Fact]
	public void BalloonColliderStopsDriftAndTheCameraUntilLeft()
	{
		board(30);
		Scene.Run(20, KeyCode.D);
		// The wall's 1 x 1 box starts 0.4 right of the balloon's centre, so it overlaps any
		// balloon box wider than 0.8.
		GameObject wall = at("Cloud Wall", balloon.transform.position + new Vector3(0.9f, 0, 0), "BalloonCollider");
		wall.GetComponent<BoxCollider2D>().isTrigger = false;
		Scene.Run(3);
		Assert.True(flight.IsColliding);
		Assert.Equal(0f, balloon.rigidbody2D.velocity.x);
		Assert.False(Camera.main.GetComponent<HotAirBalloonCamera>().enabled);
		// With no overlap left, the physics step sends the exit message, which undoes the stop
		// within 2 frames.
		wall.transform.position = new Vector3(50, 0, 0);
		Scene.Run(2);
		Assert.False(flight.IsColliding);
		Assert.True(Camera.main.GetComponent<HotAirBalloonCamera>().enabled);
	}

	[Fact]
	public void BalloonHitboxTakesDarkBallsAndPickups()
	{
		board(30);
		GameObject hitbox = at("Hitbox", balloon.transform.position, "hitbox");
		hitbox.transform.parent = balloon.transform;
		PlayerBow bow = Scene.Player.GetComponent<PlayerBow>();
		bow.PlayerArrows = 1;
		Object.Instantiate(bat.GetComponent<DropSpawner>().arrowDropPrefab, balloon.transform.position, Quaternion.identity);
		GameObject ball = Object.Instantiate(bat.darkBallPrefab, balloon.transform.position + new Vector3(2, 0, 0), Quaternion.identity) as GameObject;
		ball.GetComponent<DarkBall>().SetDirection(new Vector3(-5, 0, 0));
		Scene.Run(30);
		// Arrows go from 1 to 4, so the drop taken through the hitbox gives 3; ball == null means
		// the ball was destroyed.
		Assert.Equal(4, bow.PlayerArrows);
		Assert.Equal(2, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.True(ball == null);
	}

	[Fact]
	public void GreatSkyStartClosesTheWayBackAndLiftsTheLimits()
	{
		board(20);
		GameObject wall = Levels.Make("Late Wall", 0, 0);
		wall.SetActive(false);
		// Both limits are switched on first so the single step below can show Great Sky Start
		// clearing them.
		Camera.main.GetComponent<HotAirBalloonCamera>().forceNoZoom = true;
		flight.ForceOnlyUp = true;
		GreatSkyStart start = at("Great Sky Start", balloon.transform.position).AddComponent<GreatSkyStart>();
		start.lateWall = wall;
		Engine.Step(KeyCode.Space);
		Assert.True(wall.activeInHierarchy);
		Assert.False(Camera.main.GetComponent<HotAirBalloonCamera>().forceNoZoom || flight.ForceOnlyUp || start.enabled);
		AudioSource music = GameObject.Find("Great Sky Music Player").audio;
		Assert.True(music.enabled && music.isPlaying);
	}

	static SpriteRenderer sprite(string name, bool enabled)
	{
		SpriteRenderer renderer = Levels.Make(name, 0, 0).AddComponent<SpriteRenderer>();
		renderer.enabled = enabled;
		return renderer;
	}

	[Fact]
	public void GreatSkyEndStopsTheBalloonAndShowsWhatIsMissingUntilAClick()
	{
		board(20);
		// A 4 x 1 barrier at x -6, centred 1.2 above the balloon, across its way up.
		GameObject barrier = Levels.Make("End Check", -6, balloon.transform.position.y + 1.2f);
		barrier.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
		GreatSkyEndCheck check = barrier.AddComponent<GreatSkyEndCheck>();
		// Both people start hidden, so the first stop shows boxes[0]; with both shown, the second
		// stop shows boxes[1].
		check.boxes = new[] { new Sprite { name = "people" }, new Sprite { name = "upgrades" } };
		check.spriteDrawer = sprite("Box", false).gameObject;
		check.balloonOldMan = sprite("Old Man", false).gameObject;
		check.balloonGirl = sprite("Girl", false).gameObject;
		check.heartUpgrade = Levels.Make("Heart Chest", 0, 0);
		IsleOfGreatHeartChest hearts = check.heartUpgrade.AddComponent<IsleOfGreatHeartChest>();
		check.arrowUpgrade = Levels.Make("Arrow Chest", 0, 0);
		IsleOfGreatCapacitychest arrows = check.arrowUpgrade.AddComponent<IsleOfGreatCapacitychest>();
		SpriteRenderer box = check.spriteDrawer.GetComponent<SpriteRenderer>();

		Scene.Run(20, KeyCode.Space);
		Assert.False(flight.enabled || Scene.Player.GetComponent<PlayerBow>().enabled);
		Assert.True(box.enabled);
		Assert.Equal("people", box.sprite.name);
		float y = balloon.transform.position.y;
		// A click frees the balloon and the bow, and the balloon ends exactly 1 above where it was
		// held.
		Engine.Step(KeyCode.Mouse0);
		Assert.False(box.enabled);
		Assert.True(flight.enabled && Scene.Player.GetComponent<PlayerBow>().enabled);
		Assert.Equal(y + 1f, balloon.transform.position.y, 3);

		check.balloonOldMan.GetComponent<SpriteRenderer>().enabled = true;
		check.balloonGirl.GetComponent<SpriteRenderer>().enabled = true;
		balloon.transform.position = new Vector3(-6, y - 1f, 0);
		Scene.Run(50, KeyCode.Space);
		Assert.Equal("upgrades", box.sprite.name);
		Engine.Step();
		Engine.Step(KeyCode.Mouse0);
		Assert.False(barrier.GetComponent<BoxCollider2D>().enabled);

		// With the collider back on and both chests marked as taken, one step is enough to switch
		// off both the collider and the check.
		barrier.GetComponent<BoxCollider2D>().enabled = true;
		hearts.hasUpgradeHearts = arrows.hasUpgradeArrows = true;
		Engine.Step();
		Assert.False(barrier.GetComponent<BoxCollider2D>().enabled || check.enabled);
	}

	[Fact]
	public void SwitchToLevelAndTutorialEndFadeAndLoadTheirLevelWhenTheBalloonEnters()
	{
		// Each pass boards again, and one level-end trigger gets either script with a 1-second
		// wait.
		foreach (bool tutorial in new[] { false, true })
		{
			board(20);
			GameObject end = at("Level End", balloon.transform.position);
			if (tutorial)
			{
				TutorialEnd script = end.AddComponent<TutorialEnd>();
				script.level = "Main Menu";
				script.switchDuration = 1f;
			}
			else
			{
				SwitchToLevel script = end.AddComponent<SwitchToLevel>();
				script.level = "Main Menu";
				script.wait = 1f;
			}
			Engine.Step();
			Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
			// Only the tutorial end switches off both the bow and flight.
			Assert.Equal(tutorial, !Scene.Player.GetComponent<PlayerBow>().enabled && !flight.enabled);
			// The level is still Island after 48 frames and Main Menu 4 frames later, which pins
			// down when the wait ends.
			Scene.Run(48);
			Assert.Equal("Island", Application.loadedLevelName);
			Scene.Run(4);
			Assert.Equal("Main Menu", Application.loadedLevelName);
		}
	}
}
