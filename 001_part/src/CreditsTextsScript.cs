/*
 * Shows a timed list of credit lines on two GUITexts, then fades in a white overlay and loads the
 * main menu. Start resets the timer, starts the menu track from silence, hides the overlay, fills
 * three parallel arrays of big text, small text and seconds, and shows the first entry. Update
 * moves to the next entry once the timer passes that entry's time. After the last entry the index
 * jumps to 9999, which switches Update over to the fade.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CreditsTextsScript : MonoBehaviour
{
	private float timer;

	/// <summary>
	/// Index into the three arrays; any value above 1000 marks the end of the list.
	/// </summary>
	private int index = -1;

	private UnityScript.Lang.Array bigTexts;

	private UnityScript.Lang.Array smallTexts;

	private UnityScript.Lang.Array times;

	private Transform whiteness;

	private GUIText bigGUIText;

	private GUIText smallGUIText;

	public virtual void Start()
	{
		this.timer = 0f;
		this.index = -1;
		GameManagerScript.gameMusic.setVolume(0f);
		GameManagerScript.gameMusic.attemptChangeTrack("menu");
		GameManagerScript.gameMusic.panVolume(1f, 1f);
		this.bigGUIText = this.transform.Find("BigText").guiText;
		this.smallGUIText = this.transform.Find("SmallText").guiText;
		this.whiteness = GameObject.Find("whiteness").transform;
		Color color = this.whiteness.renderer.material.color;
		color.a = 0f;
		this.whiteness.renderer.material.color = color;
		this.bigTexts = new UnityScript.Lang.Array();
		this.smallTexts = new UnityScript.Lang.Array();
		this.times = new UnityScript.Lang.Array();
		// Entries with empty text act as pauses, and each of the three arrays must get one value
		// per entry.
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(6);
		this.bigTexts.Add("Lovely Planet");
		this.smallTexts.Add(string.Empty);
		this.times.Add(5);
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(2);
		this.bigTexts.Add("Publisher");
		this.smallTexts.Add("Sample Publishing");
		this.times.Add(3);
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(2);
		this.bigTexts.Add("Design/Programming");
		this.smallTexts.Add("Sam Sample");
		this.times.Add(5);
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(2);
		this.bigTexts.Add("Music");
		this.smallTexts.Add("Alex Example");
		this.times.Add(4);
		this.bigTexts.Add("SFX");
		this.smallTexts.Add("Alex Example");
		this.times.Add(2);
		this.bigTexts.Add("SFX");
		this.smallTexts.Add("freesound.org");
		this.times.Add(2);
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(2);
		this.bigTexts.Add("Thank you for playing");
		this.smallTexts.Add(string.Empty);
		this.times.Add(4);
		this.bigTexts.Add(string.Empty);
		this.smallTexts.Add(string.Empty);
		this.times.Add(5);
		this.nextText();
	}

	public virtual void nextText()
	{
		if (this.index < this.bigTexts.length - 1)
		{
			this.index++;
			this.bigGUIText.text = this.bigTexts[this.index] as string;
			this.smallGUIText.text = this.smallTexts[this.index] as string;
		}
		else if (this.index < 999)
		{
			this.index = 9999;
			if (timer > 0f)
			{
				this.timer += Time.deltaTime;
			}
		}
	}

	public virtual void Update()
	{
		this.timer += Time.deltaTime;
		// The times array holds boxed ints, so the comparison goes through the runtime's dynamic
		// operator.
		if (this.index < 999 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", this.timer, this.times[this.index])))
		{
			this.timer = 0f;
			this.nextText();
		}
		// The timer restarts at zero when the list ends; overlay alpha then climbs over 5 seconds,
		// e.g. 2.5 seconds gives 0.5, and after 6 seconds the main menu loads with the world menu
		// flag set.
		if (this.index > 1000)
		{
			float alpha = Mathf.Clamp(this.timer / 5f, 0f, 1f);
			Color color = whiteness.renderer.material.color;
			color.a = alpha;
			this.whiteness.renderer.material.color = color;
			if (timer > 6f)
			{
				GameManagerScript.toWorldMenu = true;
				Application.LoadLevel("mainmenu");
			}
		}
	}
}
