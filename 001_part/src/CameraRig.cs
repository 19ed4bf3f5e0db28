/*
 * Each rig in the scene receives a sequential id. The static owner id decides which rig drives the
 * main camera along its start-to-end path while looking at its lookat point. Pressing space hands
 * control to the next rig, wrapping around, and pressing r reloads the level.
 */
using UnityEngine;

public class CameraRig : MonoBehaviour {
	
	Transform start;
	Transform end;
	Transform lookat;
	[System.NonSerialized]
	static Transform cam;
	
	float time;
	[System.NonSerialized]
	static int owner = 0;
	[System.NonSerialized]
	static int count = 0;
	int id;
	[System.NonSerialized]
	static bool switching = false;
	// Use this for initialization
	public void Start () {
		start = this.transform.Find("start");
		end = this.transform.Find("end");
		lookat = this.transform.Find("lookat");
		cam = GameObject.Find("Main Camera").transform;

		start.renderer.enabled = false;
		end.renderer.enabled = false;
		lookat.renderer.enabled = false;

		// The loop period equals the path length, so the camera moves at one unit per second. With
		// length 10, at 13 seconds it is 30% along.
		time = Vector3.Distance(start.position, end.position);
		
		this.transform.name = "rigNo"+count;
		id = count;
		count++;
	}
	
	// Update is called once per frame
	public void Update () {
		if(id == owner) { // I am camera owner
			// The view direction runs from start toward lookat, so it does not change as the
			// camera moves along the path.
			cam.rotation = Quaternion.LookRotation(lookat.position - start.position);
			cam.position = Vector3.Lerp(start.position, end.position, Mathf.Repeat(Time.timeSinceLevelLoad,time)/time);
			if(switching == false && Input.GetKeyUp("space")) // delay camera switch until everyone is done
				switching = true;
			
			if(Input.GetKeyUp("r"))
				Application.LoadLevel(Application.loadedLevelName); //reload the current level
		}
	}
	// A reloaded scene (r) numbers its rigs from 0 again, so one of them is the owner.
	void OnDestroy () { count--; }
	public void LateUpdate () {
		// The switch is made in LateUpdate, after every rig's Update this frame, so no rig sees
		// two owners in one frame.
		if(switching == true) {
			switching = false;
			// The modulo wraps the last rig back to rig 0.
			owner = (owner+1)%count;  // move on to the next owner
			Debug.Log("Owner is now : "+owner);
			new WaitForSeconds(1);
		}
	}
}
