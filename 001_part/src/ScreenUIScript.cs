/*
 * Lays out up to three on-screen control hints, which are icon pairs or text labels, as a row
 * centred across the screen, with a backing strip sized to the row. A shared cursor walks right in
 * steps of spacer for each non-empty entry. cursorCondence then turns the row width into the left
 * offset that centres the row, and every element is shifted by that offset. SetIcons and SetTexts
 * each start with cursorReset and finish the same way; the offset they leave is what StripUpdate
 * reads.
 */
using UnityEngine;

[System.Serializable]
public class ScreenUIScript : MonoBehaviour {

	public Transform cntMov, cntSel, cntBck, cntLok;
	public Transform keyMov, keySel, keyBck, keyLok;

	public GUIText text1, text2, text3;

	public float spacer = 0.15f;

	/// <summary>
	/// During a layout call, this first holds the running x position and then holds the centring
	/// offset.
	/// </summary>
	private float cursor;
	private float width;

	public GUITexture TransStrip;

	public void Start () {
		SetIcons (string.Empty, string.Empty, string.Empty);
	}

	public void Update() {
		//centerese if needed
		transform.position = Vector3.zero;
	}

	public void cursorReset() {
		cursor = 0;
	}

	public void cursorNext() {
		cursor += spacer;
	}

	public void cursorCondence() {
		// The first subtraction removes the step added after the last entry, leaving the row span;
		// the second line centres it. For two entries, the cursor reaches 0.3, then becomes 0.15,
		// then becomes 0.5 - 0.075 = 0.425, so the entries end at 0.425 and 0.575.
		cursor -= spacer;
		cursor = 0.5f - cursor/2;


		StripUpdate();
	}

	public void StripUpdate() {
		// The strip covers the screen width minus the row offset and one spacer, then it is
		// centred; with an offset of 0.425 and a spacer of 0.15 it is 0.425 of the screen wide and
		// 70 pixels tall.
		float w = Screen.width * (1f - (cursor+spacer));
		TransStrip.pixelInset = new Rect(Screen.width / 2 - w / 2,0f,w, 70);
	}

	public void SetText(string text, int slot) {
		if (slot == 1)
			text1.text = text;
		if (slot == 2)
			text2.text = text;
		if (slot == 3)
			text3.text = text;
	}

	public float GetWidth() {
		return width;
	}

	public void SetTexts(string o1, string o2, string o3) {
		cursorReset ();
		
		text1.text = o1;
		text2.text = o2;
		text3.text = o3;
		
		// text1 always starts at 0, and each later text starts at the cursor left by the non-empty
		// entries before it; empty texts are still positioned and shifted.
		SetPositionX(text1.transform, 0);
		
		if (o1 != string.Empty)
			cursorNext ();
		SetPositionX(text2.transform, cursor);
		if (o2 != string.Empty)
			cursorNext ();
		SetPositionX(text3.transform, cursor);
		if (o3 != string.Empty)
			cursorNext ();
		
		cursorCondence ();
		
		// Applies the centring offset to every text, including empty ones.
		SetPositionX(text1.transform, text1.transform.position.x + cursor);
		SetPositionX(text2.transform, text2.transform.position.x + cursor);
		SetPositionX(text3.transform, text3.transform.position.x + cursor);
	}

	public void SetIcons(string o1, string o2, string o3) {
		cursorReset ();

		//reset
		SetPositionY(cntMov.transform, -1);
		SetPositionY(cntSel.transform, -1);
		SetPositionY(cntBck.transform, -1);
		SetPositionY(cntLok.transform, -1);
		SetPositionY(keyMov.transform, -1);
		SetPositionY(keySel.transform, -1);
		SetPositionY(keyBck.transform, -1);
		SetPositionY(keyLok.transform, -1);

		SetPositionX(cntMov.transform, 0);
		SetPositionX(cntSel.transform, 0);
		SetPositionX(cntBck.transform, 0);
		SetPositionX(cntLok.transform, 0);
		SetPositionX(keyMov.transform, 0);
		SetPositionX(keySel.transform, 0);
		SetPositionX(keyBck.transform, 0);
		SetPositionX(keyLok.transform, 0);

		// The cursor advances only after non-empty ids, but an unknown non-empty id still takes up
		// a slot, leaving a gap in the row.
		IconParseSet (o1, cursor);
		if (o1 != string.Empty)
			cursorNext ();
		IconParseSet (o2, cursor);
		if (o2 != string.Empty)
			cursorNext ();
		IconParseSet (o3, cursor);
		if (o3 != string.Empty)
			cursorNext ();
		
		cursorCondence ();

		// Shifts all icons, hidden ones included, by the centring offset, which leaves the hidden
		// icons still at y -1.
		SetPositionX(cntMov.transform, cntMov.transform.position.x + cursor);
		SetPositionX(cntSel.transform, cntSel.transform.position.x + cursor);
		SetPositionX(cntBck.transform, cntBck.transform.position.x + cursor);
		SetPositionX(cntLok.transform, cntLok.transform.position.x + cursor);
		SetPositionX(keyMov.transform, keyMov.transform.position.x + cursor);
		SetPositionX(keySel.transform, keySel.transform.position.x + cursor);
		SetPositionX(keyBck.transform, keyBck.transform.position.x + cursor);
		SetPositionX(keyLok.transform, keyLok.transform.position.x + cursor);
	}

	private void IconParseSet(string id, float pos) {
		// Each id shows both its controller and keyboard icons at the same x, so a matched pair
		// overlaps in one slot.
		if (id == "Mov") {
			SetPositionY(cntMov.transform, 0);
			SetLocalPositionX(cntMov, pos);
			SetPositionY(keyMov.transform, 0);
			SetLocalPositionX(keyMov, pos);
			
		} else if (id == "Bck") {
			SetPositionY(cntBck.transform, 0);
			SetLocalPositionX(cntBck, pos);
			SetPositionY(keyBck.transform, 0);
			SetLocalPositionX(keyBck, pos);
		} else if (id == "Lok") {
			SetPositionY(cntLok.transform, 0);
			SetLocalPositionX(cntLok, pos);
			SetPositionY(keyLok.transform, 0);
			SetLocalPositionX(keyLok, pos);
		} else if (id == "Sel") {
			SetPositionY(cntSel.transform, 0);
			SetLocalPositionX(cntSel, pos);
			SetPositionY(keySel.transform, 0);
			SetLocalPositionX(keySel, pos);
		}
	}

	private static void SetPositionX(Transform t, float x) {
		Vector3 p = t.position;
		p.x = x;
		t.position = p;
	}

	private static void SetPositionY(Transform t, float y) {
		Vector3 p = t.position;
		p.y = y;
		t.position = p;
	}

	private static void SetLocalPositionX(Transform t, float x) {
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}
}
