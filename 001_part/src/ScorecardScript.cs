/*
 * Fills a level scorecard: three check marks from a bit-flag value, the best time, and the
 * world-record line. loadForLevel fetches the three values from GameManagerScript and passes them
 * to loadForDataAndTime, which does all the drawing, while loadForText shows free text with the
 * checks cleared. Awake caches the child objects that every other method uses, so it has to run
 * before any load call.
 */
using UnityEngine;

[System.Serializable]
public class ScorecardScript : MonoBehaviour {

	private GameObject CheckNormal;
	private GameObject CheckHard;
	private GameObject CheckSpecial;

	private TextMesh Timer;
	private TextMesh WR;

	public void setText(string text) {
		Timer.text = text;
	}

	public void loadForLevel(string s) {
		int time = GameManagerScript.getTimeForLevel(s);
		int data = GameManagerScript.getDataForLevel(s);
		int worldRecord = GameManagerScript.getWorldRecordForLevel(s);
		loadForDataAndTime (data, time, worldRecord);
	}

	/// <summary>
	/// Times are in hundredths of a second, and any value of 99999 or more means no time is set.
	/// </summary>
	public void loadForDataAndTime (int data, int time, int wr) {
		CheckNormal.SetActive (false);
		CheckHard.SetActive (false);
		CheckSpecial.SetActive (false);

		// The bits are 1 for normal, 2 for hard and 4 for special, so a data value of 5 shows the
		// normal and special checks.
		if ((data & 1) == 1)
			CheckNormal.SetActive (true);
		if ((data & 2) == 2)
			CheckHard.SetActive (true);
		if ((data & 4) == 4)
			CheckSpecial.SetActive (true);

		if (time < 99999) {
			// A time of 1234 is shown as "12.34s".
			Timer.text = string.Empty + (time/100f).ToString("0.00")+"s";
		} else {
			Timer.text = "- / -";
		}
		if (wr < 99999)
			if (wr == time)
				WR.text = "WR!";
			else
				WR.text = "WR\n"+ (wr/100f).ToString("0.00")+"s";
		else
			WR.text = "WR\n- / -";
	}

	public void loadForOpenDataAndTime (bool normal, bool hard, bool special, int time) {
		// Packs the three flags into the same bit layout and passes 0 as the record, so the WR
		// line shows "WR\n0.00s" unless the time is also 0.
		loadForDataAndTime ((normal ? 1 : 0) + (hard ? 2 : 0) + (special ? 4 : 0), time,0);
	}

	public void loadForText (string text) {
		CheckNormal.SetActive (false);
		CheckHard.SetActive (false);
		CheckSpecial.SetActive (false);
		
		
		Timer.text = text;
		
		Debug.Log ("order" + CheckNormal.activeSelf + " , " + CheckHard.activeSelf + " , " + CheckSpecial.activeSelf);
		Debug.Log ("order" + CheckNormal.activeInHierarchy + " , " + CheckHard.activeInHierarchy + " , " + CheckSpecial.activeInHierarchy);
		
		
	}

	public void Awake () {
		// Looks up the children by name, so the prefab needs children named exactly CheckNormal,
		// CheckHard, CheckSpecial, Timer and WR.
		CheckNormal = transform.Find("CheckNormal").gameObject;
		CheckHard = transform.Find("CheckHard").gameObject;
		CheckSpecial = transform.Find("CheckSpecial").gameObject;
		
		Timer= transform.Find("Timer").GetComponent("TextMesh") as TextMesh;
		WR = transform.Find("WR").GetComponent("TextMesh") as TextMesh;
	}

	public void Update () {
	}
}
