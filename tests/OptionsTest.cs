// The options menu (opened from the main menu) and the credits scene, with their rules.
using UnityEngine;
using Xunit;

public class OptionsTest : MenuSceneTest
{
	GUIText big;
	Renderer whiteness;

	/// <summary>
	/// The base builds "mainmenu" and returns for any other scene, so the credits scene is built
	/// here after it, inactive until its fields are set.
	/// </summary>
	protected override void Build(string scene)
	{
		base.Build(scene);
		if (scene != "credits") return;
		var c = new GameObject("Credits");
		c.SetActive(false);
		big = Add<GUIText>(Child("BigText", c));
		Add<GUIText>(Child("SmallText", c));
		whiteness = Add<Renderer>(Child("whiteness", c));
		Add<CreditsTextsScript>(c);
		c.SetActive(true);
	}

	/// <summary>
	/// Back on the world menu opens the options menu on its first row; down moves the cursor that
	/// many rows in the order set in Build.
	/// </summary>
	void OpenOptions(int down)
	{
		StartMenu(0);
		EngineHost.Tap("Back");
		for (int i = 0; i < down; i++) EngineHost.Tap("Down");
	}

	[Fact]
	public void OptionsChangeSettingsShowCreditsAndClose()
	{
		OpenOptions(4);
		// Holding Right for 50 frames raises the sensitivity to 24, and both the text and the
		// stored value show it.
		EngineHost.Press("Right"); EngineHost.Run(50); EngineHost.Release("Right"); EngineHost.Step();
		Assert.Equal("sensitivity\n24", options.senseiText.text);
		Assert.Equal(24, PlayerPrefs.GetFloat("sensitivity"), 2);
		EngineHost.Tap("Down"); EngineHost.Tap("Right");
		Assert.Equal("look\ninverted", options.invertText.text);
		Assert.Equal(-1, PlayerPrefs.GetInt("mousePotential"));
		EngineHost.Tap("Down"); EngineHost.Tap("Right");
		Assert.Equal("music off", options.musicText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		// On the sfx row Left turns sound off as well, so both directions toggle it.
		EngineHost.Tap("Down"); EngineHost.Tap("Left");
		Assert.Equal("sfx off", options.sfxText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("sfx", 1));
		// Row 8 is credits: Trigger shows the CreditsChip and the Mov label changes to "Scroll".
		EngineHost.Tap("Down"); EngineHost.Tap("Trigger");
		Assert.True(menu.CreditsChip.gameObject.activeSelf);
		Assert.Equal("Scroll", ui.text2.text);
		EngineHost.Press("Down"); EngineHost.Run(10); EngineHost.Release("Down"); EngineHost.Step();
		Assert.Equal(0.45f, menu.CreditsChip.position.y - menu.transform.position.y, 3);   // 0.1 + one 0.1 step from 0.25
		// Back closes the credits first, then a second Back closes the options; the menu then
		// shows the new sensitivity and "Options" in text1.
		EngineHost.Tap("Back");
		Assert.False(menu.CreditsChip.gameObject.activeSelf);
		Assert.True(options.gameObject.activeSelf);
		EngineHost.Tap("Back");
		Assert.False(options.gameObject.activeSelf);
		Assert.Equal("24", menu.SenseiText.text);
		Assert.Equal("Options", ui.text1.text);
	}

	[Fact]
	public void AResolutionIsChosenThenSetAndWindowedToggles()
	{
		OpenOptions(0);
		// A resolution picked with Right is marked with "*" until Trigger applies it, and then the
		// mark is dropped.
		EngineHost.Tap("Right"); EngineHost.Tap("Right");
		Assert.Equal("resolution\n1920x1080*", options.resolutionText.text);
		EngineHost.Tap("Trigger");
		Assert.Equal(1920, Screen.width);
		Assert.Equal("resolution\n1920x1080", options.resolutionText.text);
		// After the toggle the screen is still full-screen, and the row offers to go windowed.
		EngineHost.Tap("Down"); EngineHost.Tap("Right");
		Assert.True(Screen.fullScreen);
		Assert.Equal("go\nwindowed", options.windowedText.text);
		// The screen is set to 1280x720 windowed before the test ends.
		Screen.SetResolution(1280, 720, false);
	}

	[Fact]
	public void AaAndVsyncCycleAndAreStored()
	{
		OpenOptions(2);
		EngineHost.Tap("Right");
		Assert.Equal("vsync off", options.vsyncText.text);
		// Right turns vsync off and sets vSyncCount to 0; with vSyncCount then forced to 2, Left
		// stores 1.
		Assert.Equal(0, QualitySettings.vSyncCount);
		EngineHost.Tap("Left");
		Assert.Equal("vsync on", options.vsyncText.text);
		QualitySettings.vSyncCount = 2;
		EngineHost.Tap("Left");
		Assert.Equal(1, PlayerPrefs.GetInt("vsync", 0));
		EngineHost.Tap("Down");
		// Right steps through 2, 4 and 8, and Left steps back through 4 and 2, then from 2 goes
		// round to 8.
		for (int i = 0; i < 6; i++)
		{
			int aa = new[] { 2, 4, 8, 4, 2, 8 }[i];
			EngineHost.Tap(i < 3 ? "Right" : "Left");
			Assert.Equal(aa + "x AA", options.aaText.text);
			Assert.Equal(aa, PlayerPrefs.GetInt("aa", 0));
		}
		// With antiAliasing cleared to 0 outside the menu, Right sets it to 8.
		QualitySettings.antiAliasing = 0;
		EngineHost.Tap("Right");
		Assert.Equal(8, QualitySettings.antiAliasing);
	}

	[Fact]
	public void ExitAsksFirstAndMovingAwayCancels()
	{
		OpenOptions(0);
		// Up on the first row stays there ("Set"); after 11 Downs the cursor has stopped on exit,
		// the tenth and last row.
		EngineHost.Tap("Up");
		Assert.Equal("Set", ui.text3.text);
		for (int i = 0; i < 11; i++) EngineHost.Tap("Down");
		Assert.Equal("Exit", ui.text3.text);
		// The first Trigger only asks; moving away and back resets the label, so two more Triggers
		// are needed before quitting.
		EngineHost.Tap("Trigger");
		Assert.Equal("really exit?", options.exitText.text);
		Assert.Equal("Confirm", ui.text3.text);
		EngineHost.Tap("Up"); EngineHost.Tap("Down");
		Assert.Equal("exit game", options.exitText.text);
		EngineHost.Tap("Trigger");
		Assert.False(EngineHost.QuitRequested);
		EngineHost.Tap("Trigger");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void EndGameRollsTheCreditsBackToTheWorldMenu()
	{
		// A MiscScript with endGame set, touched by an object tagged Player, loads the credits
		// scene.
		StartGame();
		var end = new GameObject("End");
		var misc = Add<MiscScript>(end);
		misc.endGame = misc.musicOff = true;
		var player = new GameObject("Player");
		player.tag = "Player";
		Add<Collider>(player);
		EngineHost.Trigger(end, player);
		Assert.Equal("credits", Application.loadedLevelName);
		// The big text is empty after 2 frames and shows its title after 305 more; mainmenu
		// follows 2200 to 2215 frames later, with whiteness opaque and currentWorld set to
		// "world".
		EngineHost.Run(2);
		Assert.Equal("", big.text);
		EngineHost.Run(305);
		Assert.Equal("Lovely Planet", big.text);
		GameManagerScript.toWorldMenu = false;
		Assert.InRange(Until("mainmenu"), 2200, 2215);
		Assert.Equal(1, whiteness.material.color.a);
		Assert.Equal("world", PlayerPrefs.GetString("currentWorld"));
	}

	[Fact]
	public void MiscScriptAnswersOnlyThePlayerAndFadesMusic()
	{
		StartGame();
		var zone = new GameObject("Zone");
		Add<MiscScript>(zone).musicOff = true;
		var player = new GameObject("Player");
		Add<Collider>(player);
		AudioSource music = GameManagerScript.gameMusic.audio;
		// The first touch comes from an untagged object, so the music stays above half volume 200
		// frames later.
		EngineHost.Trigger(zone, player);
		EngineHost.Run(200);
		Assert.True(music.volume > 0.5f);
		player.tag = "Player";
		// Once the object is tagged Player, the volume falls into 0.1 to 0.5 within 80 frames and
		// reaches 0 after 80 more; no level loads, since endGame is not set.
		EngineHost.Trigger(zone, player);
		EngineHost.Run(80);
		Assert.InRange(music.volume, 0.1f, 0.5f);
		EngineHost.Run(80);
		Assert.Equal(0, music.volume);
		Assert.Equal("", Application.loadedLevelName);
	}
}
