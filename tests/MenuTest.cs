// Intro titles and main menu, built as their scenes would be, and the menu rules.
using System;
using UnityEngine;
using Xunit;

// The main menu scene, built by the scene loader on every "mainmenu" load after progress is saved.
public abstract class MenuSceneTest : GameTest
{
	/// <summary>
	/// MainMenuScript sits on the "Main Camera" object; the tests read its LevelText,
	/// ProgressIndicator and scorecards after each input.
	/// </summary>
	protected MainMenuScript menu;
	/// <summary>
	/// Index 0 is the "WorldMenu" strip and indexes 1 to 5 are the "World1" to "World5" strips,
	/// filled in that order by the loop in Build.
	/// </summary>
	protected MenuScript[] strips = new MenuScript[6];
	protected OptionsMenuScript options;
	protected ScreenUIScript ui;

	protected MenuSceneTest()
	{
		// Every Application.LoadLevel goes through Build, so each load of "mainmenu" gets a fresh
		// copy of the scene; subclasses add scenes by overriding Build and calling the base first.
		EngineHost.SceneLoader = Build;
	}

	/// <summary>
	/// Scenes other than "mainmenu" are left alone, which lets an override build its own scene
	/// after calling the base.
	/// </summary>
	protected virtual void Build(string scene)
	{
		if (scene != "mainmenu") return;
		var root = new GameObject("MenuScene");
		root.SetActive(false);
		var u = Child("ScreenUI", root);
		ui = Add<ScreenUIScript>(u);
		var t = new Transform[8];
		// t[0] to t[3] go to the cnt fields and t[4] to t[7] to the key fields, each set in the
		// order Mov, Sel, Bck, Lok.
		for (int i = 0; i < 8; i++) t[i] = Child("icon" + i, u).transform;
		ui.cntMov = t[0]; ui.cntSel = t[1]; ui.cntBck = t[2]; ui.cntLok = t[3];
		ui.keyMov = t[4]; ui.keySel = t[5]; ui.keyBck = t[6]; ui.keyLok = t[7];
		ui.text1 = Add<GUIText>(Child("text1", u));
		ui.text2 = Add<GUIText>(Child("text2", u));
		ui.text3 = Add<GUIText>(Child("text3", u));
		ui.TransStrip = Add<GUITexture>(Child("strip", u));
		for (int w = 0; w < 6; w++)
		{
			var s = Child(w == 0 ? "WorldMenu" : "World" + w, root);
			// The world menu has five items, and strip w gets one item for each level of world
			// index w - 1; for example, strip 1 reads the level list of world index 0.
			int n = w == 0 ? 5 : ((string[])GameManagerScript.worldLevelHashtable[GameManagerScript.getWorldFromWorldIndex(w - 1)]).Length;
			// Items are made from the highest index down, and each sits at x equal to its index.
			for (int i = n - 1; i >= 0; i--) Child("item" + i, s, new Vector3(i, 0, 0));
			strips[w] = Add<MenuScript>(s);
			// Only strip 1 lists a secret, GUNPART2, and MainMenuEntersAWorldAndLoadsALevel
			// unlocks that one before it opens the menu.
			strips[w].secrets = w == 1 ? new[] { "GUNPART2" } : new string[0];
		}
		// Lit finds these six lit and dark pairs by name with GameObject.Find, so the names
		// "star1" to "star6" and "starNDark" must stay as they are.
		for (int i = 1; i <= 6; i++) { Add<Renderer>(Child("star" + i, root)); Add<Renderer>(Child("star" + i + "Dark", root)); }
		var cam = Child("Main Camera", root);
		Add<Camera>(cam);
		menu = Add<MainMenuScript>(cam);
		menu.menuColors = new Color[1];
		menu.blackness = Child("blackness", root);
		menu.unlockedParticles = Add<ParticleEmitter>(Child("particles", root));
		menu.ModeMonitor = Child("ModeMonitor", root);
		menu.MouseModel = Child("MouseModel", root);
		menu.LevelText = Text("LevelText", root);
		menu.SenseiText = Text("SenseiText", root);
		menu.ProgressIndicator = Text("ProgressIndicator", root);
		menu.Scorecard = Card("Scorecard", root);
		menu.wcsScorecard = Card("wcsScorecard", root);
		menu.CreditsChip = Child("CreditsChip", root).transform;
		menu.ScreenUI = ui;
		var o = Child("OptionsMenu", root);
		options = menu.OptionsMenu = Add<OptionsMenuScript>(o);
		options.mainMenuScript = menu;
		options.CreditsChip = menu.CreditsChip;
		// The order here sets the row order of the options menu: each text goes to y = -i, and
		// OptionsTest counts Down taps by it, with 4 for "sensei", 8 for "credits" and 9 for
		// "exit".
		string[] names = { "resolution", "windowed", "vsync", "aa", "sensei", "invert", "music", "sound", "credits", "exit" };
		var x = new TextMesh[10];
		options.items = new Transform[10];
		for (int i = 0; i < 10; i++) { x[i] = Text(names[i], o); x[i].transform.localPosition = new Vector3(0, -i, 0); options.items[i] = x[i].transform; }
		// Index 8 ("credits") gets no text field of its own, only its place in items.
		options.resolutionText = x[0]; options.windowedText = x[1]; options.vsyncText = x[2]; options.aaText = x[3]; options.senseiText = x[4];
		options.invertText = x[5]; options.musicText = x[6]; options.sfxText = x[7]; options.exitText = x[9];
		root.SetActive(true);
	}

	/// <summary>
	/// The scorecard children (three checks, a Timer text and a WR text) are made before
	/// ScorecardScript is added; StartTest builds the same set by hand.
	/// </summary>
	static ScorecardScript Card(string name, GameObject parent)
	{
		var c = Child(name, parent);
		Child("CheckNormal", c); Child("CheckHard", c); Child("CheckSpecial", c); Text("Timer", c); Text("WR", c);
		return Add<ScorecardScript>(c);
	}

	// City levels from..to-1 played (1 star, time 10.00 s + i hundredths) as a level would save them.
	protected static void Play(int from, int to)
	{
		for (int i = from; i < to; i++)
		{
			// The level is loaded by name first, so the two current-level calls below write to it;
			// for example, i = 1 saves time 1001, which the menu shows as "10.01s".
			Application.LoadLevel((string)GameManagerScript.getLevelNameAtIndex("city", i));
			GameManagerScript.updateDataForCurrentLevel(1);
			GameManagerScript.updateTimeForCurrentLevel(1000 + i);
		}
	}

	/// <summary>
	/// One Step after the load lets the menu scripts run their first frame before anything is
	/// asserted.
	/// </summary>
	protected static void OpenMenu() { Application.LoadLevel("mainmenu"); EngineHost.Step(); }

	/// <summary>
	/// StartGame has to come first so the save exists before Play writes to it, and the menu opens
	/// last so its strips read the saved progress.
	/// </summary>
	protected void StartMenu(int played)
	{
		StartGame();
		Play(0, played);
		OpenMenu();
	}

	/// <summary>
	/// Steps frame by frame until the level is loaded and returns how many frames that took; it
	/// returns 5000 if the level never loads, which the callers' InRange bounds then reject.
	/// </summary>
	protected static int Until(string level)
	{
		int f = 0;
		for (; f < 5000 && Application.loadedLevelName != level; f++) EngineHost.Step();
		return f;
	}
}

public class MenuTest : MenuSceneTest
{
	GameObject loading;
	Renderer black;
	GUITexture company;

	/// <summary>
	/// Builds the intro scene inactive and then switches it on, like Build does; the fields below
	/// keep the objects whose state the intro tests check.
	/// </summary>
	void Intro()
	{
		StartGame();
		var s = new GameObject("Intro");
		s.SetActive(false);
		var big = Child("BigText", s);
		Add<GUIText>(big); Add<GUIText>(Child("SmallText", big));
		company = Add<GUITexture>(Child("CompanyNameImage", s));
		// Both title images share a 400x100 inset, set through one chained assignment.
		Add<GUITexture>(Child("PublisherNameImage", s)).pixelInset = company.pixelInset = new Rect(0, 0, 400, 100);
		loading = Child("Loading", s);
		black = Add<Renderer>(Child("blackness", s));
		Add<Renderer>(Child("purpleness", s));
		Add<IntroTitleScript>(s);
		s.SetActive(true);
		GameManagerScript.toWorldMenu = false;
	}

	static string Timer(ScorecardScript s) { return s.transform.Find("Timer").gameObject.GetComponent<TextMesh>().text; }

	static bool Lit(string star) { return GameObject.Find(star).GetComponent<Renderer>().enabled; }

	/// <summary>
	/// Compares each transform's x position with x to three decimal places.
	/// </summary>
	static void Near(float x, params Transform[] ts) { foreach (Transform t in ts) Assert.Equal(x, t.position.x, 3); }

	[Fact]
	public void IntroRunsItsPhasesThenOpensTheWorldMenu()
	{
		Intro();
		// After 51 frames the blackness is at half alpha and the company image is still hidden; 45
		// frames later the image is fully shown and Loading is still off.
		EngineHost.Run(51);
		Assert.Equal(0.5f, black.material.color.a, 2);
		Assert.Equal(0, company.color.a);
		EngineHost.Run(45);
		Assert.Equal(1, company.color.a);
		Assert.False(loading.activeSelf);
		// The wait is counted from here, and mainmenu must load 1200 to 1215 frames later, with
		// Loading shown and the blackness opaque.
		Assert.InRange(Until("mainmenu"), 1200, 1215);
		Assert.True(loading.activeSelf);
		Assert.Equal(1, black.material.color.a);
		Assert.Equal("world", PlayerPrefs.GetString("currentWorld"));
	}

	[Fact]
	public void IntroSkipsOnAKey()
	{
		Intro();
		EngineHost.Run(100);
		// Jump after 100 frames loads mainmenu straight away, with the company image back at zero
		// alpha.
		EngineHost.Tap("Jump");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.Equal(0, company.color.a);
		Assert.Equal(1, black.material.color.a);
	}

	[Fact]
	public void MainMenuEntersAWorldAndLoadsALevel()
	{
		StartGame();
		Play(0, 2);
		GameManagerScript.updateSecretsUnlocked("GUNPART2");
		OpenMenu();
		Assert.Equal("world", PlayerPrefs.GetString("currentWorld"));
		Assert.Equal("Goto World", ui.text3.text);
		// Trigger on the world menu enters strip 1 at its first level; Play saved 1000 for level
		// 0, which shows as "10.00s" with only the first star pair lit.
		EngineHost.Tap("Trigger");
		Assert.Equal("1-1", menu.LevelText.text);
		Assert.Equal("10.00s", Timer(menu.Scorecard));
		Assert.True(Lit("star1Dark") && Lit("star1"));
		Assert.False(Lit("star2Dark") || Lit("star2"));
		EngineHost.Tap("Right");
		Assert.Equal("1-2", menu.LevelText.text);
		Assert.Equal("10.01s", Timer(menu.Scorecard));
		Assert.Equal("Play", ui.text3.text);
		// Back returns to the world menu, but the strip keeps its cursor on 1-2, so the second
		// Trigger loads the second city level, "shooting", and sets currentWorld to "city".
		EngineHost.Tap("Back");
		Assert.Equal("world", PlayerPrefs.GetString("currentWorld"));
		EngineHost.Tap("Trigger");
		EngineHost.Tap("Trigger");
		Assert.Equal("shooting", Application.loadedLevelName);
		Assert.Equal("city", PlayerPrefs.GetString("currentWorld"));
	}

	[Fact]
	public void LevelsOpenByProgressAndTheCursorStopsAtBothEnds()
	{
		StartMenu(2);
		// With two levels played, the world menu shows one item and the world strip shows three
		// (the two played and the next).
		Assert.Equal(1, strips[0].getActiveLength());
		Assert.Equal("", menu.ProgressIndicator.text);
		EngineHost.Tap("Trigger");
		Assert.Equal(3, strips[1].getActiveLength());
		// Forward jumps to the last open level, Right cannot go past it, and Backward goes back to
		// the first.
		EngineHost.Tap("Forward");
		Assert.Equal("1-3", menu.LevelText.text);
		EngineHost.Tap("Right");
		Assert.Equal("1-3", menu.LevelText.text);
		EngineHost.Tap("Backward");
		Assert.Equal("1-1", menu.LevelText.text);
		EngineHost.Tap("Trigger");
		// The first level of the first world opens "world1Intro" rather than the level itself.
		Assert.Equal("world1Intro", Application.loadedLevelName);
		Play(2, 8);
		OpenMenu();
		// Eight levels played opens twenty items on strip 1, while the world menu stays at one
		// item with item1 switched off.
		Assert.Equal(20, strips[1].getActiveLength());
		Assert.Equal(1, strips[0].getActiveLength());
		Assert.False(strips[0].transform.Find("item1").gameObject.activeSelf);
		Assert.Equal("8/11", menu.ProgressIndicator.text);
		Assert.Equal(1, menu.ProgressIndicator.transform.position.x);
		// Asking for zero items still leaves one open.
		strips[1].setActiveLength(0);
		Assert.Equal(1, strips[1].getActiveLength());
	}

	[Fact]
	public void ScreenUICentresItsRow()
	{
		StartMenu(0);
		// With nothing played, the Lok, Mov and Sel groups sit at x 0.35, 0.5 and 0.65, Bck is
		// moved to y = -1, and the strip is half the screen wide, starting a quarter of the way
		// in.
		Near(0.35f, ui.keyLok, ui.cntLok, ui.text1.transform);
		Near(0.5f, ui.keyMov, ui.text2.transform);
		Near(0.65f, ui.keySel, ui.text3.transform);
		Assert.Equal(-1, ui.keyBck.position.y);
		Assert.Equal(Screen.width * 0.5f, ui.TransStrip.pixelInset.width, 2);
		Assert.Equal(Screen.width * 0.25f, ui.TransStrip.pixelInset.x, 2);
		EngineHost.Tap("Trigger");
		// Inside a world the row moves to 0.425 and 0.575, Lok drops to y = -1, and the strip
		// narrows to 0.425 of the screen.
		Near(0.425f, ui.keyMov, ui.text2.transform);
		Near(0.575f, ui.keySel, ui.text3.transform);
		Assert.Equal(-1, ui.keyLok.position.y);
		Assert.Equal(Screen.width * 0.425f, ui.TransStrip.pixelInset.width, 2);
	}

	[Fact]
	public void HoldingSemicolonOpensDeveloperModeAndMMutesMusic()
	{
		StartMenu(0);
		// A hold let go after 100 frames does not count toward the next one; the second hold has
		// not turned developer mode on at 140 frames but has by 155.
		EngineHost.Press(";"); EngineHost.Run(100); EngineHost.Release(";"); EngineHost.Step();
		EngineHost.Press(";"); EngineHost.Run(140);
		Assert.False(GameManagerScript.developermode);
		EngineHost.Run(15);
		EngineHost.Release(";");
		Assert.True(GameManagerScript.developermode);
		// Developer mode opens every item: five on the world menu and twenty on strip 1.
		Assert.Equal(5, strips[0].getActiveLength());
		Assert.Equal(20, strips[1].getActiveLength());
		EngineHost.Tap("Right");
		EngineHost.Tap("Trigger");
		Assert.Equal("village", PlayerPrefs.GetString("currentWorld"));
		// The defaults passed to GetInt differ from the values expected, so each assertion only
		// passes if "m" actually wrote the setting.
		EngineHost.Tap("m");
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.True(GameManagerScript.gameMusic.audio.mute);
		EngineHost.Tap("m");
		Assert.Equal(1, PlayerPrefs.GetInt("music", 0));
	}
}
