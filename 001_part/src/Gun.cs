/*
 * Drives the held gun's feel and its on-screen prompts. pullTrigger spawns and sizes a bullet,
 * sets recoil and adds rotor spin. Update then decays the recoil and spin and eases the gun toward
 * an offset built from parent velocity, recoil and walking. Update also animates the back and
 * restart prompts from two static timers, shows the mouse sensitivity on key presses, and switches
 * the buckle colour with keys 1 to 5.
 */
using System;
using UnityEngine;

[Serializable]
public class Gun : MonoBehaviour
{
	public float walkTimer;
	
	private float recoil;
	private float rotorSpeed;
	private float gunReloadPeriod = 2;
	
	public Transform rotor1;
	public ParticleEmitter shotParticles;
	public ParticleEmitter drainParticles;
	public ParticleEmitter killParticles;
	public TextMesh senseiText;
	
	private float senseiTimer;
	
	public Vector3 localPos;
	public Vector3 inertiaDelta;
	public Vector3 parentVelocity;
	
	/// <summary>
	/// Both prompt timers are static and shared by all Gun instances; -1 means idle, and Awake and
	/// reset return them to that.
	/// </summary>
	[NonSerialized] private static float restartButtonTimer = -1;
	public GameObject suggestRestartButton;
	
	[NonSerialized] private static float backButtonTimer = -1;
	public GameObject suggestBackButton;
	
	public Transform buckleFront;
	private Vector3 buckleFrontLocalPos;
	public Material[] buckleMaterials;
	
	public virtual void Awake()
	{
		localPos = transform.localPosition;
		buckleFrontLocalPos = buckleFront.localPosition;
		restartButtonTimer = -1;
		backButtonTimer = -1;
		suggestRestartButton.SetActive(false);
		recoil = rotorSpeed = 0; 
		changeToColor(GameManagerScript.getGunColor());
	}

	/// <summary>
	/// A first press sets the timer to 6 and returns false; it falls 4 per second, so a second
	/// press within 1.25 s (while it is above 1) returns true. A press between 0 and 1 does
	/// nothing.
	/// </summary>
	public virtual bool backButtonPressed()
	{
		if (backButtonTimer > 1) return true;
		
		if (backButtonTimer < 0) 
		{
			GameManagerScript.playMenuItemSound();
			backButtonTimer = 6;
		}
		return false;
	}
	
	public virtual void suggestRestart()
	{
		if (restartButtonTimer >= 0) return;
		suggestRestartButton.SetActive(true);
		// Starting just above 0 lets Update advance the timer, and the >= 0 guard above ignores
		// repeats while it runs.
		restartButtonTimer = 0.01f;
	}
	
	public virtual void reset()
	{
		restartButtonTimer = backButtonTimer = -1;
		suggestRestartButton.SetActive(false);
	}
	
	
	private void changeToColor(int c)
	{
		// Indices outside buckleMaterials are ignored; a valid choice is also stored through
		// GameManagerScript.setGunColor.
		if (c < 0 || c >= buckleMaterials.Length) return;
		
		buckleFront.renderer.material.color = buckleMaterials[c].color;
		GameManagerScript.setGunColor(c);
	}

	public virtual void Update()
	{
		if (backButtonTimer > 0) backButtonTimer -= Time.deltaTime * 4;
		suggestBackButton.transform.localScale = Vector3.one * Mathf.Clamp(backButtonTimer, 0, 1);
		
		if (restartButtonTimer > 0) {
			restartButtonTimer += Time.deltaTime;
			// 3·|sin 2t| reaches 1 at about t = 0.17, stays clamped to full size, and falls back
			// toward 0 as t nears 1.57 (π/2), where the prompt is hidden.
			if (restartButtonTimer <= 1.57f) 
				suggestRestartButton.transform.localScale = Vector3.one * Mathf.Clamp(3 * Mathf.Abs(Mathf.Sin(2 * restartButtonTimer)), 0, 1); 
			else {
				restartButtonTimer = -1;
				suggestRestartButton.SetActive(false);
			}
		}
		
		recoil -= Time.deltaTime;
		if (recoil < 0) recoil = 0;
		
		// Pushes the buckle back by recoil² × 3, which is about 0.37 just after a shot.
		buckleFront.localPosition = buckleFrontLocalPos + new Vector3(0, 0, -recoil * recoil * 3);

		transform.localPosition = localPos;
		Vector3 recoilOffset = transform.TransformDirection(new Vector3(0, 0.2f * Mathf.Sin(recoil), -1.2f * Mathf.Sin(recoil)));
		Vector3 walkOffset = transform.TransformDirection(new Vector3(0.05f * Mathf.Cos(walkTimer * 1.5f), 0.1f * Mathf.Abs(Mathf.Sin(walkTimer * 1.5f)), 0));
		
		// Each frame moves inertiaDelta a fraction deltaTime × 10 of the way to its target (about
		// a sixth at 60 fps). Position is reset to localPos first so the offset never accumulates.
		inertiaDelta -= (inertiaDelta - (-parentVelocity * 0.8f - recoilOffset * 100 - walkOffset * 100)) * Time.deltaTime * 10;
		transform.localPosition = transform.localPosition + transform.InverseTransformDirection(inertiaDelta) / 50;
		
		// Spin is rotorSpeed²/2 degrees per second, e.g. 200 at speed 20; each shot adds 20, and
		// the speed then decays in proportion to itself.
		rotor1.transform.Rotate(0, 0, Time.deltaTime * (-rotorSpeed * rotorSpeed / 2));
		
		if (Input.GetKey("-") || Input.GetKey("=") || Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.KeypadMinus) || Input.GetKeyUp("i")) 
		{
			// The sensitivity text stays full size for a third of a second while senseiTimer falls
			// from 2 to 1 at 3 per second, then shrinks to nothing over another third.
			senseiTimer = 2;
			senseiText.text = string.Empty + GameManagerScript.getMouseSensitivity().ToString("F0");
		}
		
		if (Input.GetKeyUp(KeyCode.Alpha1)) {
			changeToColor(0);
			ejaculate();
			GameManagerScript.playMenuItemSound();
		}
		// object.Equals with true passes only when the unlock query returns a boolean true. On any
		// key the particles and sound still play even if changeToColor ignores the index.
		if (Input.GetKeyUp(KeyCode.Alpha2) && object.Equals(GameManagerScript.getSecretUnlocked("GUNPART2"), true)) {
			changeToColor(1);
			ejaculate();
			GameManagerScript.playMenuItemSound();
		}
		if (Input.GetKeyUp(KeyCode.Alpha3) && object.Equals(GameManagerScript.getSecretUnlocked("GUNPART3"), true)) {
			changeToColor(2);
			ejaculate();
			GameManagerScript.playMenuItemSound();
		}
		if (Input.GetKeyUp(KeyCode.Alpha4) && object.Equals(GameManagerScript.getSecretUnlocked("GUNPART4"), true)) {
			changeToColor(3);
			ejaculate();
			GameManagerScript.playMenuItemSound();
		}
		if (Input.GetKeyUp(KeyCode.Alpha5) && object.Equals(GameManagerScript.getSecretUnlocked("GUNPART5"), true)) {
			changeToColor(4);
			ejaculate();
			GameManagerScript.playMenuItemSound();
		}
		
		senseiTimer -= Time.deltaTime * 3;
		senseiTimer = Mathf.Clamp(senseiTimer, 0, 2);
		senseiText.transform.localScale = Vector3.one * 0.17f * Mathf.Clamp(senseiTimer, 0, 1);
		
		rotorSpeed -= Time.deltaTime * rotorSpeed;
		if (rotorSpeed <= 0) rotorSpeed = 0;
	}

	public virtual void mousePotentialChanged()
	{
		senseiText.transform.localRotation = Quaternion.Euler(0, 0, 180 * ((GameManagerScript.getMousePotential() < 0)?(1):(0)));
	}
	
	public virtual void killIndication()
	{
		killParticles.Emit();
	}

	public virtual void ejaculate()
	{
		drainParticles.Emit();
	}
	
	public virtual void pullTrigger()
	{
		shotParticles.Emit();
		
		recoil = 0.35f;
		rotorSpeed += 20;
		
		Bullet bullet = LevelManagerScript.spawnBullet(transform.position + transform.forward * 2.25f, transform.rotation);
		bullet.refundable = true;
		LevelManagerScript.buyBullet();
		
		bullet.renderer.material.color = new Color(0.53f, 0, 0.54f);
		
		// Stretches the bullet 2.75 times in local x and y, leaving z unchanged.
		float bulletScale = bullet.transform.localScale.x * 2.75f; 
		bullet.transform.localScale = new Vector3(bulletScale, bullet.transform.localScale.y, bullet.transform.localScale.z);
		bulletScale = bullet.transform.localScale.y * 2.75f; 
		bullet.transform.localScale = new Vector3(bullet.transform.localScale.x, bulletScale, bullet.transform.localScale.z);
		
		bullet.speed = 20;
		bullet.rigidbody.velocity = transform.TransformDirection(Vector3.forward * 30);
		
		// Range(0, 100) gives an int 0..99, so pitch varies from 1.0 to 1.297.
		audio.pitch = 1 + 0.3f * UnityEngine.Random.Range(0, 100) / 100;
		if (GameManagerScript.classAudio.mute == false)
			audio.Play();
	}

}
