using UnityEngine;

[System.Serializable]
public class JumpToLevel : MonoBehaviour
{
	public string levelName;	// name of level to go to

	public void Start () {}
	public void Update () {}

	public void OnTriggerEnter(Collider collider)
	{
		// when it enters the trigger collider, start the level
		if (collider.tag == "Player") {
			// Loads by name, so the level must be in the build settings.
			Application.LoadLevel(this.levelName);
		}
	}
}
