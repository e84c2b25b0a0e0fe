/*
 * Plays the Island as a player would, pressing keys and the mouse through Engine.Step, and checks
 * walking, jump height, bow shots at the bat, hearts with invulnerability, and respawning after a
 * fall or a death. Two helpers wrap the repeated input. apex drops the player to y 0.5, settles
 * for two frames and records the highest y over the held jump plus 60 frames. shoot aims at a
 * world point, presses, holds the mouse for a charge count and releases, and returns the arrow it
 * spawned.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static Transform player { get { return Scene.Player.transform; } }

	/// <summary>Jumps from rest on the ground, holding jump for jumpFrames; the highest y reached.</summary>
	static float apex(int jumpFrames)
	{
		player.position = new Vector3(player.position.x, 0.5f, 0);
		Scene.Run(2);
		float top = 0f;
		for (int i = 0; i < jumpFrames + 60; i++)
		{
			Engine.Step(i < jumpFrames ? new[] { KeyCode.Space } : new KeyCode[0]);
			// Clamping between top and float.MaxValue keeps the larger of the two, a running
			// maximum.
			top = Mathf.Clamp(player.position.y, top, float.MaxValue);
		}
		return top;
	}

	[Fact]
	public void WalksTurnsStopsJumpsAndLands()
	{
		Scene.IslandWithoutBat();
		// Thirty frames of D reach full walking speed, so the next step must move exactly 6 × 0.02
		// = 0.12.
		Scene.Run(30, KeyCode.D);
		float x = player.position.x;
		Engine.Step(KeyCode.D);
		Assert.Equal(6f * 0.02f, player.position.x - x, 3);
		Assert.True(player.localScale.x > 0);
		Scene.Run(20, KeyCode.A);
		Assert.True(player.localScale.x < 0);
		x = player.position.x;
		Engine.Step(KeyCode.A);
		Assert.True(player.position.x < x);
		// After 12 frames with no key the player has stopped, so the 5 frames after must not move
		// x at all.
		Scene.Run(12);
		x = player.position.x;
		Scene.Run(5);
		Assert.Equal(x, player.position.x);

		Assert.True(apex(1) > 1.8f);
		Assert.True(Scene.Player.GetComponent<PlayerMovement>().IsGrounded());
		float y = player.position.y;
		Scene.Run(10);
		Assert.Equal(y, player.position.y);
		// Once landed, y must stay fixed and lie between 0 and 0.5.
		Assert.InRange(y, 0f, 0.5f);
	}

	[Fact]
	public void HoldingJumpAddsForceUpToTheMaxAndAirSteering()
	{
		Scene.IslandWithoutBat();
		float tap = apex(1);
		// Holding jump for 15 frames must climb over 0.2 higher than a tap, while 40 frames gives
		// the same apex as 15, so the extra force runs out within the first 15.
		float hold = apex(15);
		float longer = apex(40);
		Assert.True(hold > tap + 0.2f);
		Assert.Equal(hold, longer, 2);

		float x = player.position.x;
		Engine.Step(KeyCode.Space);
		Scene.Run(20, KeyCode.D);
		Assert.True(player.position.x > x + 0.5f);
		Assert.False(Scene.Player.GetComponent<PlayerMovement>().IsGrounded());

		// A short steer, then right held again to land: the landing keeps the air speed.
		Scene.Run(60);
		Engine.Step(KeyCode.Space);
		Scene.Run(5, KeyCode.D);
		while (!Scene.Player.GetComponent<PlayerMovement>().IsGrounded())
		{
			// D is held only below y 1, so most of the fall is without steering, and the landing
			// step must still move between 0.05 and 0.1.
			Engine.Step(player.position.y < 1f ? new[] { KeyCode.D } : new KeyCode[0]);
		}
		x = player.position.x;
		Engine.Step(KeyCode.D);
		Assert.InRange(player.position.x - x, 0.05f, 0.1f);
	}

	static Arrow shoot(Vector3 at, int chargeFrames)
	{
		Engine.MousePosition = Scene.OnScreen(at);
		Engine.Step(KeyCode.Mouse0);
		Transform holder = GameObject.Find("Arrows").transform;
		// The newest arrow is the last child of "Arrows", taken on the press frame before
		// charging.
		Arrow arrow = holder.GetChild(holder.Cast<Transform>().Count() - 1).GetComponent<Arrow>();
		Scene.Run(chargeFrames, KeyCode.Mouse0);
		Engine.Step();
		return arrow;
	}

	[Fact]
	public void ShotArrowFliesToTheBatDamagesItOnceAndSticks()
	{
		Scene.Load("Island");
		GameObject bat = GameObject.Find("Bat");
		Assert.Equal(player.position + new Vector3(0, 0.5f, 0), Scene.Player.GetComponent<PlayerBow>().playerArm.transform.position);
		// A 10-frame charge gives a normal shot: one arrow spent from 10, "9/10" drawn, no trail,
		// and one hit on the bat, leaving health 2.
		Arrow arrow = shoot(bat.transform.position, 10);
		PlayerBow bow = Scene.Player.GetComponent<PlayerBow>();
		Assert.Equal(9, bow.PlayerArrows);
		Assert.Contains("9/10", Engine.Drawn);
		Assert.False(arrow.GetComponent<TrailRenderer>().enabled);
		Scene.Run(80);
		Assert.Equal(2, bat.GetComponent<BatBehavior>().health);
		Assert.Same(bat.transform, arrow.transform.parent);
		Assert.False(arrow.enabled);

		// A 25-frame charge falls in the power window, which turns the trail on and takes the bat
		// from 2 to 0.
		Arrow power = shoot(bat.transform.position, 25);
		Assert.True(power.IsPowerShot && power.GetComponent<TrailRenderer>().enabled);
		Scene.Run(80);
		Assert.Equal(0, bat.GetComponent<BatBehavior>().health);
	}

	[Fact]
	public void ChargePastThePowerWindowIsANormalShotAndNoShotWithoutArrows()
	{
		Scene.IslandWithoutBat();
		// Charging 40 frames passes the power window, so the shot is normal, and after 150 frames
		// its collider is off.
		Arrow arrow = shoot(new Vector3(-5, 3, 0), 40);
		Assert.False(arrow.IsPowerShot);
		Assert.False(arrow.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
		Scene.Run(150);
		Assert.False(arrow.GetComponent<CircleCollider2D>().enabled);

		PlayerBow bow = Scene.Player.GetComponent<PlayerBow>();
		// The click starts with no arrows; refilling to 3 mid-click and releasing must neither
		// spend an arrow nor add one to "Arrows".
		bow.PlayerArrows = 0;
		Engine.Step(KeyCode.Mouse0);
		bow.PlayerArrows = 3;
		Engine.Step(KeyCode.Mouse0);
		Engine.Step();
		Assert.Equal(3, bow.PlayerArrows);
		Assert.Single(GameObject.Find("Arrows").transform.Cast<Transform>());
	}

	[Fact]
	public void HitsTakeHeartsWithInvulnerabilityHeartsAddUpToMaxAndZeroDies()
	{
		Scene.IslandWithoutBat();
		PlayerHealth health = Scene.Player.GetComponent<PlayerHealth>();
		// The second hit lands inside the invulnerability from the first, so only one heart goes:
		// 2 left, drawn as heart, heart, empty heart, at alpha 0.5.
		health.ReduceHealth(1);
		health.ReduceHealth(1);
		Engine.Step();
		Assert.Equal(2, health.playerHearts);
		Assert.Equal(new[] { "heart", "heart", "empty heart" }, Engine.Drawn.GetRange(2, 3));
		Assert.Equal(0.5f, Scene.Player.GetComponent<SpriteRenderer>().color.a);
		Scene.Run(51);
		Assert.False(health.Invunerable);
		Assert.Equal(1f, Scene.Player.GetComponent<SpriteRenderer>().color.a);
		// Two added hearts stop at 3.
		health.AddOneHeart();
		health.AddOneHeart();
		Assert.Equal(3, health.playerHearts);

		health.ReduceHealth(3);
		Engine.Step();
		Assert.Equal("death", Scene.Player.GetComponent<Animator>().runtimeAnimatorController.name);
		Assert.False(Scene.Player.GetComponent<PlayerMovement>().enabled || Scene.Player.GetComponent<PlayerBow>().enabled);
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
	}

	[Fact]
	public void FallingOffRespawnsAtTheLastSpotAndDyingRevivesAtTheRespawnPoint()
	{
		Scene.Load("Island");
		GameObject bat = GameObject.Find("Bat");
		Scene.Run(30);
		// y -6 is below the island, which turns off the camera and movement; 52 frames later the
		// player is back at (0, 1.5, 0) with one heart lost.
		player.position = new Vector3(3, -6, 0);
		Engine.Step();
		Assert.False(Camera.main.GetComponent<NormalCamera>().enabled || Scene.Player.GetComponent<PlayerMovement>().enabled);
		Scene.Run(52);
		Assert.Equal(new Vector3(0, 1.5f, 0), player.position);
		Assert.Equal(2, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.True(Scene.Player.GetComponent<PlayerMovement>().enabled);

		bat.SendMessage("DamageEnemy", 3);
		Scene.Run(51);
		player.position = new Vector3(4, 0.5f, 0);
		// Five damage kills the player, who stays at x 4 for 100 frames; two frames later the
		// revive at (0, 2, 0) refills hearts to 3 and brings the killed bat back with health 2.
		Scene.Player.GetComponent<PlayerHealth>().ReduceHealth(5);
		Scene.Run(100);
		Assert.Equal(4f, player.position.x);
		Scene.Run(2);
		Assert.Equal(new Vector3(0, 2, 0), player.position);
		Assert.Equal(9f, Camera.main.transform.position.y, 0);
		Assert.Equal(3, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.Equal(FadeObject.fadeState.fadeIn, Scene.Fade);
		Assert.Equal(2, bat.GetComponent<BatBehavior>().health);
		Assert.True(bat.GetComponent<SpriteRenderer>().enabled);

		// With no checkpoint, the revive is at the last spot stood on.
		player.position = new Vector3(4, 0.5f, 0);
		Scene.Run(60);
		// Clearing lastRevivePoint leaves only the spot last stood on, so the revive lands at y
		// about 1.5.
		Scene.Player.GetComponent<PlayerRespawn>().lastRevivePoint = null;
		Scene.Player.GetComponent<PlayerHealth>().ReduceHealth(5);
		Scene.Run(102);
		Assert.Equal(1.5f, player.position.y, 1);
		Assert.True(Scene.Player.GetComponent<PlayerMovement>().enabled);
	}

	[Fact]
	public void DyingInTheBalloonRevivesTheBalloonAtTheRespawnPointOrItsStart()
	{
		// The loop runs once with the checkpoint and once without.
		foreach (bool checkpoint in new[] { true, false })
		{
			Scene.IslandWithoutBat();
			// From x -6.5, a jump with Space held 60 frames puts the player in the balloon before
			// the killing damage.
			player.position = new Vector3(-6.5f, 0.5f, 0);
			Scene.Run(2);
			Engine.Step(KeyCode.Space);
			Scene.Run(60, KeyCode.Space);
			if (!checkpoint)
			{
				Scene.Player.GetComponent<PlayerRespawn>().lastRevivePoint = null;
			}
			Scene.Player.GetComponent<PlayerHealth>().ReduceHealth(3);
			Scene.Run(103);
			GameObject balloon = GameObject.FindGameObjectWithTag("Balloon");
			// With a checkpoint the balloon moves to (0, 4, 0) and the player leaves it with the
			// camera back on; without one the balloon returns to (-6, 1.5, 0) and keeps the
			// player.
			Assert.Equal(checkpoint ? new Vector3(0, 4, 0) : new Vector3(-6, 1.5f, 0), balloon.transform.position);
			Assert.Equal(checkpoint, player.parent == null);
			Assert.Equal(checkpoint, Camera.main.GetComponent<NormalCamera>().enabled);
			Assert.Equal(3, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		}
	}
}
