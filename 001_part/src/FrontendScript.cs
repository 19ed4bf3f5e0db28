/// <summary>
/// Animates the end-of-level and ready screens. Each show method enables scorecard objects, sets
/// the static showing mode (1 finish, 0 ready, -1 ready screen leaving) and restarts a shared
/// static clock at 0.05. Update then advances that clock each frame and uses it to move, scale,
/// tilt and reveal objects. hideAll sets the clock to -1, which stops Update until another show
/// call. isDone and skip read and move the same clock, so callers can wait for the animation or
/// jump past it. All timing state is static, so every instance shares it.
/// </summary>
[System.Serializable]
public class FrontendScript :
	UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject timerStar;
	
	public UnityEngine.GameObject normalStar;
	
	public UnityEngine.GameObject oneShotStar;
	
	public UnityEngine.GameObject controls;
	
	public UnityEngine.GameObject readyControls;
	
	public UnityEngine.GameObject scorecard;
	
	public UnityEngine.GameObject currentScorecard;
	
	public ScorecardScript scorecardScript;
	
	public UnityEngine.TextMesh timerTextMesh;
	
	public UnityEngine.TextMesh accuracyTextMesh;
	
	public UnityEngine.TextMesh loserTextMesh;
	
	public UnityEngine.TextMesh wrTextMesh;
	
	public UnityEngine.TextMesh qualificationTextMesh;
	
	public UnityEngine.TextMesh levelNumberText;
	
	public UnityEngine.TextMesh conttextTextMesh;
	
	public UnityEngine.GameObject nextMouse;
	
	public UnityEngine.ParticleEmitter explosion;
	
	[System.NonSerialized]
	private static bool showNormalStar;
	
	[System.NonSerialized]
	private static bool showTimerStar;
	
	[System.NonSerialized]
	private static bool showOneShotStar;
	
	/// <summary>
	/// Seconds since the current animation began. Zero or negative means idle.
	/// </summary>
	[System.NonSerialized]
	private static float time;
	
	/// <summary>
	/// Level time in seconds. Zero or less marks a lost level, where no timer counts up.
	/// </summary>
	[System.NonSerialized]
	private static float setTimeTo;
	
	/// <summary>
	/// Clock value at which the controls start growing, after every earned star has appeared.
	/// </summary>
	[System.NonSerialized]
	private static float controlsTime;
	
		[System.NonSerialized]
	private static float normalStarTime;
	
	[System.NonSerialized]
	private static float timerStarTime;
	
	[System.NonSerialized]
	private static float oneShotStarTime;
	
	[System.NonSerialized]
	private static UnityEngine.Vector3 scorecardPosition;
	
	[System.NonSerialized]
	private static UnityEngine.Vector3 currentScorecardPosition;
	
	/// <summary>
	/// Starts at 1 and is reset to 1 in Start.
	/// </summary>
	[System.NonSerialized]
	private static int showing = 1;
	
	public virtual void  Start()
	{
		// Rest positions are captured once, and every animation offsets from them, so repeated
		// showings don't drift.
		currentScorecardPosition = currentScorecard.transform.localPosition;
		scorecardPosition = scorecard.transform.localPosition;
		showing = 1;
		hideAll();
	}
	
	public virtual void refreshLevelScorecard(string levelname)
	{
		scorecardScript.loadForLevel(levelname);
	}
	
	public virtual void showFinishFrontend(string levelname, int newData, int newTime)
	{
		hideAll();
		levelNumberText.gameObject.SetActive(true);
		scorecard.SetActive(true);
		controls.SetActive(true);
		currentScorecard.SetActive(true);
		qualificationTextMesh.text = ("Q" + LevelManagerScript.qualificationTimeStatic.ToString("0.00")) + "s";
		accuracyTextMesh.text = ("A" + UnityEngine.Mathf.Floor(LevelManagerScript.getAccuracy() * 100f).ToString()) + "%";
		timerStar.SetActive(false);
		normalStar.SetActive(false);
		oneShotStar.SetActive(false);
		showNormalStar = showTimerStar = showOneShotStar = false;
		controls.transform.localScale = UnityEngine.Vector3.zero;
		// newData is a bit mask: 1 normal star, 2 timer star, 4 one-shot star.
		if ((newData & 1) == 1) showNormalStar = true;
		if ((newData & 2) == 2) showTimerStar = true;
		if ((newData & 4) == 4) showOneShotStar = true;
		normalStarTime =
		timerStarTime =
		oneShotStarTime = 0;
		// Each earned star adds 1.5 s to a running schedule. For example, newData 5 gives normal
		// 1.5, timer 1.5 (not earned), one-shot 3.0 and controls 4.5.
		normalStarTime = showNormalStar ? (0.9f + 0.6f) : 0;
		timerStarTime = normalStarTime + (showTimerStar ? (0.9f + 0.6f) : 0);
		oneShotStarTime = timerStarTime + (showOneShotStar ? (0.9f + 0.6f) : 0);
		controlsTime = oneShotStarTime + 1.5f;
		// newTime is in hundredths, so 1234 becomes 12.34 s.
		setTimeTo = newTime / 100f;
		var wrTime = GameManagerScript.getWorldRecordForLevel(levelname);
		wrTextMesh.gameObject.SetActive(false);
		// A time of zero or less is a failure, so the screen shows the count of missed enemies and
		// hides the Next prompt.
		if (newTime <= 0)
		{
			timerTextMesh.text = string.Empty;
			var remaining = LevelManagerScript.numEnemies - LevelManagerScript.enemiesDefeated;
			if (remaining > 1) loserTextMesh.text = ("Missed " + remaining) + "\n Baddies!"; else loserTextMesh.text = ("Missed " + remaining) + "\n Baddie!";
			nextMouse.SetActive(false);
			conttextTextMesh.text = string.Empty;
		}
		else
		{
			loserTextMesh.text = string.Empty;
			conttextTextMesh.text = "Next";
			nextMouse.SetActive(true);
			// A record of 999999 or more counts as none. The banner needs a strictly faster time.
			if (wrTime < 999999)
			{
				if (newTime < wrTime)
				{
					wrTextMesh.gameObject.SetActive(true);
				}
				
			}
			
		}
		showing = 1;
		time = 0.05f;
	}
	
	public virtual void showReadyFrontend()
	{
		hideAll();
		levelNumberText.gameObject.SetActive(true);
		scorecard.SetActive(true);
		readyControls.SetActive(true);
		showing = 0;
		time = 0.05f;
	}
	
	public virtual void showEmptyFrontend()
	{
		// Only a showing ready screen gets the slide-away animation. Any other state is hidden at
		// once.
		if (showing == 0)
		{
			levelNumberText.gameObject.SetActive(true);
			scorecard.SetActive(true);
			readyControls.SetActive(true);
			showing = - 1;
			time = 0.05f;
		}
		else
		{
			hideAll();
		}
		
	}
	
	public virtual void hideAll()
	{
		time = - 1;
		levelNumberText.gameObject.SetActive(false);
		normalStar.SetActive(false);
		timerStar.SetActive(false);
		oneShotStar.SetActive(false);
		scorecard.SetActive(false);
		currentScorecard.SetActive(false);
		controls.SetActive(false);
		readyControls.SetActive(false);
	}
	
	public virtual bool isDone()
	{
		// In finish mode the screen is done once idle or past controlsTime. In ready mode it is
		// done after 0.7 s, and in mode -1 it is always done.
		return showing == 1 ? (time <= 0 || time >= controlsTime) : showing == 0 ? (time <= 0 || time >= 0.7f) : true;
	}
	
	public virtual void skip()
	{
		if (showing == 1)
		{
			// Update stops writing the timer text once the clock passes controlsTime, so the final
			// time is written here.
			if (setTimeTo > 0)
			{
				time = controlsTime + 0.1f;
				timerTextMesh.text = setTimeTo.ToString("0.00") + "s";
			}
			else if (time < controlsTime) time = controlsTime + 0.1f;
		}
		else if (showing == 0) time = 0.7f;
	}
	
	// Update is called once per frame
	public virtual void  Update()
	{
		// The clock runs only while positive, so hideAll's -1 freezes every animation.
		if (time > 0) time += UnityEngine.Time.deltaTime; else return;
		float currentTimerTime;
		if (showing == - 1)
		{
			// Over the first 0.25 s, readyControls shrink from about 0.82 to 0.02 while the
			// scorecard drops 1.25 units. After that everything is hidden.
			readyControls.transform.localScale = UnityEngine.Vector3.one * 4f * (0.255f - UnityEngine.Mathf.Clamp(time, 0f, 1f / 4f));
			scorecard.transform.localPosition = scorecardPosition - 5f * UnityEngine.Vector3.up * UnityEngine.Mathf.Clamp(time, 0f, 1f / 4f);
			// The scorecard tilts 45 degrees for each unit it sits below its rest position.
			var rotationAmount = (scorecardPosition.y - scorecard.transform.localPosition.y) * 45;
			var euler = scorecard.transform.localEulerAngles;
			scorecard.transform.localEulerAngles = new UnityEngine.Vector3(euler.x, euler.y, rotationAmount);
			if (time > 1f / 4f) hideAll();
		}
		else if (showing == 0)
		{
			// readyControls stay at scale zero until 0.7 s, then grow to 1 by 1.2 s. The scorecard
			// rises from 0.7 units below and reaches rest at 0.4 s.
			readyControls.transform.localScale = UnityEngine.Vector3.one * 2f * (UnityEngine.Mathf.Clamp(time, 0.7f, 1.2f) - 0.7f);
			scorecard.transform.localPosition = scorecardPosition - 2f * UnityEngine.Vector3.up * (0.4f - UnityEngine.Mathf.Clamp(time, 0, 0.4f));
			var rotationAmount = (scorecardPosition.y - scorecard.transform.localPosition.y) * 45;
			var euler = scorecard.transform.localEulerAngles;
			scorecard.transform.localEulerAngles = new UnityEngine.Vector3(euler.x, euler.y, rotationAmount);
		}
		else if (showing == 1)
		{
			if (setTimeTo > 0 && time < controlsTime)
			{
				// The timer counts up linearly from a 0.1 offset and is capped at setTimeTo. For
				// example, with setTimeTo 10, controlsTime 1.5 and time 0.75, it shows 5.10s.
				currentTimerTime = UnityEngine.Mathf.Clamp(0.1f + setTimeTo * (time / controlsTime), 0f, setTimeTo);
				timerTextMesh.text = currentTimerTime.ToString("F2") + "s";
			}
			
			// The current scorecard slides in from up to 1 unit right and settles by 0.5 s. The
			// main scorecard holds 2.25 units low until 0.25 s, then rises to rest by 1 s.
			currentScorecard.transform.localPosition = currentScorecardPosition + 2f * UnityEngine.Vector3.right * UnityEngine.Mathf.Clamp(1f / 2f - time, 0f, 1f / 2f);
			scorecard.transform.localPosition = scorecardPosition - 3f * UnityEngine.Vector3.up * (1 - UnityEngine.Mathf.Clamp(time, 1f / 4f, 1));
			var rotationAmount = (scorecardPosition.y - scorecard.transform.localPosition.y) * 45;
			var euler = scorecard.transform.localEulerAngles;
			scorecard.transform.localEulerAngles = new UnityEngine.Vector3(euler.x, euler.y, rotationAmount);
			if (showNormalStar && time > normalStarTime)
			{
				// Clearing the flag makes each star fire only once. Only the normal star changes
				// the music volume.
				showNormalStar = false;
				normalStar.SetActive(true);
				explosion.Emit();
				GameManagerScript.playMagicChimeSound();
				GameManagerScript.gameMusic.panVolume(1f, 4f);
			}
			
			if (showTimerStar && time > timerStarTime)
			{
				showTimerStar = false;
				timerStar.SetActive(true);
				explosion.Emit();
				GameManagerScript.playMagicChimeSound();
			}
			
			if (showOneShotStar && time > oneShotStarTime)
			{
				showOneShotStar = false;
				oneShotStar.SetActive(true);
				explosion.Emit();
				GameManagerScript.playMagicChimeSound();
			}
			
			// The controls grow from 0 to 1 during the 0.5 s after controlsTime.
			controls.transform.localScale = UnityEngine.Vector3.one * 2f * (UnityEngine.Mathf.Clamp(time, controlsTime, 1f / 2f + controlsTime) - controlsTime);
		}
		
	}
}
