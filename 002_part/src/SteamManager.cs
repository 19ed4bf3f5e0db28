/*
 * A single persistent manager that starts the Steam API, tracks achievements and gameplay
 * counters, and saves level times, level data and unlocked secrets either to Steam Remote Storage
 * or to a local file. Awake initializes Steam, seeds the collections, loads the save and requests
 * stats. The reply arrives through callbacks that OnEnable registers and that
 * SteamAPI.RunCallbacks in FixedUpdate dispatches. OnUserStatsReceived copies the server values
 * into the fields and sets isStatsValid; after that the counter methods take effect, and
 * UnlockAchievement uploads the values through StoreStats. Changes to save data mark
 * fileSaveRequired, and CheckAndSaveToFile then writes the marker-delimited format that
 * LoadFromFile reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using System.Diagnostics;
using System.IO;

internal class SteamManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance's OnEnable and read by Initialized; Awake destroys any later copy.
	/// </summary>
	private static SteamManager sharedInstance;
	private CGameID gameID;
	/// <summary>
	/// Starts true and is set false only on failure paths that also kill the process; while it is
	/// true, saves go to Steam Remote Storage, otherwise to a local file.
	/// </summary>
	private bool steaming = true;
		/// <summary>
		/// Stays false until Steam reports this game's stats. It gates the counter methods because
		/// OnUserStatsReceived overwrites the counters, so any earlier change would be lost anyway.
		/// </summary>
		bool isStatsValid = false;
	bool fileSaveRequired = false;

	private Dictionary<string, bool>  achievements;
	private List<string> achievementsList;
	private Dictionary <string,uint> levelsTimes;
	private Dictionary <string,byte> levelsData;
	private List<string> secretsUnlocked;
	private Dictionary <string,uint> worldRecords;
	private int totalShotsFired;
	private int totalShotsLanded;
	private int totalAttempts;
	private int totalWins;
	private int totalHardParries;
	private int secretsCount;
	/// <summary>
	/// Five per-world slots each, uploaded as worldStat0 to worldStat4 and worldStars0 to
	/// worldStars4.
	/// </summary>
	private int[] worldStats;
	private int[] worldStars;

	private string saveFileName = "savefile.dat";
	
	Steamworks.SteamAPIWarningMessageHook_t SteamAPIWarningMessageHook;
	// Held here so that the callbacks stay registered while the manager lives.
	Callback<UserStatsReceived_t> userStatsReceived;
	Callback<UserStatsStored_t> userStatsStored;
	Callback<UserAchievementStored_t> achievementStored;
	private bool initialized;

	/// <summary>
	/// Installed as Steam's warning hook so Steam's warning text appears in the Unity log.
	/// </summary>
	static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
	{
		
		UnityEngine.Debug.LogWarning(pchDebugText);
	}
	
	public static bool Initialized
	{
		get
		{
			return sharedInstance.initialized;
		}
	}
	
	void Awake()
	{
		// Only the first manager survives, and DontDestroyOnLoad keeps it across scene loads so
		// the Steam session and save data persist.
		if (sharedInstance != null)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		
		if(steaming)
		try
		{
			// When RestartAppIfNecessary returns true, Steam relaunches the game through its
			// client, so this copy exits at once.
			if (SteamAPI.RestartAppIfNecessary (new AppId_t(0))) {
				
				UnityEngine.Debug.LogError("Steam client not found! Exiting.");
				steaming = false;
				Process.GetCurrentProcess().Kill();
				return;
			}
		}
		catch (System.DllNotFoundException e)
		{ // We catch this exception here, as it will be the first occurence of it.
			// The process is killed rather than letting the game run without the native Steam
			// library.
			UnityEngine.Debug.LogError("[lib]steam_api.dll/so/dylib Not Found Error.\n" + e, this);
			steaming = false;
			Process.GetCurrentProcess().Kill();
			return;
		}
		
		// Override debug hook
		if(steaming)
		{
			// The warning hook is installed right after Init. A failed Init kills the process, so
			// every later Steam call can rely on an initialized API.
			initialized = SteamAPI.Init();
			SteamAPIWarningMessageHook = new Steamworks.SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(SteamAPIWarningMessageHook);
			if (!initialized)
			{
				UnityEngine.Debug.LogError("SteamAPI Init Failed", this);
				steaming = false;
				Process.GetCurrentProcess().Kill();
				return;
			}
		}
		
		if (!steaming) {
			UnityEngine.Debug.LogError ("Steam DISABLED!");
		}

		

		achievements = new Dictionary<string, bool> ();
		achievements.Add("ACH_CITY",false);
		achievements.Add("ACH_VILLAGE",false);
		achievements.Add("ACH_FOREST",false);
		achievements.Add("ACH_SWAMP",false);
		achievements.Add("ACH_MOUNTAINS",false);
		achievements.Add("ACH_GUNPART",false);
		achievements.Add("ACH_SECRETS",false);
		achievements.Add("ACH_PEARLDAGGER",false);
		achievements.Add("ACH_HUNGRY",false);
		achievements.Add("ACH_DRINK",false);
		achievements.Add("ACH_GRAVES",false);
		achievements.Add("ACH_VISIT",false);
		achievements.Add("ACH_OBTUSE",false);
		achievements.Add("ACH_HARAKIRI",false);
		worldStats = new int[5];
		worldStars = new int[5];
		// A copy of the keys, so that OnUserStatsReceived can assign achievements[s] inside its
		// loop without enumerating the dictionary it is changing.
		achievementsList = new List<string> (achievements.Keys);

		worldRecords = new Dictionary<string, uint> ();
		levelsTimes = new Dictionary<string, uint> ();
		levelsData = new Dictionary<string, byte> ();
		secretsUnlocked = new List<string> ();
		// A seeded entry (time 1, data 7), which LoadFromFile overwrites only if the save holds
		// the same key.
		levelsTimes.Add ("tolovelyplanet", 1);
		levelsData.Add ("tolovelyplanet", 7);
		LoadFromFile ();
		// The reply arrives later as UserStatsReceived_t and is delivered to the handler
		// registered in OnEnable.
		if(steaming)
			SteamUserStats.RequestCurrentStats();
	}
	
	void OnEnable()
	{
		// Unity runs Awake before OnEnable on the same object, so the first manager's Awake finds
		// no instance and this line then claims the slot.
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
		// Cache the GameID for use in the Callbacks. A later copy, which Awake destroys, registers
		// none.
		if(steaming && sharedInstance == this)
		{

			
			if (SteamAPIWarningMessageHook == null)
			{
				// Set up our callback to recieve warning messages from Steam.
				// You must launch with "-debug_steamapi" in the launch args to recieve warnings.
				SteamAPIWarningMessageHook = new Steamworks.SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
				SteamClient.SetWarningMessageHook(SteamAPIWarningMessageHook);
			}
			
			// Each callback's m_nGameID is compared with gameID so that stats for other games are
			// ignored.
			gameID = new CGameID(SteamUtils.GetAppID());
			UnityEngine.Debug.Log("OnEnable id = " + gameID);
			// Each Callback object binds a handler to its Steam event; no handler fires until
			// RunCallbacks runs.
			userStatsReceived = new Callback<UserStatsReceived_t>(OnUserStatsReceived);
			userStatsStored = new Callback<UserStatsStored_t>(OnUserStatsStored);
			achievementStored = new Callback<UserAchievementStored_t>(OnAchievementStored);
		}
	}
	
	void OnDestroy()
	{
		if (!initialized) {
			return;
		}

		if(steaming)
		SteamAPI.Shutdown();
	}
	
	void FixedUpdate()
	{
		// Dispatches queued Steam callbacks once per physics step.
		if(steaming)
			SteamAPI.RunCallbacks();
	}
	
	/// it must be called at some point after receipt of the UserStatsReceived_t callback
	private void StoreStats()
	{
		if (!steaming) {
			return;		
		}
		// Writes every local counter and world slot into Steam's stat cache, and StoreStats then
		// uploads them; the result comes back in OnUserStatsStored.
		SteamUserStats.SetStat("totalShotsFired", totalShotsFired);
		SteamUserStats.SetStat("totalShotsLanded", totalShotsLanded);
		SteamUserStats.SetStat("totalAttempts", totalAttempts);
		SteamUserStats.SetStat("totalWins", totalWins);
		SteamUserStats.SetStat("totalHardParries", totalHardParries);
		SteamUserStats.SetStat("secretsCount", secretsCount);
		SteamUserStats.SetStat("worldStat0", worldStats [0]);
		SteamUserStats.SetStat("worldStat1", worldStats [1]);
		SteamUserStats.SetStat("worldStat2", worldStats [2]);
		SteamUserStats.SetStat("worldStat3", worldStats [3]);
		SteamUserStats.SetStat("worldStat4", worldStats [4]);
		SteamUserStats.SetStat("worldStars0", worldStars [0]);
		SteamUserStats.SetStat("worldStars1", worldStars [1]);
		SteamUserStats.SetStat("worldStars2", worldStars [2]);
		SteamUserStats.SetStat("worldStars3", worldStars [3]);
		SteamUserStats.SetStat("worldStars4", worldStars [4]);
		
		SteamUserStats.StoreStats();
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		// Both guards stop here when Steam is off or not initialized, which leaves isStatsValid
		// false.
		if (!Initialized) {
			return;		
		}

		if (!steaming) {
			return;		
		}
		
		bool achieved;
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				UnityEngine.Debug.Log("[Steamworks] Received stats and achievements from Steam\n");
				
				isStatsValid = true;
				
				// Reads each known achievement's unlocked flag from Steam into the dictionary.
				foreach( string s in  achievementsList){
					SteamUserStats.GetAchievement(s, out achieved);
					achievements[s] = achieved;
				}
				// load stats
				SteamUserStats.GetStat("totalShotsFired", out totalShotsFired);
				SteamUserStats.GetStat("totalShotsLanded", out totalShotsLanded);
				SteamUserStats.GetStat("totalAttempts", out totalAttempts);
				SteamUserStats.GetStat("totalWins", out totalWins);
				SteamUserStats.GetStat("totalHardParries", out totalHardParries);
				SteamUserStats.GetStat("secretsCount", out secretsCount);
				SteamUserStats.GetStat("worldStat0", out worldStats [0]);
				SteamUserStats.GetStat("worldStat1", out worldStats [1]);
				SteamUserStats.GetStat("worldStat2", out worldStats [2]);
				SteamUserStats.GetStat("worldStat3", out worldStats [3]);
				SteamUserStats.GetStat("worldStat4", out worldStats [4]);
				SteamUserStats.GetStat("worldStars0", out worldStars [0]);
				SteamUserStats.GetStat("worldStars1", out worldStars [1]);
				SteamUserStats.GetStat("worldStars2", out worldStars [2]);
				SteamUserStats.GetStat("worldStars3", out worldStars [3]);
				SteamUserStats.GetStat("worldStars4", out worldStars [4]);
			}
			else
			{
				UnityEngine.Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	
	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		if (!steaming) {
			return;		
		}

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				UnityEngine.Debug.Log("StoreStats - success");
			}
			else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				UnityEngine.Debug.Log("[Steamworks] StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t ();
				// The fake callback carries this game's ID and an OK result, so it passes both
				// checks in OnUserStatsReceived and reloads the reverted values.
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)gameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				UnityEngine.Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	
	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		if (!steaming) {
			return;		
		}

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)gameID == pCallback.m_nGameID)
		{
			// A zero m_nMaxProgress marks a full unlock; any other value means the callback
			// reports progress as current out of max.
			if (0 == pCallback.m_nMaxProgress)
			{
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}

	public void IndicateAchievementProgress(string ach, uint current, uint max)
	{
		if (!steaming) {
			return;		
		}

		SteamUserStats.IndicateAchievementProgress (ach, current, max);
	}

	public void UnlockAchievement(string a)
	{
		if (!steaming) {
			return;		
		}

		// Names outside the seeded list are ignored. Once stats are valid, an achievement already
		// unlocked is skipped; before that, SetAchievement is always sent.
		if (achievements.ContainsKey (a)) {
						if (isStatsValid && achievements [a]) {
								return;
						}
			
			SteamUserStats.SetAchievement (a);
			// Uploads the achievement together with all current counters.
			StoreStats ();
				}
	}

	public void IncrementTotalShotsFired() {
		if (!isStatsValid) {
			return;		
		}

		totalShotsFired++;
	}


	/// <summary>
	/// Not gated by isStatsValid, so values set before stats arrive are replaced by
	/// OnUserStatsReceived; SetWorldStars behaves the same.
	/// </summary>
	public void SetWorldStats(int a, int b, int c, int d, int e) {
		worldStats [0] = a;
		worldStats [1] = b;
		worldStats [2] = c;
		worldStats [3] = d;
		worldStats [4] = e;
	}

	public void SetWorldStars(int a, int b, int c, int d, int e) {
		worldStars [0] = a;
		worldStars [1] = b;
		worldStars [2] = c;
		worldStars [3] = d;
		worldStars [4] = e;
	}

	public void IncrementTotalShotsLanded() {
		if (!isStatsValid) {
			return;		
		}

		totalShotsLanded++;
	}

	public void IncrementTotalAttempts() {
		if (!isStatsValid) {
			return;		
		}
		
		totalAttempts++;
	}

	public void IncrementTotalWins() {
		if (!isStatsValid) {
			return;		
		}

		totalWins++;
	}

	public void IncrementTotalHardParries() {
		if (!isStatsValid) {
			return;		
		}

		totalHardParries++;
	}
	
	public int GetSecretsCount() {
		return secretsCount;
	}
	
	public void SetSecretsCount(int secc) {
		if (!isStatsValid) {
			return;		
		}
		
		secretsCount = secc;
	}

	void RefreshWorldRecords () {
		StartCoroutine ("GetScores");
	}

	/// <summary>
	/// Writes only when a setter has marked the data as changed since the last Steam save.
	/// </summary>
	void CheckAndSaveToFile () {
		if (fileSaveRequired) {
			SaveToFile ();
		}
	}

	void SaveToFile () {

		using (MemoryStream memStream = new MemoryStream())
			
		{			
			using (BinaryWriter bw = new BinaryWriter (memStream)) {
				
				// Builds the save in memory in the layout LoadFromFile expects: header, then key,
				// time and data-byte records, then $SECRETS, the secret names and $END. A level with
				// data but no time yet is written with the no-entry time.
				bw.Write ("$LPSAVEV1");
				
				foreach (string key in levelsTimes.Keys.Union (levelsData.Keys)) {
					bw.Write(key);
					bw.Write(GetLevelTimeForLevel (key));
					bw.Write ((byte) GetLevelDataForLevel (key));
					
				}
				
				bw.Write ("$SECRETS");
				foreach (string s in secretsUnlocked) {
					bw.Write (s);
				}
				bw.Write ("$END");
				bw.Close ();

			}
			if(steaming)
			{
				// MemoryStream.ToArray still works after the writer has closed the stream.
				byte[] bytesToSave = memStream.ToArray();
				UnityEngine.Debug.Log("Saving bytes to Remote Storage : " + bytesToSave.Length);
				bool success = SteamRemoteStorage.FileWrite(saveFileName, bytesToSave, bytesToSave.Length);
				UnityEngine.Debug.Log("Save Success : " + success);
				fileSaveRequired = !success;
			}
			else
			{
				byte[] bytesToSave = memStream.ToArray();
				UnityEngine.Debug.Log("Saving bytes to Local File : " + bytesToSave.Length);
				System.IO.File.WriteAllBytes(Application.persistentDataPath + Path.DirectorySeparatorChar + saveFileName, bytesToSave);
		
			}
		}
		
		
		
	}
	
	void LoadFromFile() {
		
		if (fileSaveRequired) {
			UnityEngine.Debug.Log("Cannot load data since new data needs to be saved!");
			return;
		}

		// Secrets are rebuilt from the save, but level entries are merged key by key over what is
		// already in memory.
		secretsUnlocked.Clear ();
		
		// A Steam read fills at most this 5 * 1024-byte buffer. A longer save is cut at that
		// length, and parsing then ends in the EndOfStreamException handler with the records read
		// so far. Unused buffer bytes stay zero and are never read once $END is parsed.
		byte[] bytes = new byte[5 * 1024];
		int bytesActuallyRead = -1;

		if (steaming) {
						if (!SteamRemoteStorage.FileExists(saveFileName))
						{
								return;
						}
			
						bytesActuallyRead = SteamRemoteStorage.FileRead(saveFileName, bytes, bytes.Length);
			
						UnityEngine.Debug.Log("Loading bytes from Remote Storage : " + bytesActuallyRead);
				}
				else {
						if (!System.IO.File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + saveFileName))
						{
								return;
						}
				
						bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + Path.DirectorySeparatorChar + saveFileName);
						UnityEngine.Debug.Log("Loading bytes from Local Storage : " + bytes.Length);
				}


		using (MemoryStream memStream = new MemoryStream(bytes)) {
				
				using (BinaryReader br = new BinaryReader(memStream)) {
				
					try {
				
					
							string s = br.ReadString ();
							// A wrong header leaves the in-memory data as it was, apart from the
							// cleared secrets.
							if (s != "$LPSAVEV1") {
									return;
							}
							s = br.ReadString ();
							// A level key equal to $SECRETS, or a secret equal to $END, would be
							// read as the marker, so keys and secrets must not use those strings.
							while (s != "$SECRETS") {
									levelsTimes [s] = br.ReadUInt32 ();
									levelsData [s] = br.ReadByte ();
									s = br.ReadString ();
							}		
				
							s = br.ReadString ();
							while (s != "$END") {
									secretsUnlocked.Add (s);
									s = br.ReadString ();
							}					
				
					} catch (System.IO.EndOfStreamException e) {
							UnityEngine.Debug.Log ("Error reading file : " + e);
					}
				}
		}
		
	}
	
	void OnApplicationQuit()
	{
		if (!initialized) {
			return;
		}
		
		if(steaming)
			SteamAPI.Shutdown();
		
	}

	/// <summary>
	/// Downloads comma-separated name,time pairs into worldRecords. For "a,4200,b,3900," the split
	/// gives five words, so the loop visits i = 1 and 3, records a=4200 and b=3900, and the log
	/// prints 2.
	/// </summary>
	IEnumerator GetScores()
	{
		WWW hs_get = new WWW("http://www.scores.example/getscore.php");
		yield return hs_get;
		
		if (hs_get.error != null)
		{
			print("Scores Download Error : " + hs_get.error);
		}
		else
		{
			int val = 99999;
			string[] words = hs_get.text.Split(',');
			UnityEngine.Debug.Log("World records downloaded - " + (words.Length - 1)/2.0);
			for (int i=1; i<words.Length; i+=2) 
			{
				// Pairs whose time is not an integer are skipped; matching records are overwritten
				// and all others are kept.
				if (int.TryParse(words[i], out val))
				{
					worldRecords[words[i-1]] = (uint) val;
				}
			}
		}
	}
	
	void SetLevelDataForLevel(string s, int data) {
		levelsData [s] = (byte) data;
		fileSaveRequired = true;
	}
	
	/// <summary>
	/// Returns true only when s is newly added, so a duplicate neither grows the list nor marks a
	/// save.
	/// </summary>
	bool SetSecretUnlocked(string s) {
		if (secretsUnlocked.Exists (x => x == s) == false) {
			
			secretsUnlocked.Add (s);
			fileSaveRequired = true;
			return true;
		}
		return false;
	}

	void SetLevelTimeForLevel(string s, uint time) {
		levelsTimes [s] = time;
		fileSaveRequired = true;
	}
	
	int GetLevelDataForLevel(string s) {
		if (!levelsData.ContainsKey (s))
			return 0;
		return levelsData [s];
	}
	
	bool GetSecretUnlocked(string s) {
		return secretsUnlocked.Exists (x => x == s);
	}

	/// <summary>
	/// Returns 999999 when the level has no entry; GetWorldRecordForLevel does the same.
	/// </summary>
	uint GetLevelTimeForLevel(string s) {
		if (!levelsTimes.ContainsKey (s))
			return 999999;
		return levelsTimes [s];
	}
	
	uint GetWorldRecordForLevel(string s) {
		if (!worldRecords.ContainsKey (s))
			return 999999;
		return worldRecords [s];
	}
}
