/*
 * Drives the level keys through LevelManagerScript. Restart resets the run, and Backward and
 * Forward move between levels according to the saved unlocks. In play, Back leaves only when
 * pressed while its prompt shows. The sensitivity, invert and gun colour keys write PlayerPrefs
 * and update the gun and camera.
 */
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class LevelKeysTest : LevelPlay
{
	[Fact]
	public void KeysRestartStepBackAndLeaveTheLevel()
	{
		Enter("shooting");
		EngineHost.Tap("Trigger");
		EngineHost.Collide(turret, Fire());
		EngineHost.Tap("Restart");
		Assert.Equal(GameState.gsReady, LevelManagerScript.gameState);
		Assert.Equal(0, LevelManagerScript.enemiesDefeated);
		EngineHost.Tap("Backward");
		Assert.Equal("jumping", Application.loadedLevelName);
		EngineHost.Step();
		EngineHost.Tap("Trigger");
		// In play the first Back only raises the prompt, so the second Back is needed to reach the
		// main menu.
		EngineHost.Tap("Back");
		Assert.Equal("jumping", Application.loadedLevelName);
		EngineHost.Tap("Back");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void CityForwardOpensPastCityUnlocksAtAndShiftForwardGoesBack()
	{
		// The save marks seven levels with 999u and byte 1 each, followed by the secrets and end
		// markers.
		var save = new System.Collections.Generic.List<object> { "$LPSAVEV1" };
		foreach (string level in new[] { "jumping", "shooting", "twotier", "corridors", "strafeshooting", "roomclear", "twovertical" })
			save.AddRange(new object[] { level, 999u, (byte)1 });
		save.AddRange(new object[] { "$SECRETS", "$END" });
		StartTest.PutSave(save.ToArray());
		Enter("straightshooting");
		// Forward does nothing before this level is won. After the win it opens twotier, and with
		// LeftShift held it goes back to straightshooting.
		EngineHost.Tap("Forward");
		Assert.Equal("straightshooting", Application.loadedLevelName);
		EngineHost.Tap("Trigger");
		EngineHost.Collide(turret, Fire());
		EngineHost.Trigger(player, end);
		EngineHost.Tap("Forward");
		Assert.Equal("twotier", Application.loadedLevelName);
		EngineHost.Step();
		EngineHost.Press("LeftShift");
		EngineHost.Tap("Forward");
		Assert.Equal("straightshooting", Application.loadedLevelName);
	}

	[Fact]
	public void InPlayASecondBackCountsOnlyWhileThePromptShows()
	{
		Enter("jumping");
		// Zero gravity keeps the player from falling and failing the run during the 80 steps.
		player.GetComponent<CharacterMotor>().movement.gravity = 0;
		EngineHost.Tap("Trigger");
		EngineHost.Tap("Back");
		// Eighty steps let the prompt lapse, so the next Back counts as a first press again.
		EngineHost.Run(80);
		EngineHost.Tap("Back");
		Assert.Equal("jumping", Application.loadedLevelName);
		EngineHost.Tap("Back");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void SensitivityInvertAndGunColoursOpenedBySecrets()
	{
		Enter("jumping");
		Gun gun = LevelManagerScript.gun;
		// Each material's red value equals its index, so the buckle colour shows which colour was
		// chosen.
		gun.buckleMaterials = new Material[5];
		for (int i = 0; i < 5; i++)
		{
			gun.buckleMaterials[i] = Add<Renderer>(new GameObject("buckle")).material;
			gun.buckleMaterials[i].color = new Color(i, 0, 0);
		}
		// Holding "-" for 25 steps should leave the sensitivity at 18, and holding "=" for 50
		// should bring the look modifier to 1.1.
		EngineHost.Press("-"); EngineHost.Run(25); EngineHost.Release("-");
		Assert.Equal(18, PlayerPrefs.GetFloat("sensitivity"), 3);
		Assert.Equal("18", gun.senseiText.text);
		EngineHost.Press("="); EngineHost.Run(50); EngineHost.Release("=");
		Assert.Equal(1.1f, player.GetComponent<MouseLook>().sensitivityModifier, 3);
		EngineHost.Tap("i");
		Assert.Equal(-1, PlayerPrefs.GetInt("mousePotential"));
		Assert.Equal(-1, player.transform.Find("Main Camera").gameObject.GetComponent<MouseLook>().invert);
		// Inverting also flips the sensitivity text by 180 degrees.
		Assert.Equal(180, gun.senseiText.transform.localEulerAngles.z, 1);
		EngineHost.Tap("Alpha3");
		// Colour 3 is refused until the GUNPART3 secret is unlocked. After the unlock, the presses
		// end with colour 2 and the buckle showing red 2.
		Assert.Equal(0, PlayerPrefs.GetInt("guncolor"));
		GameManagerScript.updateSecretsUnlocked("GUNPART3");
		EngineHost.Tap("Alpha3");
		EngineHost.Tap("Alpha4");
		Assert.Equal(2, PlayerPrefs.GetInt("guncolor"));
		Assert.Equal(2, gun.buckleFront.renderer.material.color.r);
		EngineHost.Tap("Alpha1");
		Assert.Equal(0, PlayerPrefs.GetInt("guncolor"));
	}
}
