/*
 * Keeps each level's best time and a data byte, plus a list of unlocked secrets, in memory and
 * stores them in a binary file under Application.persistentDataPath. Start creates the
 * collections, seeds one level entry and loads the file. The Set methods change memory and raise
 * updateRequired. CheckAndSaveToFile writes only while that flag is set, and LoadFromFile refuses
 * to run so that unsaved changes are not overwritten. The file holds a header string, then key,
 * time and data-byte records, then a secrets marker, the secret names and an end marker.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;

public class FileIOScript : MonoBehaviour {

	Dictionary <string,uint> worldRecords;
	Dictionary <string,uint> levelsTimes;
	Dictionary <string,byte> levelsData;
	List<string> secretsUnlocked;
	bool updateRequired;

	string fileName = "/savefile.txt";


	/// <summary>
	/// Yields once and ends, so starting it leaves worldRecords as it was.
	/// </summary>
	IEnumerator GetScores () {
		yield return false;
	}

	// Use this for initialization
	void Start () {
		worldRecords = new Dictionary<string, uint> ();
		levelsTimes = new Dictionary<string, uint> ();
		levelsData = new Dictionary<string, byte> ();
		secretsUnlocked = new List<string> ();
		levelsTimes.Add ("tolovelyplanet", 1);
		levelsData.Add ("tolovelyplanet", 7);
		updateRequired = false;

		LoadFromFile ();

	}
	
	// Update is called once per frame
	void Update () {


	}


	void RefreshWorldRecords () {
		StartCoroutine ("GetScores");
	}

	void CheckAndSaveToFile () {
		if (updateRequired) {
			SaveToFile ();
		}
	}

	/// <summary>
	/// File.Create truncates any earlier save. BinaryWriter prefixes each string with its length,
	/// so keys need no separator.
	/// </summary>
	void SaveToFile () {

		FileStream fileStream = File.Create (Application.persistentDataPath + fileName);
		BinaryWriter bw = new BinaryWriter (fileStream);
		
		Debug.Log ("Saving data to file " + Application.persistentDataPath + fileName);
		

		bw.Write ("$LPSAVEV1");

		// A level with data but no time yet is written with the no-entry time.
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
		fileStream.Close ();
		updateRequired = false;



	}

	void LoadFromFile() {

		if (updateRequired) {
			Debug.Log("Cannot load data since new data needs to be saved!");
			return;
		}

		// Secrets are rebuilt from the file, but times and data are merged key by key, so a level
		// missing from the file keeps its in-memory values, such as the seeded entry (time 1, data
		// 7).
		secretsUnlocked.Clear ();

		
		if (!File.Exists (Application.persistentDataPath + fileName)) {
			return;
		}

		FileStream fileStream = File.OpenRead (Application.persistentDataPath + fileName);
		BinaryReader br = new BinaryReader (fileStream);
		
		Debug.Log ("Loading data from file " + Application.persistentDataPath + fileName);

		try {

		
		string s = br.ReadString ();
		if (s != "$LPSAVEV1")
			return;
		s = br.ReadString ();
		while (s != "$SECRETS") {
			levelsTimes[s] = br.ReadUInt32 ();
			levelsData[s] = br.ReadByte ();
			s = br.ReadString ();
		}		
		
		s = br.ReadString ();
		while (s != "$END") {
			secretsUnlocked.Add (s);
			s = br.ReadString ();
		}

		} catch (System.IO.EndOfStreamException e)
		{
			// A truncated file ends up here, and the records read so far are kept.
			Debug.Log("Error reading file : " + e);
		}
		finally
		{
			br.Close ();
		}

		updateRequired = false;

	}


	int GetLevelDataForLevel(string s) {
		if (!levelsData.ContainsKey (s))
						return 0;
		return levelsData [s];
	}
	
	void SetLevelDataForLevel(string s, int data) {
		levelsData [s] = (byte) data;
		updateRequired = true;
	}

	bool GetSecretUnlocked(string s) {
		return secretsUnlocked.Exists(x => x == s);	
	}
	
	void SetSecretUnlocked(string s) {
		if (secretsUnlocked.Exists (x => x == s) == false) {

			secretsUnlocked.Add(s);
			updateRequired = true;
		}

	}
	
	
	
	/// <summary>
	/// Returns 999999 for a level with no entry; GetWorldRecordForLevel does the same.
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
	
	
	void SetLevelTimeForLevel(string s, uint time) {
		levelsTimes [s] = time;
		updateRequired = true;
	}



}
