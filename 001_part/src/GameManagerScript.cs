/*
 * Keeps one game manager alive across scene loads and shares its state as statics: world and level
 * tables, progress counters, sound clips and settings kept in PlayerPrefs. Start loads clips and
 * settings, builds the tables in initialize, then runs checkWorldCompletion once before setting
 * gameInitialized. Later runs can then compare against that first pass and set celebrateWorld.
 * Navigation walks the ordered level arrays and loads scenes by name. Level data, times, secrets,
 * stats and achievements all go through the SteamManager component on the same GameObject, whose
 * methods are looked up by name at run time, so steamManager must be set before any of those
 * helpers are called.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Holds everything in static fields, so other scripts reach it as GameManagerScript without a
/// reference; the one instance that survives Awake supplies the GameObject, AudioSource and
/// SteamManager component behind those statics.
/// </summary>
[System.Serializable]
public class GameManagerScript : MonoBehaviour
{
	/// <summary>
	/// Set only by loadLevel; navigation reads Application.loadedLevelName instead, so the two can
	/// differ when a scene is loaded some other way.
	/// </summary>
	public static string currentLevelName;
	/// <summary>
	/// Reset to an empty string at the start of each checkWorldCompletion run; afterwards it holds
	/// the world whose stars changed, or the world just unlocked.
	/// </summary>
	public static string celebrateWorld;
	/// <summary>
	/// Stays false during the first checkWorldCompletion run in Start, so that run only records
	/// baseline values and raises no celebration.
	/// </summary>
	public static bool gameInitialized;
	public static string currentWorld;
	public static bool developermode;
	/// <summary>
	/// Maps each world name to its ordered string[] of scene names; that order decides which scene
	/// comes next or before in gotoNextLevel and gotoPrevLevel.
	/// </summary>
	public static Hashtable worldLevelHashtable;
	/// <summary>
	/// Per-world count of levels with any saved data needed to unlock the next world.
	/// </summary>
	public static Hashtable worldProgressCountHashtable;
	/// <summary>
	/// Per-world AND of all level data bits, so a bit stays set only if every level in the world
	/// has it.
	/// </summary>
	public static Hashtable worldCompletionHashtable;
	/// <summary>
	/// Per-world count of levels whose saved data is nonzero.
	/// </summary>
	public static Hashtable worldCompletionCountHashtable;
	/// <summary>
	/// Per-world total of set low bits over all levels, up to three per level.
	/// </summary>
	public static Hashtable worldStarCountHashtable;
	public static bool isJoystick;
	public static AudioClip harpSound;
	public static AudioClip unfreezeSound;
	public static AudioClip slutchSound;
	public static AudioClip sadWhistleSound;
	public static AudioClip menuItemSound;
	public static AudioClip menuItemBackSound;
	public static AudioClip paperSound;
	public static AudioClip enterMainMenuSound;
	public static AudioClip punchSound;
	public static AudioClip yaySound;
	public static AudioClip sizzleSound;
	public static AudioClip crashSound;
	public static AudioClip gongSound;
	public static AudioClip endJingle;
	public static AudioClip resetByPlayerSound;
	public static AudioClip storeBellsSound;
	public static AudioClip magicChimeSound;
	public static GameMusicScript gameMusic;
	public static Component steamManager;
	public static AudioSource classAudio;
	/// <summary>
	/// Guard for the single instance; it stays set for the whole session, so every later copy of
	/// this object destroys itself in Awake.
	/// </summary>
	private static bool created;
	/// <summary>
	/// Set to true again when gotoNextLevel runs past the last level of a world.
	/// </summary>
	public static bool toWorldMenu = true;
	/// <summary>
	/// Starting far in the past lets the first timed sound play even when Time.time is still near
	/// zero.
	/// </summary>
	public static float lastFallTime = -100;
	public static float lastStartTime = -100;
	public static int cityUnlocksAt = 7;
	public static string secretKey = "YOUR_SECRET_KEY";
	public static string addScoreUrl = "http://scores.example/addscore.php?";
	public static float sensitivity = 20;
	public static int mousePotential = 1;

	/// <summary>
	/// The first instance marks itself to survive scene loads; any copy that appears later, such as
	/// when a scene holding this object is loaded again, is destroyed, so the statics keep pointing
	/// at the first one.
	/// </summary>
	public virtual void Awake ()
	{
		if ( ! GameManagerScript.created ) {
			UnityEngine.Object.DontDestroyOnLoad (gameObject);
			GameManagerScript.created = true;
		} else {
			UnityEngine.Object.Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Order matters here: steamManager must be found before initialize, because initialize ends
	/// with refreshWorldRecords, which calls into it. checkWorldCompletion must run before
	/// gameInitialized becomes true, so the stored values are filled without triggering
	/// celebrations.
	/// </summary>
	public virtual void Start ()
	{
		steamManager = GetComponent ("SteamManager");
		// Defaults to city when no world has been saved yet.
		currentWorld = PlayerPrefs.GetString ("currentWorld", "city");
		sensitivity = PlayerPrefs.GetFloat ("sensitivity", 20);
		GameManagerScript.slutchSound = (AudioClip)Resources.Load ("slutch", typeof(AudioClip));
		GameManagerScript.unfreezeSound = (AudioClip)Resources.Load ("crackle", typeof(AudioClip));
		GameManagerScript.harpSound = (AudioClip)Resources.Load ("harp", typeof(AudioClip));
		GameManagerScript.sadWhistleSound = (AudioClip)Resources.Load ("sadWhistle", typeof(AudioClip));
		GameManagerScript.menuItemSound = (AudioClip)Resources.Load ("menuButton", typeof(AudioClip));
		GameManagerScript.menuItemBackSound = (AudioClip)Resources.Load ("menuButton", typeof(AudioClip));
		GameManagerScript.paperSound = (AudioClip)Resources.Load ("paper", typeof(AudioClip));
		GameManagerScript.punchSound = (AudioClip)Resources.Load ("punch", typeof(AudioClip));
		GameManagerScript.sizzleSound = (AudioClip)Resources.Load ("sizzle", typeof(AudioClip));
		GameManagerScript.crashSound = (AudioClip)Resources.Load ("fruitSplat3", typeof(AudioClip));
		GameManagerScript.endJingle = (AudioClip)Resources.Load ("endJingle", typeof(AudioClip));
		GameManagerScript.gongSound = (AudioClip)Resources.Load ("gong2", typeof(AudioClip));
		GameManagerScript.storeBellsSound = (AudioClip)Resources.Load ("storeBells", typeof(AudioClip));
		GameManagerScript.magicChimeSound = (AudioClip)Resources.Load ("magicChime1", typeof(AudioClip));
		GameManagerScript.yaySound = (AudioClip)Resources.Load ("yay", typeof(AudioClip));
		GameManagerScript.enterMainMenuSound = (AudioClip)Resources.Load ("smallBell", typeof(AudioClip));
		GameManagerScript.classAudio = (AudioSource)gameObject.AddComponent (typeof(AudioSource));
		// A pan level of 0 plays the clips as 2D sound, so where the manager sits in the scene
		// does not change their volume.
		GameManagerScript.classAudio.panLevel = 0;
		// Requires a child named GameMusic; without it, Find returns null and Start throws here
		// before initialize runs.
		gameMusic = (transform.Find ("GameMusic").gameObject.GetComponent ("GameMusicScript") as GameMusicScript);
		QualitySettings.vSyncCount = PlayerPrefs.GetInt ("vsync", 1);
		QualitySettings.antiAliasing = PlayerPrefs.GetInt ("aa", 8);
		// SFX are muted only when the stored value is 0 or less; toggleSFX writes 0 or 1.
		GameManagerScript.classAudio.mute = PlayerPrefs.GetInt ("sfx", 1) <= 0;
		initialize ();
		if ( developermode ) {
			Debug.Log ("GameManager Initialized in DEVELOPWERMODE!!!!!!!!!!!!!!");
		} else {
			Debug.Log ("GameManager Initialized");
		}
		checkWorldCompletion ();
		gameInitialized = true;
	}
	
	/// <summary>
	/// Rebuilds every table from scratch, which discards counters from earlier runs. The
	/// completion, count and star tables start at 0 until checkWorldCompletion fills them. Progress
	/// thresholds per world: city 11, village 11, forest 16, swamp 17. Mountains is given 100, more
	/// than its 16 levels, so its count never reaches it.
	/// </summary>
	public static void initialize ()
	{
		worldLevelHashtable = new Hashtable ();
		worldCompletionHashtable = new Hashtable ();
		worldCompletionHashtable.Add ("city", 0);
		worldCompletionHashtable.Add ("village", 0);
		worldCompletionHashtable.Add ("forest", 0);
		worldCompletionHashtable.Add ("swamp", 0);
		worldCompletionHashtable.Add ("mountains", 0);
		worldProgressCountHashtable = new Hashtable ();
		worldProgressCountHashtable.Add ("city", 11);
		worldProgressCountHashtable.Add ("village", 11);
		worldProgressCountHashtable.Add ("forest", 16);
		worldProgressCountHashtable.Add ("swamp", 17);
		worldProgressCountHashtable.Add ("mountains", 100);
		worldCompletionCountHashtable = new Hashtable ();
		worldCompletionCountHashtable.Add ("city", 0);
		worldCompletionCountHashtable.Add ("village", 0);
		worldCompletionCountHashtable.Add ("forest", 0);
		worldCompletionCountHashtable.Add ("swamp", 0);
		worldCompletionCountHashtable.Add ("mountains", 0);
		worldStarCountHashtable = new Hashtable ();
		worldStarCountHashtable.Add ("city", 0);
		worldStarCountHashtable.Add ("village", 0);
		worldStarCountHashtable.Add ("forest", 0);
		worldStarCountHashtable.Add ("swamp", 0);
		worldStarCountHashtable.Add ("mountains", 0);
		string[] cityLevels = new string[]{"jumping", "shooting", "straightshooting", "twotier", "corridors", "strafeshooting", "roomclear", "twovertical", "balcony", "newgarden", "tight", "newfishmarket", "restaurant", "crawlyway", "tootight", "citysteps", "newcatwalk", "spiraldrop1", "hotel", "thewaydown"};
		worldLevelHashtable.Add ("city", cityLevels);
		string[] villageLevels = new string[]{"jumpad", "choice", "elevation", "fork1", "jumptest", "bombsquad", "fork2", "trip1", "eitherside", "platformer1", "vantagepoint", "fork3", "oneeighty", "bounce", "pingpong", "smallgallery", "straighthop", "plato", "reversi1", "verticalchase"};
		worldLevelHashtable.Add ("village", villageLevels);
		string[] forestLevels = new string[]{"torpedointro", "forestintro", "mountain", "uturn", "deepdrop", "thepass", "passage", "reversi", "gallery2", "dirty", "forestjump", "forestdrop", "bungee", "homingfield", "courtyard", "ninefire", "hominggame", "hominggallery", "mustparryhard", "tightrun", "heliintro", "juggling"};
		worldLevelHashtable.Add ("forest", forestLevels);
		string[] swampLevels = new string[]{"portals", "stareintro", "sidedrop", "darktight", "spiraldrop2", "catwalk2", "darkbalcony", "darkpassage", "darkhotel", "eighttier", "darkmountain", "dribble", "cliffhanger", "cliffhanger2", "distract", "darkfishmarket", "straightfire", "graph", "bridged2", "bringtherain", "darkreversi", "bridged"};
		worldLevelHashtable.Add ("swamp", swampLevels);
		string[] mountainsLevels = new string[]{"hetro", "hirdles", "nofloortele", "hetro3", "newbcrossfire", "iceman", "platformsjumper2", "hetro4", "jpclimb2", "iciclehop", "darkcqc", "stepping", "tiptoeing", "jpclimb", "platformer", "tolovelyplanet"};
		worldLevelHashtable.Add ("mountains", mountainsLevels);
		refreshWorldRecords ();
	}
	
	/// <summary>
	/// Records the name, plays the store bells (subject to their five-second cooldown) and loads
	/// the scene by name.
	/// </summary>
	public static void loadLevel (string levelName)
	{
		gameMusic.panVolume (1, 1);
		Debug.Log ("Loading Level "+ levelName);
		currentLevelName = levelName;
		playStoreBellsSound ();
		Application.LoadLevel (levelName);
	}
	
	/// <summary>
	/// Searches the current world's array for the loaded scene and loads the entry after it. For
	/// city, being in "jumping" loads "shooting". When the loaded scene is the last entry, the loop
	/// runs out with i equal to Length and control falls to the world-end branch.
	/// </summary>
	public static void gotoNextLevel ()
	{
		if ( worldLevelHashtable.ContainsKey (currentWorld)) {
			int i = 1;
			for (; i < ((string[])GameManagerScript.worldLevelHashtable[currentWorld]).Length; i++) {
				if ( ((string[])GameManagerScript.worldLevelHashtable[currentWorld])[i - 1] == Application.loadedLevelName) {
					loadLevel (((string[])GameManagerScript.worldLevelHashtable[currentWorld])[i]);
					break;
				}
			}
			if ( i >= ((string[])GameManagerScript.worldLevelHashtable[currentWorld]).Length ) {
				GameManagerScript.toWorldMenu = true;
				// Reports the finished world's stars against a maximum of three per level, for
				// example 60 for the 20 city levels; this must happen before currentWorld is moved
				// on below.
				UnityRuntimeServices.Invoke (steamManager, "IndicateAchievementProgress", new object[]{"ACH_" + currentWorld.ToUpper (), (int)GameManagerScript.worldStarCountHashtable[currentWorld], ((string[])GameManagerScript.worldLevelHashtable[currentWorld]).Length * 3}, typeof(MonoBehaviour));
				// Moves to the following world; mountains maps to itself.
				currentWorld = getNextWorldForWorld (currentWorld);
				Application.LoadLevel ("mainmenu");
			}
		}
	}
	
	/// <summary>
	/// Loads the entry before the loaded scene. The loop stops at index 1, so on the first level of
	/// a world, or on a scene not in the array, nothing happens.
	/// </summary>
	public static void gotoPrevLevel ()
	{
		if ( worldLevelHashtable.ContainsKey (currentWorld)) {
			for (int i = ((string[])GameManagerScript.worldLevelHashtable[currentWorld]).Length - 1; i > 0; i--) {
				if ( ((string[])GameManagerScript.worldLevelHashtable[currentWorld])[i] == Application.loadedLevelName) {
					loadLevel (((string[])GameManagerScript.worldLevelHashtable[currentWorld])[i - 1]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fixed order city, village, forest, swamp, mountains; mountains and any unknown name are
	/// returned unchanged.
	/// </summary>
	public static string getNextWorldForWorld (string w)
	{
		if ( w == "city") {
			return "village";
		} else if ( w == "village") {
			return "forest";
		} else if ( w == "forest") {
			return "swamp";
		} else if ( w == "swamp") {
			return "mountains";
		} else {
			return w;
		}
	}
	
	public static void awardAchievement (string s)
	{
		UnityRuntimeServices.Invoke (steamManager, "UnlockAchievement", new object[]{s}, typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Compares each world's AND of level data against 7, so a world achievement needs all three
	/// low bits set on every level of that world.
	/// </summary>
	public static void checkAndAwardAchievements ()
	{
		if ( RuntimeServices.EqualityOperator (GameManagerScript.getWorldCompletionStatus ("city"), 7) ) {
			awardAchievement ("ACH_CITY");
		}
		if ( RuntimeServices.EqualityOperator (GameManagerScript.getWorldCompletionStatus ("village"), 7) ) {
			awardAchievement ("ACH_VILLAGE");
		}
		if ( RuntimeServices.EqualityOperator (GameManagerScript.getWorldCompletionStatus ("forest"), 7) ) {
			awardAchievement ("ACH_FOREST");
		}
		if ( RuntimeServices.EqualityOperator (GameManagerScript.getWorldCompletionStatus ("swamp"), 7) ) {
			awardAchievement ("ACH_SWAMP");
		}
		if ( RuntimeServices.EqualityOperator (GameManagerScript.getWorldCompletionStatus ("mountains"), 7) ) {
			awardAchievement ("ACH_MOUNTAINS");
		}
		// Grants the gun-part achievement only when all four parts are unlocked.
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART2")) && RuntimeServices.ToBool (getSecretUnlocked ("GUNPART3")) && RuntimeServices.ToBool (getSecretUnlocked ("GUNPART4")) && RuntimeServices.ToBool (getSecretUnlocked ("GUNPART5")) ) {
			awardAchievement ("ACH_GUNPART");
		}
		// Counts the 23 secrets listed below one by one; each is queried again from the
		// SteamManager on every call.
		int unlockCount = 0;
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART2")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART3")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART4")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART5")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GOLDENPURSE")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GOLDPHONE")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("PINKCD")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("PLANETSHRINE")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("COLAGLASS")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("HUNGRYSAMURAI")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GRAVES")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GOLDENBOMBER")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("HIDDENGUN")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GOLDENKATANA")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("PEARLDAGGER")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("FORESTGUY")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("DRINK")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("SWAMPBUDDY")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("HIDEOUT")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("BIRDSNEST")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("TICKET")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("RITUALDETAILS")) ) {
			unlockCount++;
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("RITUAL")) ) {
			unlockCount++;
		}
		// Granted only when all 23 listed secrets are unlocked.
		if ( unlockCount == 23 ) {
			awardAchievement ("ACH_SECRETS");
		}
		// Sends the count on every call, whether or not it changed.
		UnityRuntimeServices.Invoke (steamManager, "SetSecretsCount", new object[]{unlockCount}, typeof(MonoBehaviour));
		if ( RuntimeServices.ToBool (getSecretUnlocked ("PEARLDAGGER")) ) {
			awardAchievement ("ACH_PEARLDAGGER");
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("GRAVES")) ) {
			awardAchievement ("ACH_GRAVES");
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("DRINK")) ) {
			awardAchievement ("ACH_DRINK");
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("HUNGRYSAMURAI")) ) {
			awardAchievement ("ACH_HUNGRY");
		}
		if ( RuntimeServices.ToBool (getSecretUnlocked ("PLANETSHRINE")) ) {
			awardAchievement ("ACH_VISIT");
		}
	}
	
	/// <summary>
	/// For each world, reads every level's data bits and derives four values. Completion is the AND
	/// of all bits: data 7, 3 and 5 give 7, then 3, then 1. Stars count the set low bits, progress
	/// counts nonzero levels. Because Hashtable key order is not defined, when several worlds
	/// change in one run, celebrateWorld keeps whichever was handled last.
	/// </summary>
	public static void checkWorldCompletion ()
	{
		celebrateWorld = "";
		foreach (string world in worldLevelHashtable.Keys) {
			int levelData = 0;
			int currentWorldCompletion = 7;
			int currentWorldProgress = 0;
			int currentWorldStarCount = 0;
			foreach (string level in (string[])worldLevelHashtable[world]) {
				levelData = getDataForLevel (level);
				currentWorldCompletion &= levelData;
				if ( (levelData & 1) == 1 ) {
					currentWorldStarCount++;
				}
				if ( ( levelData & 2) == 2 ) {
					currentWorldStarCount++;
				}
				if ( ( levelData & 4) == 4 ) {
					currentWorldStarCount++;
				}
				if ( levelData > 0 ) {
					currentWorldProgress++;
				}
			}
			// The star count is stored before the checks below, because the achievement progress
			// call reads it back from the table.
			GameManagerScript.worldStarCountHashtable[world] = currentWorldStarCount;
			if ( gameInitialized ) {
				// The old stored values are compared before the two writes below overwrite them.
				// Moving the writes above this block would stop any celebration from firing.
				if ( !RuntimeServices.EqualityOperator (GameManagerScript.worldCompletionHashtable[world], currentWorldCompletion ) ) {
					celebrateWorld = world;
					Debug.Log ("Star Earned : "+ celebrateWorld);
					UnityRuntimeServices.Invoke (steamManager, "IndicateAchievementProgress", new object[]{"ACH_" + celebrateWorld.ToUpper (), (int)GameManagerScript.worldStarCountHashtable[celebrateWorld], ((string[])GameManagerScript.worldLevelHashtable[celebrateWorld]).Length * 3}, typeof(MonoBehaviour));
				}
				// Fires only on the run where progress first reaches the threshold. For city, with
				// a threshold of 11, a stored count of 10 and a new count of 11 set celebrateWorld
				// to village; later runs already store 11 and do not fire.
				if ( ((int)GameManagerScript.worldCompletionCountHashtable[world] < (int)GameManagerScript.worldProgressCountHashtable[world]) && ( (int)GameManagerScript.worldProgressCountHashtable[world] <= currentWorldProgress) ) {
					celebrateWorld = getNextWorldForWorld (world);
					Debug.Log ("World unlocked : "+ celebrateWorld);
				}
			}
			GameManagerScript.worldCompletionCountHashtable[world] = currentWorldProgress;
			GameManagerScript.worldCompletionHashtable[world] = currentWorldCompletion;
		}
		// Sends the five completion values in a fixed world order, independent of the order of the
		// loop above.
		UnityRuntimeServices.Invoke (steamManager, "SetWorldStats", new object[]{GameManagerScript.worldCompletionHashtable["city"], GameManagerScript.worldCompletionHashtable["village"], GameManagerScript.worldCompletionHashtable["forest"], GameManagerScript.worldCompletionHashtable["swamp"], GameManagerScript.worldCompletionHashtable["mountains"]}, typeof(MonoBehaviour));
		// Each value is the star percentage 100 * stars / (levels * 3); with 100f first the
		// division is done in floats, so 30 of city's 60 possible stars gives 50, not a truncated
		// int.
		UnityRuntimeServices.Invoke (steamManager, "SetWorldStars", new object[]{100f * (int)GameManagerScript.worldStarCountHashtable ["city"]/(((string[])GameManagerScript.worldLevelHashtable["city"]).Length * 3), 100f * (int)GameManagerScript.worldStarCountHashtable ["village"]/(((string[])GameManagerScript.worldLevelHashtable ["village"]).Length * 3),
						            100f * (int)GameManagerScript.worldStarCountHashtable ["forest"]/(((string[])GameManagerScript.worldLevelHashtable ["forest"]).Length * 3),100f * (int)GameManagerScript.worldStarCountHashtable ["swamp"]/(((string[])GameManagerScript.worldLevelHashtable ["swamp"]).Length * 3),
						            100f * (int)GameManagerScript.worldStarCountHashtable ["mountains"]/(((string[])GameManagerScript.worldLevelHashtable ["mountains"]).Length * 3)}, typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Returns the position of level l in world w, or -1 when either the world or the level is not
	/// found.
	/// </summary>
	public static int getLevelIndexInWorld (string w, string l)
	{
		if ( worldLevelHashtable.ContainsKey (w) ) {
			for (int i = 0; i < ((string[])(GameManagerScript.worldLevelHashtable[w])).Length; i++) {
				if ( (((string[])(GameManagerScript.worldLevelHashtable[w]))[i]) == l ) {
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Returns an empty string instead of throwing when the world is unknown or the index is
	/// outside the array.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute()]
	public static object getLevelNameAtIndex (string w, int i)
	{
		if ( ( (worldLevelHashtable.ContainsKey (w)) && ( i >= 0) ) && i < ((string[])GameManagerScript.worldLevelHashtable[w]).Length ) {
			return ((string[])GameManagerScript.worldLevelHashtable[w])[i];
		}
		return "";
	}
	
	/// <summary>
	/// Returns the stored AND of level bits, boxed, or 0 for an unknown world; callers compare it
	/// with 7 for full completion.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute()]
	public static object getWorldCompletionStatus (string w)
	{
		if ( !worldCompletionHashtable.ContainsKey (w) ) {
			return 0;
		}
		return GameManagerScript.worldCompletionHashtable[w];
	}
	
	/// <summary>
	/// Returns the number of levels with any saved data, or 0 for an unknown world.
	/// </summary>
	public static int getWorldCompletionCount (string w)
	{
		if ( !worldCompletionCountHashtable.ContainsKey (w) ) {
			return 0;
		}
		return (int)(GameManagerScript.worldCompletionCountHashtable[w]);
	}
	
	/// <summary>
	/// True once a world's count of levels with data reaches its threshold.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute()]
	public static object getWorldProgressed (string w)
	{
		if ( !worldCompletionCountHashtable.ContainsKey (w) ) {
			return false;
		}
		return (int)(GameManagerScript.worldCompletionCountHashtable[w]) >= (int)(GameManagerScript.worldProgressCountHashtable[w]);
	}
	
	[Boo.Lang.DuckTypedAttribute()]
	public static object getWorldUnlockString (string w)
	{
		if ( !worldCompletionCountHashtable.ContainsKey (w) ) {
			return false;
		}
		return "" + GameManagerScript.worldCompletionCountHashtable[w] + "/" + GameManagerScript.worldProgressCountHashtable[w];
	}
	
	/// <summary>
	/// Unknown names fall to 0, the same as city, so this and getWorldFromWorldIndex turn any
	/// invalid name into city.
	/// </summary>
	public static int getWorldIndexFromWorld (string w)
	{
		int index = 0;
		switch (w) {
		case "city":
			index = 0;
			break;
		case "village":
			index = 1;
			break;
		case "forest":
			index = 2;
			break;
		case "swamp":
			index = 3;
			break;
		case "mountains":
			index = 4;
			break;
		default:
			index = 0;
			break;
		}
		return index;
	}
	
	/// <summary>
	/// True only for the five world names used as table keys, matched exactly and case sensitive.
	/// </summary>
	public static bool isValidWorldName (string w)
	{
		bool valid = false;
		switch (w) {
		case "city":
			valid = true;
			break;
		case "village":
			valid = true;
			break;
		case "forest":
			valid = true;
			break;
		case "swamp":
			valid = true;
			break;
		case "mountains":
			valid = true;
			break;
		}
		return valid;
	}
	
	/// <summary>
	/// Inverse of getWorldIndexFromWorld for 0 to 4; any other index returns city.
	/// </summary>
	public static string getWorldFromWorldIndex (int w)
	{
		switch (w) {
		case 0:
			return "city";
		case 1:
			return "village";
		case 2:
			return "forest";
		case 3:
			return "swamp";
		case 4:
			return "mountains";
		default:
			return "city";
		}
	}
	
	/// <summary>
	/// The play helpers use the one shared AudioSource, so all of them obey its mute flag, and each
	/// call needs Start to have run first, or classAudio is still null.
	/// </summary>
	public static void playSlutchSound ()
	{
		classAudio.PlayOneShot (slutchSound);
	}
	
	public static void playUnfreezeSound ()
	{
		classAudio.PlayOneShot (unfreezeSound);
	}
	
	public static void playHarpSound ()
	{
		classAudio.PlayOneShot (harpSound);
	}
	
	public static void playSadWhistleSound ()
	{
		classAudio.PlayOneShot (sadWhistleSound);
	}
	
	public static void playMenuItemBackSound ()
	{
		classAudio.PlayOneShot (menuItemBackSound);
	}
	
	public static void playMenuItemSound ()
	{
		classAudio.PlayOneShot (menuItemSound);
	}
	
	public static void playPaperSound ()
	{
		classAudio.PlayOneShot (paperSound);
	}
	
	public static void playEnterMainMenuSound ()
	{
		classAudio.PlayOneShot (enterMainMenuSound);
	}
	
	public static void playMagicChimeSound ()
	{
		classAudio.PlayOneShot (magicChimeSound);
	}
	
	public static void playCrashSound ()
	{
		classAudio.PlayOneShot (crashSound);
	}
	
	/// <summary>
	/// Plays at most once per five seconds. With calls at 3.0 and 6.0 seconds, the second is
	/// skipped since 3 is not more than 5; a call at 8.5 plays again.
	/// </summary>
	public static void playStoreBellsSound ()
	{
		if ( Time.time - lastStartTime > 5 ) {
			lastStartTime = Time.time;
			classAudio.PlayOneShot (storeBellsSound);
		}
	}
	
	public static void playEndJingle ()
	{
		classAudio.PlayOneShot (endJingle);
	}
	
	public static void playGongSound ()
	{
		classAudio.PlayOneShot (gongSound);
	}
	
	public static void playSizzleSound ()
	{
		classAudio.PlayOneShot (sizzleSound);
	}
	
	public static void playPunchSound ()
	{
		classAudio.PlayOneShot (punchSound);
	}
	
	/// <summary>
	/// The first fall in a five-second window plays the yay clip in about one case in ten and the
	/// store bells otherwise; falls inside the window only try the store bells, which still apply
	/// their own cooldown. lastFallTime moves only when a new window starts.
	/// </summary>
	public static void playKilledByDropSound ()
	{
		if ( Time.time - lastFallTime > 5 ) {
			lastFallTime = Time.time;
			if ( UnityEngine.Random.value > 0.9f ) {
				classAudio.PlayOneShot (yaySound);
			} else {
				playStoreBellsSound ();
			}
		} else {
			playStoreBellsSound ();
		}
	}
	
	/// <summary>
	/// Reads the stored value (default 1) rather than the field and negates it, so repeated calls
	/// flip it between 1 and -1 and save it.
	/// </summary>
	public static void invertMousePotential ()
	{
		mousePotential = PlayerPrefs.GetInt ("mousePotential", 1);
		mousePotential *= - 1;
		PlayerPrefs.SetInt ("mousePotential", mousePotential);
	}
	
	/// <summary>
	/// Refreshes the static field from PlayerPrefs each time, so it follows changes made elsewhere.
	/// </summary>
	public static int getMousePotential ()
	{
		mousePotential = PlayerPrefs.GetInt ("mousePotential", 1);
		return mousePotential;
	}
	
	public static int getGunColor ()
	{
		return PlayerPrefs.GetInt ("guncolor", 0);
	}
	
	public static void setGunColor (int c)
	{
		PlayerPrefs.SetInt ("guncolor", c);
	}
	
	public static float getMouseSensitivity ()
	{
		sensitivity = PlayerPrefs.GetFloat ("sensitivity", 20);
		return sensitivity;
	}
	
	/// <summary>
	/// Values below 1 are raised to 1 before saving.
	/// </summary>
	public static void setMouseSensitivity (float s)
	{
		sensitivity = s;
		if ( !(sensitivity >= 1) ) {
			sensitivity = 1;
		}
		if ( !(sensitivity <= 500) ) {
			sensitivity = 300;
		}
		PlayerPrefs.SetFloat ("sensitivity", sensitivity);
	}
	
	/// <summary>
	/// Converts seconds to whole hundredths, rounding down: 12.345 gives 1234 and -0.001 gives -1.
	/// </summary>
	public static int convertToNativeTime (float f)
	{
		return Mathf.FloorToInt (f * 100);
	}
	
	/// <summary>
	/// Uses the scene that is loaded now, not currentLevelName. The returned value must unbox as an
	/// int, or the unboxing throws.
	/// </summary>
	public static int getDataForCurrentLevel ()
	{
		return RuntimeServices.UnboxInt32 (UnityRuntimeServices.Invoke (steamManager, "GetLevelDataForLevel", new object[]{Application.loadedLevelName}, typeof(MonoBehaviour)));
	}
	
	public static int getTimeForCurrentLevel ()
	{
		return RuntimeServices.UnboxInt32 (UnityRuntimeServices.Invoke (steamManager, "GetLevelTimeForLevel", new object[]{Application.loadedLevelName}, typeof(MonoBehaviour)));
	}
	
	public static void refreshWorldRecords ()
	{
		UnityRuntimeServices.Invoke (steamManager, "RefreshWorldRecords", new object[]{}, typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Flips mute and saves it as 0 or 1, the values Start reads back from "sfx".
	/// </summary>
	public static void toggleSFX ()
	{
		classAudio.mute = !classAudio.mute;
		int i;
		if ( classAudio.mute ) {
			i = 0;
		} else {
			i = 1;
		}
		PlayerPrefs.SetInt ("sfx", i);
	}
	
	/// <summary>
	/// The low three bits of this value are what checkWorldCompletion counts as stars and ANDs into
	/// completion.
	/// </summary>
	public static int getDataForLevel (string s)
	{
		return RuntimeServices.UnboxInt32 (UnityRuntimeServices.Invoke (steamManager, "GetLevelDataForLevel", new object[]{s}, typeof(MonoBehaviour)));
	}
	
	public static int getTimeForLevel (string s)
	{
		return RuntimeServices.UnboxInt32 (UnityRuntimeServices.Invoke (steamManager, "GetLevelTimeForLevel", new object[]{s}, typeof(MonoBehaviour)));
	}
	
	public static int getWorldRecordForLevel (string s)
	{
		return RuntimeServices.UnboxInt32 (UnityRuntimeServices.Invoke (steamManager, "GetWorldRecordForLevel", new object[]{s}, typeof(MonoBehaviour)));
	}
	
	[Boo.Lang.DuckTypedAttribute()]
	public static object getSecretUnlocked (string s)
	{
		return UnityRuntimeServices.Invoke (steamManager, "GetSecretUnlocked", new object[]{s}, typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Does nothing unless the SteamManager reports the unlock as taking effect. After that it
	/// updates gun-part progress out of 4 (only for a gun part), saves, and rechecks every
	/// achievement. Last it reports secrets progress out of 23 using the SteamManager's own count,
	/// not the count made in checkAndAwardAchievements.
	/// </summary>
	public static void updateSecretsUnlocked (string s)
	{
		if ( RuntimeServices.ToBool (UnityRuntimeServices.Invoke (steamManager, "SetSecretUnlocked", new object[]{s}, typeof(MonoBehaviour))) ) {
			if ( s == "GUNPART2" || s == "GUNPART3" || s == "GUNPART4" || s == "GUNPART5" ) {
				int count = 0;
				if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART2")) ) {
					count++;
				}
				if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART3")) ) {
					count++;
				}
				if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART4")) ) {
					count++;
				}
				if ( RuntimeServices.ToBool (getSecretUnlocked ("GUNPART5")) ) {
					count++;
				}
				UnityRuntimeServices.Invoke (steamManager, "IndicateAchievementProgress", new object[]{"ACH_GUNPART", count, 4}, typeof(MonoBehaviour));
			}
			CheckAndSaveUpdates ();
			checkAndAwardAchievements ();
			UnityRuntimeServices.Invoke (steamManager, "IndicateAchievementProgress", new object[]{"ACH_SECRETS", UnityRuntimeServices.Invoke (steamManager, "GetSecretsCount", new object[]{}, typeof(MonoBehaviour)), 23}, typeof(MonoBehaviour));
		}
	}
	
	public static void updateTimeForCurrentLevel (int t)
	{
		UnityRuntimeServices.Invoke (steamManager, "SetLevelTimeForLevel", new object[]{Application.loadedLevelName, t}, typeof(MonoBehaviour));
	}
	
	public static void updateDataForCurrentLevel (int data)
	{
		UnityRuntimeServices.Invoke (steamManager, "SetLevelDataForLevel", new object[]{Application.loadedLevelName, data}, typeof(MonoBehaviour));
	}
	
	public static void incrementTotalShotsFired ()
	{
		UnityRuntimeServices.Invoke (steamManager, "IncrementTotalShotsFired", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void incrementTotalShotsLanded ()
	{
		UnityRuntimeServices.Invoke (steamManager, "IncrementTotalShotsLanded", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void incrementTotalAttempts ()
	{
		UnityRuntimeServices.Invoke (steamManager, "IncrementTotalAttempts", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void incrementTotalWins ()
	{
		UnityRuntimeServices.Invoke (steamManager, "IncrementTotalWins", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void incrementTotalHardParries ()
	{
		UnityRuntimeServices.Invoke (steamManager, "IncrementTotalHardParries", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void storeStats ()
	{
		UnityRuntimeServices.Invoke (steamManager, "StoreStats", new object[]{}, typeof(MonoBehaviour));
	}
	
	public static void CheckAndSaveUpdates ()
	{
		UnityRuntimeServices.Invoke (steamManager, "CheckAndSaveToFile", new object[]{}, typeof(MonoBehaviour));
	}
}
