/*
 * Shows a fill-level sprite for a 0–1 amount and hides the image for negative amounts; it stays
 * hidden until the first call with a non-negative amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class OxySwitcher : MonoBehaviour {
	public Sprite[] Filled;
	public Image img;
	
	// Use this for initialization
	void Awake () {
		img.enabled = false;
	}

	public void SetValue(float amount) {
		if (amount >=0) {
		// Maps the amount onto the sprite array: with 4 sprites, 0.5 gives index 2, and 1.0 gives
		// 4, which clamps to index 3.
		img.sprite = Filled[Mathf.Clamp(Mathf.FloorToInt(amount*Filled.Length),0,Filled.Length-1)];
		img.enabled = true;
		} else {
			if(img)
				img.enabled = false;
		}
	}
}
