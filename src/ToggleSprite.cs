/*
 * Sets the toggle's state and shows the on or off sprite on the image to match the given flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSprite : MonoBehaviour {
    public Toggle CheckToggle;
    public Sprite ONSprite;
    public Sprite OFFSprite;
    public Image ToChange;

    public void SwapSprite(bool which)
    {
        CheckToggle.isOn = which;

        if (which)
        {
            ToChange.sprite = ONSprite;
        }
        else
        {
            ToChange.sprite = OFFSprite;
        }
    } 
	
}
