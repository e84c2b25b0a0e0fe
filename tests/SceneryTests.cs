/*
 * Builds small scenes by hand with Levels.Make, Engine.Prefab and added components, then steps
 * them to check scenery and helper behaviours: drifting clouds, recycling scroll blocks, rain,
 * waterfall drops, distance-based hiding, a fading hint, back-and-forth test enemies, and chest
 * upgrade flags carried across level loads. prefab makes a named prefab with a SpriteRenderer and
 * one behaviour, for spawners that clone it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests
{
	static GameObject prefab<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject obj = Engine.Prefab(name);
		obj.AddComponent<SpriteRenderer>();
		obj.AddComponent<T>();
		return obj;
	}

	[Fact]
	public void CloudsDriftBackgroundsRecycleRainAndWaterfallDropsComeAndGo()
	{
		Engine.Reset();
		Levels.Camera(0, 0);
		GameObject player = Levels.Make("Player", 0, 0, null, "PlayerObject");
		CloudMovement cloud = Levels.Make("Cloud", 0, 0).AddComponent<CloudMovement>();
		cloud.speed = 1f;
		BGScroller down = Levels.Make("Down", 0, 0).AddComponent<BGScroller>();
		BGScroller left = Levels.Make("Left", 0, 0).AddComponent<BGScroller>();
		left.horizontal = true;
		foreach (BGScroller scroller in new[] { down, left })
		{
			scroller.speed = 1f;
			scroller.topY = 5f;
			scroller.bottomY = -5f;
			scroller.prefab = Engine.Prefab("Block");
			// Each scroller's block starts at (-4.99, -4.99), just above bottomY -5, so one step
			// at speed 1 carries it past the edge.
			Levels.Make("Block", -4.99f, -4.99f).transform.parent = scroller.transform;
		}
		RainSpawner rain = Levels.Make("Rain", 0, 0).AddComponent<RainSpawner>();
		rain.rainPrefab = prefab<Rain>("Drop");
		rain.speed = new[] { 2f, 4f };
		rain.rainPerSpawn = new[] { 2, 5 };
		rain.rainHeight = new[] { 1f, 2f };
		rain.timeInbetweenSpawns = new[] { 0.1f, 0.2f };
		WaterfallIsland waterfall = Levels.Make("Waterfall", 0, 0).AddComponent<WaterfallIsland>();
		waterfall.waterPrefabs = new[] { prefab<FallingWater>("Water") };
		waterfall.waterPrefabs[0].GetComponent<FallingWater>().speed = 2f;
		waterfall.waterPrefabs[0].GetComponent<FallingWater>().lifeDistance = 1f;
		waterfall.waterPrefabs[0].GetComponent<FallingWater>().fadeDuration = 0.1f;
		waterfall.spawningPos = new[] { new Vector3(1, 2, 0) };
		waterfall.timeBetweenSpawns = 1f;

		Engine.Step();
		// After that step the vertical scroller's block is at (0, 5, 0) and the horizontal one's
		// at (5, 0, 0).
		Assert.Equal(new Vector3(0, 5, 0), down.transform.GetChild(0).position);
		Assert.Equal(new Vector3(5, 0, 0), left.transform.GetChild(0).position);
		Assert.Equal(new Vector3(1, 2, 0), waterfall.transform.GetChild(0).position);
		Scene.Run(15);
		// The drop spawned at (1, 2, 0) is still there after 16 steps and gone by 41; 41 × 0.02 =
		// 0.82 is less than timeBetweenSpawns 1, so no second drop has appeared.
		Assert.Single(waterfall.transform.Cast<Transform>());
		Assert.Equal(0f, down.transform.GetChild(0).position.x);
		Scene.Run(25);
		Assert.Empty(waterfall.transform.Cast<Transform>());
		Transform[] drops = rain.transform.Cast<Transform>().ToArray();
		Assert.NotEmpty(drops);
		// Every drop's y scale must fall within rainHeight 1 to 2, and the highest drop sits near
		// y 7.
		Assert.All(drops, d => Assert.InRange(d.localScale.y, 1f, 2f));
		Assert.Equal(7f, drops.Max(d => d.position.y), 0);
		Scene.Run(400);
		Assert.All(rain.transform.Cast<Transform>(), d => Assert.True(d.position.y > -7.3f));
		// Cloud x after 441 steps at speed 1 is 441 × 0.02 = 8.82.
		Assert.Equal(8.82f, cloud.transform.position.x, 3);
	}

	[Fact]
	public void FarObjectHidesItsChildAndControlsHintFadesOnceClimbedAbove()
	{
		Engine.Reset();
		Levels.Camera(0, 0);
		GameObject player = Levels.Make("Player", 0, 0, null, "PlayerObject");
		GameObject far = Levels.Make("Far", 10, 0);
		far.AddComponent<DisenableAtDistance>().distance = 5f;
		Levels.Make("Detail", 10, 0).transform.parent = far.transform;
		GameObject hint = Levels.Make("Hint", 0, 0);
		hint.AddComponent<SpriteRenderer>();
		hint.AddComponent<ControlFade>().y = 2f;
		Scene.Run(10);
		// The child at distance 10 is off while distance is 5; moving the player to (8, 3) brings
		// it within range.
		Assert.False(far.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.Equal(1f, hint.GetComponent<SpriteRenderer>().color.a);

		player.transform.position = new Vector3(8, 3, 0);
		Scene.Run(10);
		Assert.True(far.transform.GetChild(0).gameObject.activeInHierarchy);
		// Ten frames above hint y 2 lower alpha to 0.9; after 91 more the hint object is destroyed
		// even with the player back at the origin.
		Assert.Equal(0.9f, hint.GetComponent<SpriteRenderer>().color.a, 3);
		player.transform.position = Vector3.zero;
		Scene.Run(91);
		Assert.True(hint == null);
	}

	[Fact]
	public void TestEnemiesAllMoveBackAndForthAndAreRemovedAtZeroHealth()
	{
		Engine.Reset();
		TestEnemy[] enemies = Enumerable.Range(0, 8).Select(i => Levels.Make("Test Enemy", 1, 1).AddComponent<TestEnemy>()).ToArray();
		List<Vector3>[] paths = enemies.Select(e => new List<Vector3>()).ToArray();
		foreach (TestEnemy each in enemies)
		{
			each.health = 2;
			each.speed = 2f;
		}
		Vector3 start = new Vector3(1, 1, 0);
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			for (int e = 0; e < enemies.Length; e++)
			{
				paths[e].Add(enemies[e].transform.position);
			}
		}
		foreach (List<Vector3> path in paths)
		{
			// end is the sampled point farthest from the start, and the path must also pass near
			// its mirror 2 × start − end, so each enemy swings evenly both ways.
			Vector3 end = path.OrderBy(p => Vector3.Distance(p, start)).Last();
			Assert.True(Vector3.Distance(end, start) > 0.01f);
			Assert.Contains(path, p => Vector3.Distance(p, 2 * start - end) < 0.05f);
		}
		TestEnemy enemy = enemies[0];
		// With health 2, the first damage leaves the enemy alive and the second destroys it.
		enemy.SendMessage("DamageEnemy", 1);
		Engine.Step();
		Assert.False(enemy == null);
		enemy.SendMessage("DamageEnemy", 1);
		Engine.Step();
		Assert.True(enemy == null);
	}

	[Fact]
	public void UpgradeHolderKeepsTheChestFlagsThroughLoadsAndAppliesThemInLevelFive()
	{
		Engine.Reset();
		// Every level builds a player with 3 max hearts and 10 max arrows; "The Great Sky" takes
		// the place of "4".
		foreach (string level in new[] { "0", "1", "2", "3", "The Great Sky", "5" })
		{
			Engine.AddLevel(level, () =>
			{
				GameObject player = Levels.Make("Player", 0, 0, null, "PlayerObject");
				player.AddComponent<PlayerHealth>().maxPlayerHearts = 3;
				PlayerBow bow = player.AddComponent<PlayerBow>();
				bow.MaxArrows = 10;
				bow.playerArm = Levels.Make("Arm", 0, 0);
			});
		}
		Application.LoadLevel("The Great Sky");
		Engine.Step();
		// The holder is made inside "The Great Sky" and is checked after later loads, so it must
		// outlive them.
		GlobalUpgradeHolder holder = Levels.Make("Upgrades", 0, 0).AddComponent<GlobalUpgradeHolder>();
		holder.heartChest = Levels.Make("Heart Chest", 0, 0);
		holder.heartChest.AddComponent<IsleOfGreatHeartChest>().hasUpgradeHearts = true;
		holder.arrowChest = Levels.Make("Arrow Chest", 0, 0);
		holder.arrowChest.AddComponent<IsleOfGreatCapacitychest>().hasUpgradeArrows = true;
		Engine.Step();
		Application.LoadLevel("3");
		Engine.Step();
		Assert.True(holder.hasGotHeartUpgrade && holder.hasGotArrowUpgrade);
		Assert.Equal(3, Scene.Player.GetComponent<PlayerHealth>().maxPlayerHearts);
		Application.LoadLevel("5");
		Engine.Step();
		// Level "5" applies both flags: 7 hearts from a base of 3 and 30 arrows from 10, while
		// level "3" only keeps the flags and leaves max hearts at 3.
		Assert.Equal(7, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.Equal(30, Scene.Player.GetComponent<PlayerBow>().PlayerArrows);
	}
}
