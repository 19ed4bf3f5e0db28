/*
 * A trap with three states: 0 unarmed, 1 charging, 2 armed. During play, the first Player contact
 * starts the charge, showing the yellow head and playing the charge sound. The red sphere grows
 * while it charges, and after chargeTime seconds the red head appears and a click plays. Touching
 * it when armed restarts the level with codTransAcid. With autoEngage set, reset starts the charge
 * at once; reset otherwise returns it to unarmed with its heads hidden and the sphere at zero
 * scale.
 */
using System;
using UnityEngine;
	
[Serializable]
public class TripWireThing : MonoBehaviour {

	/// <summary>
	/// State 2 means armed, set when the charge finishes.
	/// </summary>
	private int state;
	// 0 = unarmed
	// 1 = armed, charging
	
	public float chargeTime;
	private float timer;
	
	private GameObject redHead;
	private GameObject redSphere;
	/// <summary>
	/// Full sphere size taken from the scene at Start, which the charge grows toward.
	/// </summary>
	private Vector3 sphereScale;
	private GameObject yellowHead;

	public AudioClip chargeSound;
	public AudioClip clickSound;

	public bool autoEngage;
	
	public TripWireThing() {
		
		chargeTime = 2;
		
	}

	virtual
	public void Start () {

		redHead = transform.Find("redHead").gameObject;

		yellowHead = transform.Find("yellowHead").gameObject;
		
		redSphere = transform.Find("redSphere").gameObject;
		sphereScale = redSphere.transform.localScale;
		
		reset();
	}
	
	virtual
	public void reset(){

		audio.Stop();
		
		redSphere.transform.localScale = Vector3.zero;
		
		// set sprite back to normal
		redHead.SetActive(false);
		yellowHead.SetActive(false);

		state = 0;
		// Counts down from chargeTime while charging.
		timer = chargeTime;
		
		if (autoEngage)
			state = 1;
	}
	
	virtual
	public void Update () {
	
		if (state == 1){
			timer -= Time.deltaTime;
			// chargeTime - timer is the seconds spent charging, clamped to 0–1, so the sphere is
			// full after one second of charge whatever chargeTime is; at 0.5 seconds it is half
			// size.
			redSphere.transform.localScale = Vector3.Lerp(Vector3.zero, sphereScale, Mathf.Clamp01(chargeTime - timer));
			if (timer < 0){
				state = 2;
				redHead.SetActive(true); 
				// Stops particle emission, when an emitter is present, once armed.
				if (transform.particleEmitter != null)
					transform.particleEmitter.emit = false;
				audio.clip = clickSound;
				if (!GameManagerScript.classAudio.mute)
					audio.Play();
			}
		}
	}
	
	virtual
	public void trigger(){
		// Contact outside play neither starts a charge nor kills.
		if (LevelManagerScript.gameState != GameState.gsPlaying) return;
		if (state == 0){
			audio.clip = chargeSound;
			if (!GameManagerScript.classAudio.mute)
				audio.Play();
			state = 1;
			yellowHead.SetActive(true);
		}else if(state == 2)
			LevelManagerScript.restartAfterFailure(CauseOfDeath.codTransAcid);
	}

	virtual
	public void OnTriggerEnter(Collider collider){
		if (collider.tag == "Player")
			trigger();
	
	}
	
	virtual
	public void OnTriggerStay(Collider collider) {
		// Also catches a player who was already inside when the charge finished, since Enter will
		// not fire again for them.
		if(collider.tag == "Player" && state == 2)
			trigger();
	}
}
