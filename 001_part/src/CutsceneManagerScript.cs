/*
 * Plays a cutscene as a series of shots, each gliding the camera between a pair of transforms over
 * its own duration, with optional fades through a black overlay. Awake builds fog, weather
 * particles, sun, planet and solar system to suit the current world name. Update keeps the
 * backdrop and particles at fixed offsets from the camera, advances the shot timer and fades, and
 * handles skip input. After the last shot the overlay stays opaque and levelToLoad is loaded two
 * seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class CutsceneManagerScript : MonoBehaviour
{
	public string levelToLoad = "mainmenu";

	/// <summary>
	/// Two transforms per shot, the start at index 2i and the end at 2i+1, so this holds twice as
	/// many entries as cameraTimes.
	/// </summary>
	public Transform[] cutsceneCameras;

	public float[] cameraTimes;

	/// <summary>
	/// Per shot, the seconds of fade from black at the start (fadein) and to black at the end
	/// (fadeout); zero or less skips that fade, and both arrays must be as long as cameraTimes.
	/// </summary>
	public float[] fadein;

	public float[] fadeout;

	private WhitenessScript whiteness;

	/// <summary>
	/// Seconds since the current shot began; reset on every camera change.
	/// </summary>
	private float time;

	private Transform blackness;

	private GameObject planet;

	private GameObject solarSystem;

	private Vector3 solarSystemDisplacement;

	private Vector3 planetEulers = new Vector3(1.404655f, 257.3869f, 34.4953f);

	private Vector3 planetPosition = new Vector3(236.3496f, 200f, 697.687f);

	private Vector3 planetDisplacement;

	private Vector3 planetScale = new Vector3(218.1548f, 218.1548f, 218.1548f);

	private Vector3 sunPosition = new Vector3(886.6096f, 561.7089f, 536.1961f);

	private Vector3 sunScale = new Vector3(200f, 200f, 200f);

	private Camera maincamera;

	/// <summary>
	/// Current shot index; equals cameraTimes.Length once the shots are over.
	/// </summary>
	private int onCamera;

	private GameObject SnowParticleSystem;

	private GameObject RainParticleSystem;

	private GameObject SuspParticleSystem;

	public virtual void Start()
	{
	}

	public virtual void Awake()
	{
		this.onCamera = 0;
		time = 0f;
		maincamera = (GameObject.Find("CutsceneCamera").GetComponent("Camera") as Camera);
		blackness = GameObject.Find("blackness").transform;
		// Starting fully black gives the first shot's fade-in something to clear.
		Color color = this.blackness.renderer.material.color;
		color.a = 1f;
		this.blackness.renderer.material.color = color;
		GameManagerScript.gameMusic.panVolume(0f, 1.5f);
		maincamera.backgroundColor = new Color(0.886f, 0.886f, 0.886f, 1f);
		RenderSettings.ambientLight = new Color(0f, 0f, 0f, 1f);
		RenderSettings.fog = (GameManagerScript.currentWorld == "swamp");
		RenderSettings.fogColor = maincamera.backgroundColor;
		RenderSettings.fogDensity = 0.08f;
		this.SuspParticleSystem = (UnityEngine.Object.Instantiate(Resources.Load("SuspendedParticleSystem", typeof(GameObject))) as GameObject);
		this.RainParticleSystem = (UnityEngine.Object.Instantiate(Resources.Load("RainParticleSystem", typeof(GameObject))) as GameObject);
		this.SnowParticleSystem = (UnityEngine.Object.Instantiate(Resources.Load("SnowParticleSystem", typeof(GameObject))) as GameObject);
		this.SuspParticleSystem.SetActive(GameManagerScript.currentWorld == "village");
		this.RainParticleSystem.SetActive(GameManagerScript.currentWorld == "forest");
		this.SnowParticleSystem.SetActive(GameManagerScript.currentWorld == "mountains");
		if (GameManagerScript.currentWorld == "forest")
		{
			maincamera.backgroundColor = new Color(0.83f, 0.83f, 0.86f, 1f);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("sun", typeof(GameObject))) as GameObject;
		gameObject.transform.position = this.sunPosition;
		gameObject.transform.localScale = this.sunScale;
		this.planet = (UnityEngine.Object.Instantiate(Resources.Load("planet", typeof(GameObject))) as GameObject);
		this.planet.transform.localEulerAngles = this.planetEulers;
		// A world name not listed leaves the planet at its prefab scale and the solar system
		// displacement at zero.
		string world = GameManagerScript.currentWorld;
		if (world == "city")
		{
			this.planet.transform.localScale = this.planetScale;
		}
		else if (world == "village")
		{
			this.planet.transform.localScale = this.planetScale * 1.5f;
		}
		else if (world == "forest" || world == "swamp")
		{
			this.planet.transform.localScale = this.planetScale * 1.75f;
		}
		else if (world == "mountains")
		{
			this.planet.transform.localScale = this.planetScale * 2.5f;
		}
		this.solarSystem = (UnityEngine.Object.Instantiate(Resources.Load("solarSystem", typeof(GameObject))) as GameObject);
		// The solar system is offset against the planet's direction by 0, 1, 2 or 4 times 75
		// units, then flattened to horizontal.
		if (world == "city")
		{
			this.solarSystemDisplacement = -this.planetPosition.normalized * 0f * 75f;
		}
		else if (world == "village")
		{
			this.solarSystemDisplacement = -this.planetPosition.normalized * 1f * 75f;
		}
		else if (world == "forest" || world == "swamp")
		{
			this.solarSystemDisplacement = -this.planetPosition.normalized * 2f * 75f;
		}
		else if (world == "mountains")
		{
			this.solarSystemDisplacement = -this.planetPosition.normalized * 4f * 75f;
		}
		this.solarSystemDisplacement.y = 0f;
		this.planet.transform.position = this.planetPosition;
		// The stored offset is re-added to the camera position every frame, so the backdrop never
		// gets closer as the camera moves.
		this.planetDisplacement = this.planet.transform.position;
	}

	public virtual void Update()
	{
		this.SuspParticleSystem.transform.position = Camera.main.transform.position;
		this.RainParticleSystem.transform.position = Camera.main.transform.position + Vector3.up * 25f;
		this.SnowParticleSystem.transform.position = Camera.main.transform.position + Vector3.up * 20f;
		this.planet.transform.position = Camera.main.transform.position + this.planetDisplacement;
		this.solarSystem.transform.position = Camera.main.transform.position + this.solarSystemDisplacement;
		this.time += Time.deltaTime;
		if (this.onCamera < this.cameraTimes.Length)
		{
			if (this.time > this.cameraTimes[this.onCamera])
			{
				this.nextCamera();
			}
			if (onCamera < cameraTimes.Length)
			{
				if (fadein[this.onCamera] > 0f)
				{
					if (time < fadein[this.onCamera])
					{
						// Fade-in alpha runs from 1 at the shot start to 0 at fadein seconds; e.g.
						// fadein 2 at time 0.5 gives 0.75.
						float alpha = Mathf.Clamp(this.fadein[this.onCamera] - this.time, 0f, this.fadein[this.onCamera]) / this.fadein[this.onCamera];
						Color color = this.blackness.renderer.material.color;
						color.a = alpha;
						this.blackness.renderer.material.color = color;
					}
				}
				if (this.fadeout[this.onCamera] > 0f)
				{
					if (this.cameraTimes[this.onCamera] - this.time < this.fadeout[this.onCamera])
					{
						// Fade-out alpha rises from 0 to 1 over the last fadeout seconds; with a
						// 10-second shot and fadeout 2, time 9 gives 0.5.
						float alpha = 1f - Mathf.Clamp(this.cameraTimes[this.onCamera] - this.time, 0f, this.fadeout[this.onCamera]) / this.fadeout[this.onCamera];
						Color color = this.blackness.renderer.material.color;
						color.a = alpha;
						this.blackness.renderer.material.color = color;
					}
				}
				// Position and rotation follow the fraction of the shot's duration elapsed.
				this.maincamera.transform.position = Vector3.Lerp(this.cutsceneCameras[this.onCamera * 2].position, this.cutsceneCameras[this.onCamera * 2 + 1].position, this.time / this.cameraTimes[this.onCamera]);
				this.maincamera.transform.rotation = Quaternion.Slerp(this.cutsceneCameras[this.onCamera * 2].rotation, this.cutsceneCameras[this.onCamera * 2 + 1].rotation, this.time / this.cameraTimes[this.onCamera]);
			}
		}
		else if (this.onCamera == this.cameraTimes.Length && time > 2f)
		{
			// After the last shot the scene waits 2 seconds on black before loading.
			this.loadLevel();
		}
		// Trigger or Return skips to the next shot and loads at once if that was the last; Tab or
		// the Back, Forward or Backward buttons skip the whole cutscene.
		if (Input.GetButtonUp("Trigger") || Input.GetKeyUp(KeyCode.Return))
		{
			nextCamera();
			if (this.onCamera == this.cameraTimes.Length)
			{
				this.loadLevel();
			}
		}
		if (Input.GetKeyUp(KeyCode.Tab) || Input.GetButtonUp("Back") || Input.GetButtonUp("Forward") || Input.GetButtonUp("Backward"))
		{
			this.loadLevel();
		}
	}

	public virtual void loadLevel()
	{
		GameManagerScript.loadLevel(this.levelToLoad);
	}

	/// <summary>
	/// Stepping onto the end index makes the overlay opaque, stepping to another shot clears it,
	/// and stepping past the end loads the level.
	/// </summary>
	public virtual void nextCamera()
	{
		this.onCamera++;
		if (onCamera == cameraTimes.Length)
		{
			this.time = 0f;
			Color color = this.blackness.renderer.material.color;
			color.a = 1f;
			this.blackness.renderer.material.color = color;
		}
		else if (this.onCamera < this.cameraTimes.Length)
		{
			this.time = 0f;
			Color color = this.blackness.renderer.material.color;
			color.a = 0f;
			this.blackness.renderer.material.color = color;
		}
		else
		{
			this.loadLevel();
		}
	}
}
