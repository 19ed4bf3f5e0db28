using System;
using UnityEngine;

[Serializable]
public class GameMusicScript : MonoBehaviour
{
	public AudioClip[] musicFiles;
	
	/// <summary>
	/// -1 matches no track index, so the first attemptChangeTrack call always starts playback.
	/// </summary>
	private int currentTrack = -1;

	private float volume = 0.65f;
	private float volumeLevelTo;
	private float volumeLevelFrom;
	private	float timer;
	private	float panLength;
	
	
	public virtual void Start()
	{
		currentTrack = -1;
		
		volumeLevelFrom = volumeLevelTo = volume;
	
		// A missing "music" key reads as 1, so music starts unmuted.
		audio.mute = PlayerPrefs.GetInt("music", 1) <= 0;
		audio.volume = volume;
	}
	
	public virtual void Update()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
		
			// Once the timer passes zero the target level is set exactly, so the fade never stops
			// short of it.
			if (timer < 0) audio.volume = volume * volumeLevelTo;
			else audio.volume = volume * Mathf.Lerp(volumeLevelTo, volumeLevelFrom, (timer / panLength));
		}
	}
	
	/// <summary>
	/// Fades from the current level to level (clamped 0..1) over t seconds; t &lt;= 0 sets
	/// the target on the next frame.
	/// </summary>
	public virtual void panVolume(float level, float t)
	{
		level = Mathf.Clamp01(level);
		volumeLevelFrom = audio.volume / volume;
		volumeLevelTo = level;
		panLength = t;
		// Guards the timer / panLength division in Update; with t <= 0 the smallest positive timer
		// sets the target on the next frame.
		if (panLength <= 0) panLength = 1;
		timer = Mathf.Max(t, float.Epsilon);
	}
	
	public virtual void setVolume(float level)
	{
		level = Mathf.Clamp01(level);
		volumeLevelFrom = level;
		volumeLevelTo = level;
		audio.volume = volume * level;
	}
	
	public virtual void attemptChangeTrack(string world)
	{
		int i = 0;
		if (world == "menu") i = 0;
		else i = GameManagerScript.getWorldIndexFromWorld(world) + 1;
		
		if (currentTrack == i || i < 0 || i >= musicFiles.Length) return;

		// A null slot leaves the current track playing and currentTrack unchanged.
		if (musicFiles[i] != null) {
			currentTrack = i;
			audio.clip = musicFiles[currentTrack];
			audio.Play();
		}
	}

	public virtual void toggleMute()
	{
		audio.mute = !audio.mute;
		PlayerPrefs.SetInt("music", (audio.mute)?(0):(1));
	}

}
