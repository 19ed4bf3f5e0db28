/*
 * Plays the intro sequence as a timed state machine. Phase 1 fades the company image in and out
 * over black. Phase 2 does the same for the publisher image. Phase 3 shows the big and small
 * titles. Finish hides all of them and opens the main menu. timer restarts at 0 for each phase,
 * and releasing any of six buttons calls Finish at once.
 */
using System;
using UnityEngine;

[Serializable]
public class IntroTitleScript : MonoBehaviour
{
	private float timer;
	private int index = -1;
	
	private int phase = 1;
	
	private Transform blackness;
	private Transform purpleness;
	private GameObject loading;
	
	private GUITexture companyName;
	private GUITexture publisherName;
	
	private GUIText bigGUIText;
	private GUIText smallGUIText;
	
	public virtual void Start()
	{
		timer = 0;
		index = -1;
		
		bigGUIText = GameObject.Find("BigText").transform.guiText;
		smallGUIText = bigGUIText.gameObject.transform.Find("SmallText").guiText;
		
		Color bigc = bigGUIText.color;
		bigc.a = 0;
		bigGUIText.color = bigc;
		Color smallc = smallGUIText.color;
		smallc.a = 0;
		smallGUIText.color = smallc;

		//setup company name
		companyName = GameObject.Find("CompanyNameImage").transform.guiTexture;
		publisherName = GameObject.Find("PublisherNameImage").transform.guiTexture;
		
		// The aspect ratio is read before resizing, so the new height keeps the image's shape;
		// e.g. a 1920-pixel screen gives width 1024, and aspect 4 then gives height 256.
		float aspect = companyName.pixelInset.width / companyName.pixelInset.height;
		
		// Rect is a struct, so each change is made on a copy that must be assigned back to
		// pixelInset.
		Rect companyNameRect = companyName.pixelInset;
		companyNameRect.width = Mathf.Min(1024, Screen.width * 0.8f); 
		companyName.pixelInset = companyNameRect;
		
		companyNameRect = companyName.pixelInset;
		companyNameRect.height = companyNameRect.width / aspect; 
		companyName.pixelInset = companyNameRect;

		companyNameRect = companyName.pixelInset;		
		// The centre is set last because it moves the rect without resizing it, keeping the final
		// size centred.
		companyNameRect.center = new Vector2(0.5f, 0.5f);
		companyName.pixelInset = companyNameRect;
		
		//setup publisher name
		aspect = publisherName.pixelInset.width / publisherName.pixelInset.height;

		Rect publisherNameRect = publisherName.pixelInset;
		publisherNameRect.width = Mathf.Min(1440, Screen.width * 0.8f); 
		publisherName.pixelInset = publisherNameRect;
		
		publisherNameRect = publisherName.pixelInset;
		publisherNameRect.height = publisherNameRect.width / aspect; 
		publisherName.pixelInset = publisherNameRect;

		publisherNameRect = publisherName.pixelInset;		
		publisherNameRect.center = new Vector2(0.5f, 0.5f);
		publisherName.pixelInset = publisherNameRect;

		loading = GameObject.Find("Loading");
		loading.SetActive(false);
		
		//setup blackness and purpleness colors
		blackness = GameObject.Find("blackness").transform;
		purpleness = GameObject.Find("purpleness").transform;
		purpleness.renderer.material.color = new Color(0.6156863f, 0.8392157f, 0.8235294f);
		
		// The black cover and the background start fully opaque, and all text and images start
		// invisible.
		int alpha = 1;
		Color c = blackness.renderer.material.color;
		c.a = alpha;
		blackness.renderer.material.color = c;
		alpha = 1;
		c = purpleness.renderer.material.color;
		c.a = alpha;
		purpleness.renderer.material.color = c;
		
		//setup alpha values to 0
		alpha = 0;
		Color publisherColor = publisherName.color;
		publisherColor.a = alpha;
		publisherName.color = publisherColor;
		alpha = 0;
		Color companyColor = companyName.color;
		companyColor.a = alpha;
		companyName.color = companyColor;
		
		//start menu music
		GameManagerScript.gameMusic.attemptChangeTrack("menu");
	}

	public virtual void Update()
	{
		switch (phase) {
		case 1:
			// The black cover fades from alpha 1 at timer 0 to 0 at timer 2. The image snaps in
			// between 1.75 and 1.85.
			if (timer < 5) {
				float blendValue  = 1 - Mathf.Clamp(timer, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = Mathf.Clamp((timer - 1.75f) / 0.1f, 0, 1);
				Color imageColor = companyName.color;
				imageColor.a = blendValue;
				companyName.color = imageColor;
			} else {
				// The image snaps out between 5.1 and 5.2, and the black returns from timer 6 at
				// half rate, reaching 0.25 at 7 and 0.5 at 8.
				float blendValue = Mathf.Clamp((timer - 6) / 2, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = 1 - Mathf.Clamp((timer - 5.1f) / 0.1f, 0, 1);
				Color imageColor = companyName.color;
				imageColor.a = blendValue;
				companyName.color = imageColor;
			}

			// The timer is reset here and only advanced after the switch, so the next phase's
			// first frame uses timer 0.
			if (timer > 8) {
				timer = 0;
				phase = 2;
			}
			
			break;

		case 2:
			if (timer < 5) {
				float blendValue  = 1 - Mathf.Clamp(timer, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = Mathf.Clamp((timer - 1.75f) / 0.1f, 0, 1);
				Color imageColor = publisherName.color;
				imageColor.a = blendValue;
				publisherName.color = imageColor;
			} else {
				float blendValue = Mathf.Clamp((timer - 6) / 2, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = 1 - Mathf.Clamp((timer - 5.1f) / 0.1f, 0, 1);
				Color imageColor = publisherName.color;
				imageColor.a = blendValue;
				publisherName.color = imageColor;
			}

			if (timer > 8) {
				timer = 0;
				phase = 3;
				
				//fade away the background purple
				int alpha = 0;
				Color c = purpleness.renderer.material.color;
				c.a = alpha;
				purpleness.renderer.material.color = c;
			}
			
			break;
		
		case 3:
			// Titles appear over the fading black: the big one at 2.5–2.6 and the small one at
			// 3.0–3.1. In the else branch the small one goes at 7.0–7.1 and the big one at
			// 7.3–7.4.
			if (timer < 7) {
				float blendValue  = 1 - Mathf.Clamp(timer, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = Mathf.Clamp((timer - 2.5f) / 0.1f, 0, 1);
				Color textColor = bigGUIText.color;
				textColor.a = blendValue;
				bigGUIText.color = textColor;
				
				blendValue = Mathf.Clamp((timer - 3) / 0.1f, 0, 1);
				textColor = smallGUIText.color;
				textColor.a = blendValue;
				smallGUIText.color = textColor;
			} else {
				// From timer 8 the black returns at half rate, reaching 0.5 at 10, just before
				// Finish makes it opaque.
				float blendValue  = Mathf.Clamp((timer - 8) / 2, 0, 2) / 2;
				Color fadeColor = blackness.renderer.material.color;
				fadeColor.a = blendValue;
				blackness.renderer.material.color = fadeColor;
				
				blendValue = 1 - Mathf.Clamp((timer - 7.3f) / 0.1f, 0, 1);
				Color textColor = bigGUIText.color;
				textColor.a = blendValue;
				bigGUIText.color = textColor;
				
				blendValue = 1 - Mathf.Clamp((timer - 7) / 0.1f, 0, 1);
				textColor = smallGUIText.color;
				textColor.a = blendValue;
				smallGUIText.color = textColor;
			}

			if (timer > 10) Finish();
			break;
		}

		// Advancing after the switch means each phase's thresholds are checked against the
		// previous frame's time.
		timer += Time.deltaTime;
				
		// Releasing any of these six buttons skips the rest of the intro, whatever the phase.
		if (Input.GetButtonUp("Back") 
		 || Input.GetButtonUp("Trigger") 
		 || Input.GetButtonUp("Restart")
		 || Input.GetButtonUp("Jump") 
		 || Input.GetButtonUp("Backward") 
		 || Input.GetButtonUp("Forward")) Finish();
	}

	public virtual void Finish()
	{
		// Hides the titles and both name images and leaves the black fully opaque, so the loading
		// screen appears over black.
		int alpha = 0;
		Color bigc = bigGUIText.color;
		bigc.a = alpha;
		bigGUIText.color = bigc;
		
		alpha = 0;
		Color smallc = smallGUIText.color;
		smallc.a = alpha;
		smallGUIText.color = smallc;
		
		alpha = 0;
		Color publisherColor = publisherName.color;
		publisherColor.a = alpha;
		publisherName.color = publisherColor;
		
		alpha = 0;
		Color companyColor = companyName.color;
		companyColor.a = alpha;
		companyName.color = companyColor;
		
		alpha = 1;
		Color c = blackness.renderer.material.color;
		c.a = alpha;
		blackness.renderer.material.color = c;
		
		loading.SetActive(true);
		
		// Raises GameManagerScript.toWorldMenu before loading the "mainmenu" scene.
		GameManagerScript.toWorldMenu = true;
		Application.LoadLevel("mainmenu");
	}

}
