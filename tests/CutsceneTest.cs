/*
 * Runs a two-shot intro cutscene built by Scene frame by frame through EngineHost, sampling the
 * black overlay's alpha, the camera's x and the loaded level, then checks that the skip keys cut
 * one shot or the whole scene.
 */
using UnityEngine;
using Xunit;

public class CutsceneTest : GameTest
{
	Transform cam;
	Renderer black;

	// A world intro scene: two 1 s shots (fade in 0.5 s on the first, fade out 0.5 s on the second), shot i from x=20i to x=20i+10.
	void Scene(string level)
	{
		cam = Add<Camera>(new GameObject("CutsceneCamera")).transform;
		black = Add<Renderer>(new GameObject("blackness"));
		var g = new GameObject("Cutscene");
		// Filled while inactive and switched on last, so the script starts with its shots and
		// fades already set.
		g.SetActive(false);
		var c = Add<CutsceneManagerScript>(g);
		c.levelToLoad = level;
		c.cameraTimes = new[] { 1f, 1f };
		c.fadein = new[] { 0.5f, 0 };
		c.fadeout = new[] { 0, 0.5f };
		c.cutsceneCameras = new Transform[4];
		// Cameras sit at x = 0, 10, 20, 30; shot i glides between cameras 2i and 2i+1.
		for (int i = 0; i < 4; i++) c.cutsceneCameras[i] = Child("shot" + i, null, new Vector3(i * 10, 0, 0)).transform;
		g.SetActive(true);
	}

	[Fact]
	public void CutsceneGlidesThroughShotsWithFadesThenLoadsTheLevel()
	{
		StartGame();
		Scene("jumping");
		Assert.Equal(1, black.material.color.a);
		EngineHost.Run(13);
		// At 0.02 s a frame, 13 frames are 0.26 s: alpha 1 - 0.26/0.5 = 0.48, x 0.26 * 10 = 2.6.
		Assert.Equal(0.48f, black.material.color.a, 2);
		Assert.Equal(2.6f, cam.position.x, 2);
		EngineHost.Run(38);
		Assert.Equal(20, cam.position.x, 2);
		Assert.Equal(0, black.material.color.a);
		EngineHost.Run(38);
		// Shot 1 began at frame 51, so 38 frames later is 0.76 s in: x 20 + 7.6, alpha (0.76 -
		// 0.5)/0.5 = 0.52.
		Assert.Equal(0.52f, black.material.color.a, 2);
		Assert.Equal(27.6f, cam.position.x, 2);
		Assert.Equal(0, GameManagerScript.gameMusic.audio.volume);
		EngineHost.Run(100);
		Assert.Equal(1, black.material.color.a);
		Assert.NotEqual("jumping", Application.loadedLevelName);
		EngineHost.Run(15);
		Assert.Equal("jumping", Application.loadedLevelName);
		Assert.Equal("jumping", GameManagerScript.currentLevelName);
	}

	[Fact]
	public void TriggerOrReturnSkipsAShotTabOrBackSkipsAll()
	{
		StartGame();
		Scene("jumping");
		EngineHost.Tap("Trigger");
		EngineHost.Step();
		Assert.InRange(cam.position.x, 20, 20.5f);
		Assert.Equal(0, black.material.color.a);
		Assert.NotEqual("jumping", Application.loadedLevelName);
		EngineHost.Tap("Return");
		Assert.Equal("jumping", Application.loadedLevelName);
		foreach (string key in new[] { "Tab", "Back", "Forward", "Backward" })
		{
			Scene(key);
			EngineHost.Tap(key);
			Assert.Equal(key, Application.loadedLevelName);
		}
	}
}
