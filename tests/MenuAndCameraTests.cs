/*
 * Loads the Main Menu and Island levels, steps them frame by frame through the Scene helpers and
 * Engine, and checks sky scrolling, start-button hits, fading, loading, camera zoom and follow,
 * and parallax layers.
 */
using UnityEngine;
using Xunit;

public class MenuAndCameraTests
{
	[Fact]
	public void MainMenuScrollsSkyAndStartButtonLoadsLevelAfterFade()
	{
		Scene.Load("Main Menu");
		Transform menu = GameObject.Find("Menu").transform;
		float y = menu.GetChild(1).position.y;
		// Sky block 0 is set just above -10, so one step carries it past; a clone is then expected
		// at (0.6, 10, 0), and block 0 must have dropped below block 1's starting height.
		menu.GetChild(0).position = new Vector3(0.6f, -9.99f, 0);
		Engine.Step();
		Assert.True(menu.GetChild(0).position.y < y);
		Assert.Equal(new Vector3(0.6f, 10f, 0), GameObject.Find("Sky Block(Clone)").transform.position);

		// Screen point (370, 190) lies on the start button, which must be drawn on the click
		// frame; (100, 500) in the next test misses it.
		Engine.MousePosition = new Vector3(370, 190, 0);
		Engine.Step(KeyCode.Mouse0);
		Assert.Contains("start button", Engine.Drawn);
		Engine.Step();
		Assert.Equal(FadeObject.fadeState.fadeOut, Scene.Fade);
		// The fade-out runs 48 frames with the menu still loaded, and the Island follows within 4
		// more.
		Scene.Run(48);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Scene.Run(4);
		Assert.Equal("Island", Application.loadedLevelName);
	}

	[Fact]
	public void ClickOutsideTheStartButtonDoesNothing()
	{
		Scene.Load("Main Menu");
		Engine.MousePosition = new Vector3(100, 500, 0);
		Engine.Step(KeyCode.Mouse0);
		Scene.Run(60);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Equal(FadeObject.fadeState.none, Scene.Fade);
	}

	[Fact]
	public void NormalCameraZoomsAndFollowsAndParallaxFollowsItsMoves()
	{
		Scene.Load("Island");
		GameObject camera = Camera.main.gameObject;
		NormalCamera normal = camera.GetComponent<NormalCamera>();
		normal.enabled = false;
		// The size is set to 14 while NormalCamera is off; the next 50 frames must bring it to 10
		// and centre the camera at (0, 7, -10).
		Camera.main.orthographicSize = 14f;
		normal.enabled = true;
		GameObject layer = Levels.Make("Hills", 0, 0);
		layer.AddComponent<Rigidbody2D>().isKinematic = true;
		layer.AddComponent<ParallaxScrolling>().velocityFactor = 0.5f;
		Scene.Run(50);
		Assert.Equal(10f, Camera.main.orthographicSize, 3);
		Assert.Equal(new Vector3(0, 7, -10), camera.transform.position);

		Scene.Player.transform.position = new Vector3(10, 20, 0);
		Scene.Run(10);
		Assert.True(camera.transform.position.x > 0.9f && camera.transform.position.y > 7.9f);
		// With velocityFactor 0.5, the layer, made at the origin, sits at half the camera's shift
		// from (0, 7, -10).
		Assert.Equal((camera.transform.position - new Vector3(0, 7, -10)) * 0.5f, layer.transform.position);

		CameraChangeLocation change = camera.GetComponent<CameraChangeLocation>();
		float layerX = layer.transform.position.x;
		change.ChangePos(camera.transform.position + new Vector3(10, 0, 0));
		Assert.Equal(new Vector3(10, 0, 0), change.NewPosDiff());
		Engine.Step();
		// A 10-unit camera jump moves the layer by 10 × 0.5 = 5 in one step.
		Assert.Equal(layerX + 5f, layer.transform.position.x, 3);
		Scene.Run(5);
		Assert.False(change.isChangingCameraPos);
	}
}
