/*
 * The first time a Player-tagged collider enters this trigger while the secret is still locked,
 * plays a sound, records the secret and starts the unlock animation, then disables the collider so
 * it cannot fire again.
 */
using UnityEngine;

public class AwardSecretScript : MonoBehaviour {

	public string secretID;
	// Use this for initialization
	public void Start () {
		this.transform.collider.enabled = true;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	public void OnTriggerEnter (Collider collider) {
		if(collider.tag == "Player" && object.Equals(GameManagerScript.getSecretUnlocked(secretID), false)) {
			if(!GameManagerScript.classAudio.mute )
				this.audio.Play();
			this.transform.collider.enabled = false;
			GameManagerScript.updateSecretsUnlocked(secretID);
			LevelManagerScript.secretUnlockAnimation();
		}
	}
}
