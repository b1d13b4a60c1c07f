using UnityEngine;

public class WorldBounceTutorial : MonoBehaviour
{
	public string key;
	
	// Use this for initialization
	void Start ()
	{
		// Shows the hint on its first five starts for this key, then hides it for good.
		this.gameObject.SetActive(!TutorialManager.CheckIfSeenTimes(key, 5));
	}
}
