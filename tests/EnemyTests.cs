/*
 * Checks the bat's patrol, dark-ball volleys, knockback, death, drops and respawn, and the pickups
 * that come to the player, mostly on the loaded Island scene. Counter, added to a prefab, counts
 * every copy made through its Awake; its count is static, so each test resets it before counting.
 */
using UnityEngine;
using Xunit;

/// <summary>Counts the copies made of the prefab that it is on.</summary>
public class Counter : MonoBehaviour
{
	public static int made;

	void Awake()
	{
		made++;
	}
}

public class EnemyTests
{
	static BatBehavior bat { get { return GameObject.Find("Bat").GetComponent<BatBehavior>(); } }

	[Fact]
	public void BatPatrolsFiresItsDarkBallsAtThePlayerThenPauses()
	{
		Scene.Load("Island");
		bat.darkBallPrefab.AddComponent<Counter>();
		Counter.made = 0;
		float low = 3f, high = 3f;
		// Steps until the first ball appears, at most 250 frames, while the Clamp calls keep the
		// lowest and highest bat height seen.
		for (int i = 0; i < 250 && Counter.made == 0; i++)
		{
			Engine.Step();
			low = Mathf.Clamp(low, float.MinValue, bat.transform.position.y);
			high = Mathf.Clamp(high, bat.transform.position.y, float.MaxValue);
		}
		Assert.Equal(2.5f, low, 3);
		Assert.Equal(3.5f, high, 3);
		Assert.Equal(1, Counter.made);
		GameObject ball = GameObject.Find("Dark Ball(Clone)");
		Vector2 velocity = ball.rigidbody2D.velocity;
		// Speed 4 with both components negative, so the ball heads down and to the left.
		Assert.Equal(4f, velocity.magnitude, 3);
		Assert.True(velocity.x < 0 && velocity.y < 0);
		Scene.Run(10);
		// The second ball comes 11 to 18 frames after the first, the third within 16 more, and
		// none in the next 50: three balls a volley, then a pause.
		Assert.Equal(1, Counter.made);
		Scene.Run(8);
		Assert.Equal(2, Counter.made);
		Scene.Run(16);
		Assert.Equal(3, Counter.made);
		Scene.Run(50);
		Assert.Equal(3, Counter.made);
		Assert.Equal(2, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.True(ball == null);
	}

	[Fact]
	public void DarkBallPassesAnInvulnerablePlayerAndIsRemovedOffScreen()
	{
		BatBehavior enemy = Scene.IslandWithoutBat();
		Scene.Player.GetComponent<PlayerHealth>().ReduceHealth(1);
		GameObject ball = Object.Instantiate(enemy.darkBallPrefab, new Vector3(-2, 0.5f, 0), Quaternion.identity) as GameObject;
		ball.GetComponent<DarkBall>().SetDirection(new Vector3(8, 0, 0));
		Scene.Run(20);
		// The ball passing through after this hit leaves hearts at 2, and it is removed only once
		// off screen, within 100 more frames.
		Assert.False(ball == null);
		Assert.Equal(2, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Scene.Run(100);
		Assert.True(ball == null);
	}

	[Fact]
	public void HitBatIsKnockedBackDiesDropsAPickupAndComesBackOnRespawn()
	{
		Scene.Load("Island");
		Engine.Step();
		bat.SendMessage("DamageEnemy", 1);
		Scene.Run(10);
		Assert.Equal(2, bat.health);
		// One damage leaves 2 of 3 health and knocks the bat to x 6.5.
		Assert.Equal(6.5f, bat.transform.position.x, 3);

		bat.SendMessage("DamageEnemy", 2);
		Engine.Step();
		Assert.False(bat.GetComponent<SpriteRenderer>().enabled || bat.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(GameObject.Find("Heart Drop(Clone)") != null || GameObject.Find("Arrow Drop(Clone)") != null);
		Scene.Run(20);
		Assert.False(bat.GetComponent<SpriteRenderer>().enabled);

		Scene.Player.GetComponent<PlayerRespawn>().StartEnemyRespawn();
		Engine.Step();
		// Respawn brings the bat back visible and solid, at health 2 and x 6.5.
		Assert.True(bat.GetComponent<SpriteRenderer>().enabled && bat.GetComponent<PolygonCollider2D>().enabled);
		Assert.Equal(2, bat.health);
		Assert.Equal(6.5f, bat.transform.position.x, 3);
	}

	[Fact]
	public void BatWithForceNoDropDropsNothing()
	{
		Scene.Load("Island");
		bat.forceNoDrop = true;
		Engine.Step();
		bat.SendMessage("DamageEnemy", 3);
		Engine.Step();
		Assert.True(GameObject.Find("Heart Drop(Clone)") == null && GameObject.Find("Arrow Drop(Clone)") == null);
	}

	[Fact]
	public void DropsComeToThePlayerAndRefillHeartsAndArrows()
	{
		DropSpawner drops = Scene.IslandWithoutBat().GetComponent<DropSpawner>();
		PlayerHealth health = Scene.Player.GetComponent<PlayerHealth>();
		PlayerBow bow = Scene.Player.GetComponent<PlayerBow>();
		health.playerHearts = 1;
		bow.PlayerArrows = 5;
		GameObject dropper = Levels.Make("Dropper", 3, 0.5f);
		DropSpawner spawner = dropper.AddComponent<DropSpawner>();
		spawner.heartDropPrefab = drops.heartDropPrefab;
		spawner.arrowDropPrefab = drops.arrowDropPrefab;
		DropEvery every = dropper.AddComponent<DropEvery>();
		every.heart = true;
		// A heart drop every 1 second: none by frame 40, one by frame 70, picked up by frame 100,
		// raising hearts from 1 to 2.
		every.time = 1f;
		Scene.Run(40);
		Assert.True(GameObject.Find("Heart Drop(Clone)") == null);
		Scene.Run(30);
		Assert.False(GameObject.Find("Heart Drop(Clone)") == null);
		Scene.Run(30);
		Assert.True(GameObject.Find("Heart Drop(Clone)") == null);
		Assert.Equal(2, health.playerHearts);

		every.enabled = false;
		spawner.spawnArrow();
		Scene.Run(40);
		// The arrow drop adds 3, from 5 to 8; one spawned at x -8 does not come to the player from
		// there.
		Assert.Equal(8, bow.PlayerArrows);
		GameObject far = Object.Instantiate(spawner.arrowDropPrefab, new Vector3(-8, 0.5f, 0), Quaternion.identity) as GameObject;
		Scene.Run(20);
		Assert.Equal(new Vector3(-8, 0.5f, 0), far.transform.position);

		GameObject refiller = Levels.Make("Quiver", 0, 0.5f);
		refiller.AddComponent<BoxCollider2D>().isTrigger = true;
		refiller.AddComponent<AudioSource>();
		refiller.AddComponent<ArrowRefiller>();
		Scene.Run(2);
		// A quiver trigger on the player tops the arrows up to 10.
		Assert.Equal(10, bow.PlayerArrows);
	}

	[Fact]
	public void SpawnDropsArrowsOneTimeInChanceAndHeartsOtherwise()
	{
		Scene.Load("Island");
		DropSpawner spawner = bat.GetComponent<DropSpawner>();
		spawner.heartDropPrefab.AddComponent<Counter>();
		foreach (int chance in new[] { 1, 4 })
		{
			Counter.made = 0;
			spawner.chance = chance;
			for (int i = 0; i < 400; i++)
			{
				spawner.Spawn();
			}
			Engine.Step();
			// Chance 1 makes all 400 hearts; chance 4 makes hearts 3 times in 4, about 300, and
			// the 250 to 350 range is over 5 standard deviations (about 8.7) each side.
			Assert.InRange(Counter.made, chance == 1 ? 400 : 250, chance == 1 ? 400 : 350);
		}
	}
}
