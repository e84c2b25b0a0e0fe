using UnityEngine;
using Xunit;

public class BalloonTests
{
	static GameObject balloon { get { return GameObject.FindGameObjectWithTag("Balloon"); } }
	static HotAirBalloonMovement flight { get { return balloon.GetComponent<HotAirBalloonMovement>(); } }
	static BatBehavior bat;

	/// <summary>Walks into the entrance boards and jumps, then rises for riseFrames.</summary>
	static void board(int riseFrames)
	{
		Scene.Load("Island");
		bat = GameObject.Find("Bat").GetComponent<BatBehavior>();
		bat.gameObject.SetActive(false);
		Scene.Player.transform.position = new Vector3(-6.5f, 0.5f, 0);
		Scene.Run(3);
		Engine.Step(KeyCode.Space);
		Engine.Step();
		Scene.Run(riseFrames, KeyCode.Space);
	}

	static GameObject at(string name, Vector3 position, string tag = "Untagged")
	{
		GameObject obj = Scene.Make(name, position.x, position.y, tag);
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
		Assert.Equal(8f, Camera.main.orthographicSize, 3);
		Assert.True(Camera.main.transform.position.y > cameraY + 1f);

		Scene.Run(60);
		Assert.True(balloon.GetComponent<HotAirBalloonOscilation>().enabled && !flight.enabled);
		float low = float.MaxValue, high = float.MinValue;
		for (int i = 0; i < 110; i++)
		{
			Engine.Step();
			low = Mathf.Clamp(low, float.MinValue, balloon.transform.position.y);
			high = Mathf.Clamp(high, balloon.transform.position.y, float.MaxValue);
		}
		Assert.Equal(0.3f, high - low, 2);
		Engine.Step(KeyCode.D);
		Assert.True(flight.enabled);
		float x = balloon.transform.position.x;
		Scene.Run(30, KeyCode.D);
		Assert.True(balloon.transform.position.x > x + 0.5f);
		Assert.Equal(350f, balloon.transform.eulerAngles.z, 1);
		Scene.Run(3, KeyCode.A);
		Assert.InRange(balloon.rigidbody2D.velocity.x, 0.1f, 2.9f);
		Assert.True(balloon.transform.eulerAngles.z > 350f);

		Scene.Run(200, KeyCode.S);
		Assert.Equal(0.5f, flight.flame.transform.localScale.x);
		Engine.Step();
		Engine.Step(KeyCode.S);
		Assert.Null(player.parent);
		Assert.Equal(balloon.transform.position + flight.exitPos, player.position);
		Assert.True(Camera.main.GetComponent<NormalCamera>().enabled);
		Assert.True(balloon.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.Equal(0f, balloon.transform.eulerAngles.z);
	}

	[Fact]
	public void BalloonColliderStopsDriftAndTheCameraUntilLeft()
	{
		board(30);
		Scene.Run(20, KeyCode.D);
		GameObject wall = at("Cloud Wall", balloon.transform.position + new Vector3(0.9f, 0, 0), "BalloonCollider");
		wall.GetComponent<BoxCollider2D>().isTrigger = false;
		Scene.Run(3);
		Assert.True(flight.IsColliding);
		Assert.Equal(0f, balloon.rigidbody2D.velocity.x);
		Assert.False(Camera.main.GetComponent<HotAirBalloonCamera>().enabled);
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
		Assert.Equal(4, bow.PlayerArrows);
		Assert.Equal(2, Scene.Player.GetComponent<PlayerHealth>().playerHearts);
		Assert.True(ball == null);
	}
}
