/*
 * Exercises look, camera and scenery scripts, mostly on bare objects made active with one
 * component each. Mouse look is checked against the saved sensitivity and invert settings and in
 * its per-axis modes, including the copies from the part002 alias. The flycam is held between the
 * fall height and a ceiling, and a camera rig tour survives reloads. Further cases cover ground
 * placement, music level and mute, key-hint scaling, joystick-only visibility and time-driven
 * animators.
 */
extern alias part002;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LookTest : LevelTest
{
	/// <summary>
	/// The object is active from the start, so the component wakes as soon as it is added.
	/// </summary>
	static T Make<T>(Vector3 at = default(Vector3)) where T : Component
	{
		var g = new GameObject(typeof(T).Name);
		g.transform.position = at;
		return Add<T>(g);
	}

	/// <summary>
	/// Passes when the two vectors differ by less than 0.001 in length.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3, a + " " + b); }

	[Fact]
	public void MouseLookTurnsBySensitivityAndInvert()
	{
		StartGame();
		GameManagerScript.setMouseSensitivity(10);
		GameManagerScript.invertMousePotential();
		Transform head = Make<MouseLook>().transform;
		EngineHost.SetAxis("Mouse X", 1);
		EngineHost.SetAxis("JoystickLookX", 1);
		EngineHost.SetAxis("Mouse Y", 1);
		EngineHost.Step();
		// With sensitivity 10 and invert on, one step with all three axes at 1 turns the head 15
		// degrees in yaw and 7.5 in pitch.
		Assert.Equal(15, head.localEulerAngles.y, 2);
		Assert.Equal(7.5f, head.localEulerAngles.x, 2);
	}

	[Fact]
	public void LookAxesModesClampPitch()
	{
		StartGame();
		var both = Make<MouseLook>().transform;
		var yaw = Make<MouseLook>(); yaw.axes = RotationAxes.MouseX;
		var pitch = Make<MouseLook>(); pitch.axes = RotationAxes.MouseY;
		var other = Make<part002::MouseLook>().transform;
		var cs = Make<part002::MouseLookCS>().transform;
		EngineHost.SetAxis("Mouse X", 1);
		EngineHost.SetAxis("Mouse Y", 2);
		EngineHost.Run(3);
		// Three steps with Mouse X at 1 give a yaw of 45. The pitch clamps at -60, which
		// localEulerAngles reports as 300.
		foreach (Transform t in new[] { both, other, cs }) Near(new Vector3(300, 45, 0), t.localEulerAngles);
		Near(new Vector3(0, 45, 0), yaw.transform.localEulerAngles);
		Near(new Vector3(300, 0, 0), pitch.transform.localEulerAngles);
	}

	[Fact]
	public void FlycamKeptBetweenFallHeightAndCeiling()
	{
		Enter("jumping");
		var g = new GameObject("Flycam");
		g.SetActive(false);
		Add<CharacterController>(g);
		Add<FlycamControllerScript>(g);
		g.SetActive(true);
		Transform t = g.transform;
		t.position = new Vector3(0, -19.9f, 0);
		t.rotation = Quaternion.Euler(90, 0, 0);
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Run(2);
		// Facing down from -19.9 stops at the fall height of -20, and facing up from 99.9 stops at
		// 100.
		Assert.Equal(-20, t.position.y, 3);
		t.position = new Vector3(0, 99.9f, 0);
		t.rotation = Quaternion.Euler(-90, 0, 0);
		EngineHost.Run(2);
		Assert.Equal(100, t.position.y, 3);
		t.rotation = Quaternion.Euler(0, 0, 0);
		EngineHost.SetAxis("Vertical", 0.5f);
		EngineHost.Step();
		// Level and with Vertical at 0.5, one step moves the flycam forward by 0.05.
		Assert.Equal(0.05f, t.position.z, 3);
	}

	static void Rig(float x)
	{
		var r = new GameObject("rig");
		Add<Renderer>(Child("start", r, new Vector3(x, 0, 0)));
		Add<Renderer>(Child("end", r, new Vector3(x, 0, 10)));
		Add<Renderer>(Child("lookat", r, new Vector3(x, 10, 10)));
		Add<CameraRig>(r);
	}

	[Fact]
	public void CameraRigTourSwitchesOnSpaceReloadsOnR()
	{
		// These statics outlive a scene and a test, so they are zeroed first.
		foreach (string f in new[] { "count", "owner" }) typeof(CameraRig).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		int loads = 0;
		// Every load makes a camera and two rigs at x 0 and 10, and counts itself.
		EngineHost.SceneLoader = n => { loads++; new GameObject("Main Camera"); Rig(0); Rig(10); };
		Application.LoadLevel("tour");
		EngineHost.Step();
		Transform cam = GameObject.Find("Main Camera").transform;
		Assert.Equal(Vector3.zero, cam.position);
		// The lookat point is 10 up and 10 ahead of the start, which is a 45 degree upward pitch
		// reported as 315.
		Assert.Equal(315, cam.eulerAngles.x, 3);
		EngineHost.Tap("space");
		EngineHost.Step(13);
		EngineHost.Step();
		Assert.Equal(10, cam.position.x);
		Assert.InRange(cam.position.z, 3, 3.2f);
		EngineHost.Tap("r");
		EngineHost.Step();
		// After the reload the camera stays on the second rig at x 10, and space then wraps it
		// back to the first.
		Assert.Equal(2, loads);
		cam = GameObject.Find("Main Camera").transform;
		Assert.Equal(10, cam.position.x);
		EngineHost.Tap("space");
		EngineHost.Step();
		Assert.Equal(0, cam.position.x);
	}

	[Fact]
	public void ObjectPlacerPutsCopiesOnTheGroundLayer()
	{
		var ground = Make<Collider>().gameObject;
		// Only this narrow strip is on layer 11. The wider collider at y 3 is on another layer and
		// catches no copies.
		ground.layer = 11;
		ground.transform.localScale = new Vector3(0.6f, 1, 10);
		Make<Collider>(new Vector3(0, 3, 0)).transform.localScale = new Vector3(10, 1, 10);
		var grass = new GameObject("Grass");
		var ys = new List<float>();
		foreach (bool drop in new[] { true, false })
		{
			var g = new GameObject("Placer");
			g.SetActive(false);
			g.transform.position = new Vector3(0, 5, 0);
			g.transform.localScale = new Vector3(2, 1, 2);
			var p = Add<ObjectPlacerScript>(g);
			p.spacing = 0.5f; p.groundClearance = 0.1f; p.@object = grass; p.drop = drop;
			g.SetActive(true);
			// Each placer turns itself off after placing.
			Assert.False(g.activeSelf);
		}
		foreach (Transform t in ObjectPlacerScript.GrassManager.transform) ys.Add(t.position.y);
		// Of the 12 copies, 3 land on the strip at 0.6. The other 9 stay at 5.1, which is the
		// placer's y of 5 plus the 0.1 clearance.
		Assert.Equal(12, ys.Count);
		Assert.Equal(3, ys.FindAll(y => System.Math.Abs(y - 0.6f) < 1e-4).Count);
		Assert.Equal(9, ys.FindAll(y => System.Math.Abs(y - 5.1f) < 1e-4).Count);
	}

	[Fact]
	public void MusicFadesPlaysTheWorldsTrackAndMutes()
	{
		PlayerPrefs.SetString("currentWorld", "forest");
		Enter("torpedointro");
		AudioSource audio = GameManagerScript.gameMusic.audio;
		// The "forest" world saved in PlayerPrefs selects music3.
		Assert.Equal("music3", audio.clip.name);
		Assert.True(audio.isPlaying);
		GameManagerScript.gameMusic.panVolume(0, 1);
		EngineHost.Run(25);
		Assert.InRange(audio.volume, 0.32f, 0.33f);   // halfway from the full level, 0.65 * 0.5
		EngineHost.Run(30);
		Assert.Equal(0, audio.volume);
		GameManagerScript.gameMusic.panVolume(1, 0);   // no fade time: the level is set on the next frame
		EngineHost.Step();
		Assert.Equal(0.65f, audio.volume);
		GameManagerScript.gameMusic.attemptChangeTrack("menu");
		Assert.Equal("music0", audio.clip.name);
		GameManagerScript.gameMusic.toggleMute();
		Assert.True(audio.mute);
		// Mute survives an engine reset and a fresh game start.
		EngineHost.Reset();
		StartGame();
		Assert.True(GameManagerScript.gameMusic.audio.mute);
	}

	[Fact]
	public void KeyHintsGrowWhileHeldJoystickOnlyShows()
	{
		var hints = new List<KeyPresserScript>();
		foreach (var (id, type) in new[] { ("Jump", InputType.Button), ("q", InputType.Key), ("Horizontal", InputType.AxisPlus), ("Vertical", InputType.AxisMinus) })
		{
			var k = Make<KeyPresserScript>();
			k.id = id; k.inputType = type;
			k.transform.localScale = new Vector3(2, 2, 2);
			hints.Add(k);
		}
		EngineHost.Press("Jump"); EngineHost.Press("q");
		EngineHost.SetAxis("Horizontal", 1); EngineHost.SetAxis("Vertical", 1);
		EngineHost.Step();
		// A held input grows its hint from 2 to 2.8. The minus-axis hint ignores a positive
		// Vertical, and once the input is let go the hint returns to 2.
		Assert.Equal(new[] { 2.8f, 2.8f, 2.8f, 2f }, hints.ConvertAll(k => k.transform.localScale.x));
		EngineHost.Release("Jump"); EngineHost.Release("q"); EngineHost.SetAxis("Vertical", -1);
		EngineHost.Step();
		Assert.Equal(new[] { 2f, 2f, 2.8f, 2.8f }, hints.ConvertAll(k => k.transform.localScale.x));
		GameManagerScript.isJoystick = false;
		var pad = Make<JoystickOnlyScript>();
		var mouse = Make<JoystickOnlyScript>();
		mouse.invert = true;
		EngineHost.Step();
		// With no joystick the plain script hides its object, while the inverted one stays
		// visible.
		Assert.False(pad.gameObject.activeSelf);
		Assert.True(mouse.gameObject.activeSelf);
	}

	[Fact]
	public void AnimatorsSpinDriftPulseScrollAndFaceTheCamera()
	{
		Make<Camera>(new Vector3(0, 0, 10));
		var a = Make<SimpleAnimator>();
		a.rotate = new Vector3(0, 90, 0); a.translate = new Vector3(1, 0, 0);
		a.scale = Vector3.one; a.scaleDiv = 1;
		var c = Make<Colorizer>();
		c.gameObject.AddComponent(typeof(Renderer));
		c.direction = new Vector2(1, 0); c.speed = 2;
		var grass = Make<GrassScript>(new Vector3(10, 0, 10)).transform;
		EngineHost.Step(0.5f);
		// Half a second at 90 degrees per second gives 45, and a drift of 1 per second gives 0.5.
		Assert.Equal(45, a.transform.eulerAngles.y, 3);
		Assert.Equal(0.5f, a.transform.position.x, 3);
		Assert.Equal(1, a.transform.localScale.x, 3);
		// The grass at (10,0,10) turns toward the camera at (0,0,10), which gives a yaw of 270.
		Assert.Equal(270, grass.eulerAngles.y, 3);
		EngineHost.Step(1);
		Assert.Equal(1 + Mathf.Sin(0.5f), a.transform.localScale.x, 3);
		Assert.Equal(0.1f, c.renderer.material.mainTextureOffset.x, 3);
	}
}
