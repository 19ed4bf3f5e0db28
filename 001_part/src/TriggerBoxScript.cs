/*
 * A one-shot trigger volume: the first time a Player-tagged collider enters it during play, it
 * calls trigger on each listed OneShotScript, BombermanScript and MovingRedAcidScript. reset
 * clears the latch, so it can fire again after a restart.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerBoxScript : MonoBehaviour {
	/// <summary>
	/// Latch that stops later entries from triggering the listed objects again.
	/// </summary>
	bool triggered;
	
	public TriggerBoxScript(){
		
	}

	virtual
	public void Start () {
	
		reset();
	}
	
	virtual
	public void reset(){
		triggered = false;
	}
	
	// Update is called once per frame
	virtual
	public void Update () {
	
	}
	
	virtual
	public void trigger(){
		
		triggered = true;
		
		foreach (OneShotScript p in oneShotPoles){
			p.trigger();
		}
		
		foreach (BombermanScript b in bombermans){
			b.trigger();
		}
		
		foreach (MovingRedAcidScript b in movingRedAcids){
			b.trigger();
		}
	}

	virtual
	public void OnTriggerEnter(Collider collider){
		// Entries outside gsPlaying are ignored and leave the latch open.
		if (LevelManagerScript.gameState != GameState.gsPlaying) return;

		if (collider.tag=="Player"){
			if (!triggered)
			trigger();
		}
	}
	
	public OneShotScript[] oneShotPoles;
	public BombermanScript[] bombermans;
	public MovingRedAcidScript[] movingRedAcids;
}
