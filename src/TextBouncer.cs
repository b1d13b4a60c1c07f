/*
 * Sets the UI text, firing the animator's Bounce trigger only when the new string is non-empty and
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBouncer : MonoBehaviour {
    public Animator ThisAnimator;
    public Text txt;

	public void UpdateText(string newtext)
    {
        if (newtext != string.Empty)
        {
            if (newtext != txt.text)
            {
                ThisAnimator.SetTrigger("Bounce");
            }
        }

        txt.text = newtext;
    }
}
