/*
 * Builds island pieces by hand on a fresh Island scene and walks the player through them: soft and
 * shadow platforms, a horizontal stop trigger, upgrade chests that return the player to the island
 * start, a rescue encounter and the music trigger. zone makes a trigger box of a given size, and
 * the player moves by a set position or keys held for counted frames.
 */
using UnityEngine;
using Xunit;

public class IslandTests
{
	static Transform player { get { return Scene.Player.transform; } }
	static BatBehavior bat;

	static GameObject zone(string name, float x, float y, float width, float height)
	{
		GameObject obj = Levels.Make(name, x, y);
		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(width, height);
		return obj;
	}

	[Fact]
	public void SoftPlatformTurnsSolidFromAboveAndLetsGoOnDown()
	{
		bat = Scene.IslandWithoutBat();
		GameObject platform = Levels.Make("Platform", 3, 2);
		platform.layer = LayerMask.NameToLayer("Ground");
		BoxCollider2D solid = platform.AddComponent<BoxCollider2D>();
		solid.size = new Vector2(4, 0.5f);
		solid.enabled = false;
		// The solid 4 x 0.5 box spans y 1.75 to 2.25 and starts off; the soft zone above it, y 2
		// to 3, is the SoftPlatform child.
		zone("Soft", 3, 2.5f, 4, 1).transform.parent = platform.transform;
		platform.transform.GetChild(0).gameObject.AddComponent<SoftPlatform>();
		player.position = new Vector3(3, 0.5f, 0);
		Scene.Run(2);
		Engine.Step(KeyCode.Space);
		// Jumping up through from below leaves the platform off, and the player falls back under
		// 0.6.
		Scene.Run(60);
		Assert.False(solid.enabled);
		Assert.True(player.position.y < 0.6f);

		player.position = new Vector3(3, 4.5f, 0);
		// Dropped from 4.5, the player turns it on and rests between 2.2 and 2.9, on its top at
		// 2.25; S then lets the player fall through.
		Scene.Run(40);
		Assert.True(solid.enabled);
		Assert.InRange(player.position.y, 2.2f, 2.9f);
		Engine.Step(KeyCode.S);
		Assert.False(solid.enabled);
		Scene.Run(40);
		Assert.True(player.position.y < 0.6f);
	}

	[Fact]
	public void ShadowPlatformClearsWhenItsEnemiesDieAndHorizontalTriggerStopsThePlayer()
	{
		bat = Scene.IslandWithoutBat();
		GameObject shadow = Levels.Make("Shadow", 0, 5);
		shadow.AddComponent<SpriteRenderer>();
		Levels.Make("Shadow Edge", 1, 5).transform.parent = shadow.transform;
		shadow.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
		ShadowPlatform platform = shadow.AddComponent<ShadowPlatform>();
		platform.enemies = new[] { bat.gameObject };
		platform.softTrigger = Levels.Make("Soft", 0, 5);
		platform.softTrigger.SetActive(false);
		platform.shadowColor = new Color(0.2f, 0.2f, 0.2f, 1);
		platform.colorChangeDuration = 0.5f;
		Scene.Run(5);
		// Within 5 frames the edge takes the shadow colour, red 0.2, and the soft trigger stays
		// off while the bat lives.
		Assert.Equal(0.2f, shadow.transform.GetChild(0).GetComponent<SpriteRenderer>().color.r);
		Assert.False(platform.softTrigger.activeInHierarchy);
		bat.SendMessage("DamageEnemy", 3);
		// 27 frames after the bat dies, with a 0.5-second colour change, the edge is back to red
		// 1, the soft trigger is on and the script has turned itself off.
		Scene.Run(27);
		Assert.True(platform.softTrigger.activeInHierarchy);
		Assert.Equal(1f, shadow.transform.GetChild(0).GetComponent<SpriteRenderer>().color.r);
		Assert.False(platform.enabled);

		Scene.Run(20, KeyCode.D);
		Engine.Step(KeyCode.D, KeyCode.Space);
		Scene.Run(3);
		// Placed on the player in mid-jump, the 1 x 4 trigger holds x fixed for 5 frames while the
		// player is not grounded.
		zone("Wall", player.position.x, player.position.y, 1, 4).AddComponent<HorizontalColliderTrigger>();
		Scene.Run(2);
		float x = player.position.x;
		Scene.Run(5);
		Assert.Equal(x, player.position.x);
		Assert.False(Scene.Player.GetComponent<PlayerMovement>().IsGrounded());
	}

	[Fact]
	public void ChestUpgradeFliesToItsSpotThenReturnsThePlayerToTheIslandStart()
	{
		foreach (bool hearts in new[] { true, false })
		{
			bat = Scene.IslandWithoutBat();
			GameObject chest = zone("Chest", 3, 0.5f, 1, 1);
			chest.AddComponent<SpriteRenderer>();
			chest.AddComponent<AudioSource>();
			GameObject item = Levels.Make("Item", 3, 0.5f);
			item.transform.parent = chest.transform;
			item.SetActive(false);
			Sprite opened = new Sprite();
			if (hearts)
			{
				IsleOfGreatHeartChest script = chest.AddComponent<IsleOfGreatHeartChest>();
				script.heart = item;
				script.heartPos = new Vector3(0, 2, 0);
				script.speed = 4f;
				script.openedChestSprite = opened;
			}
			else
			{
				IsleOfGreatCapacitychest script = chest.AddComponent<IsleOfGreatCapacitychest>();
				script.arrow = item;
				script.heartPos = new Vector3(0, 2, 0);
				script.speed = 4f;
				script.openedChestSprite = opened;
			}
			ReturnToIslandStart back = chest.AddComponent<ReturnToIslandStart>();
			back.islandStartPos = new Vector3(-3, 0.5f, 0);
			back.waitDuration = 1f;
			PlayerHealth health = Scene.Player.GetComponent<PlayerHealth>();
			PlayerBow bow = Scene.Player.GetComponent<PlayerBow>();
			health.playerHearts = 1;
			bow.PlayerArrows = 1;
			player.position = new Vector3(3, 0.5f, 0);
			Scene.Run(2);
			Engine.Step(KeyCode.Space);
			Assert.False(Scene.Player.GetComponent<PlayerMovement>().enabled);
			Assert.Same(opened, chest.GetComponent<SpriteRenderer>().sprite);
			Assert.True(item.activeInHierarchy);
			// The item starts at the chest's own position and moves 2 at speed 4, so it needs 0.5
			// seconds to reach its spot.
			Scene.Run(26);
			Assert.Equal(new Vector3(0, 2, 0), item.transform.localPosition);
			// Each chest raises only its own limit, hearts to 7 or arrows to 30, the other staying
			// at 3 hearts or 10 arrows.
			Assert.Equal(hearts ? 7 : 3, health.maxPlayerHearts);
			Assert.Equal(hearts ? 10 : 30, bow.MaxArrows);
			Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
			Scene.Run(52);
			Assert.Equal(new Vector3(-3, 0.5f, 0), player.position);
			// After the fade the player is back at islandStartPos, with hearts and arrows refilled
			// to the new limits.
			Assert.Equal(health.maxPlayerHearts, health.playerHearts);
			Assert.Equal(bow.MaxArrows, bow.PlayerArrows);
			Assert.True(Scene.Player.GetComponent<PlayerMovement>().enabled);
			Assert.Equal(FadeObject.fadeState.fadeIn, Scene.Fade);

			// Opening it again no longer holds the player, who walks past x 3.2, yet calling
			// StartReturn directly still returns them.
			player.position = new Vector3(3, 0.5f, 0);
			Scene.Run(2);
			Engine.Step(KeyCode.Space);
			Scene.Run(60);
			Scene.Run(10, KeyCode.D);
			Assert.True(player.position.x > 3.2f);
			back.StartReturn();
			Scene.Run(51);
			Assert.Equal(new Vector3(-3, 0.5f, 0), player.position);
		}
	}

	[Fact]
	public void RescueEncounterStagesTheDialogThenPutsThePersonInTheBalloon()
	{
		bat = Scene.IslandWithoutBat();
		AudioSource islandMusic = GameObject.Find("Island Music Player").audio;
		islandMusic.enabled = true;
		// A 2 x 2 encounter zone on the player's spot; its SpriteRenderer is the dialog, hidden
		// and transparent at first.
		GameObject encounter = zone("Encounter", 3, 0.5f, 2, 2);
		SpriteRenderer dialog = encounter.AddComponent<SpriteRenderer>();
		dialog.enabled = false;
		dialog.color = new Color(1, 1, 1, 0);
		encounter.AddComponent<AudioSource>().clip = new AudioClip();
		ReturnToIslandStart back = encounter.AddComponent<ReturnToIslandStart>();
		back.islandStartPos = new Vector3(-3, 0.5f, 0);
		back.waitDuration = 1f;
		MIPeopleEncounter rescue = encounter.AddComponent<MIPeopleEncounter>();
		rescue.person = Levels.Make("Girl", 11, 0.5f);
		rescue.person.SetActive(false);
		rescue.player = Levels.Make("Staged Player", 0, 0);
		rescue.player.SetActive(false);
		rescue.playerPos = new Vector3(10, 0.5f, 0);
		rescue.personBalloonSprite = Levels.Make("Girl In Balloon", 0, 0);
		rescue.personBalloonSprite.AddComponent<SpriteRenderer>().enabled = false;
		rescue.dialog = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } };
		rescue.fadeDuration = 0.2f;
		rescue.cutsceneWait = 1f;
		GameObject realPlayer = Scene.Player;

		player.position = new Vector3(3, 0.5f, 0);
		Engine.Step();
		// Entering stops the player's movement and bow, silences the island music and fades out.
		Assert.False(realPlayer.GetComponent<PlayerMovement>().enabled || realPlayer.GetComponent<PlayerBow>().enabled);
		Assert.False(islandMusic.enabled);
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
		Scene.Run(52);
		// After the fade the real player is hidden and the staged player stands at playerPos, its
		// x scale flipped to -0.5.
		Assert.False(realPlayer.activeInHierarchy);
		Assert.True(rescue.person.activeInHierarchy && dialog.enabled);
		Assert.Equal(new Vector3(10, 0.5f, 0), rescue.player.transform.position);
		Assert.Equal(new Vector3(-0.5f, 0.5f, 1), rescue.player.transform.localScale);
		Scene.Run(60);
		Assert.Equal(1f, dialog.color.a, 3);
		// Each click moves to the next line within 15 frames; the last click shows the person in
		// the balloon and fades out again.
		Engine.Step(KeyCode.Mouse0);
		Scene.Run(15);
		Assert.Equal("b", dialog.sprite.name);
		Scene.Run(60);
		Assert.False(rescue.personBalloonSprite.GetComponent<SpriteRenderer>().enabled);
		Engine.Step(KeyCode.Mouse0);
		Scene.Run(15);
		Assert.True(rescue.personBalloonSprite.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
		Scene.Run(52);
		// ReturnToIslandStart then brings the real player back, at islandStartPos and able to
		// move.
		Assert.True(realPlayer.activeInHierarchy);
		Assert.Equal(new Vector3(-3, 0.5f, 0), realPlayer.transform.position);
		Assert.True(realPlayer.GetComponent<PlayerMovement>().enabled);
	}

	[Fact]
	public void IslandMusicStartsWhenThePlayerEnters()
	{
		bat = Scene.IslandWithoutBat();
		AudioSource music = GameObject.Find("Island Music Player").audio;
		zone("Music Zone", 4, 0.5f, 1, 1).transform.parent = music.transform;
		music.transform.GetChild(0).gameObject.AddComponent<IslandMusicTrigger>();
		// The music stays off until the player stands in the zone, then starts within one frame.
		Scene.Run(3);
		Assert.False(music.enabled);
		player.position = new Vector3(4, 0.5f, 0);
		Engine.Step();
		Assert.True(music.enabled && music.isPlaying);
	}
}
