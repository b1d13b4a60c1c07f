/*
 * Sets a 60 fps target, keeps the screen awake, waits three end-of-frame yields, then loads scene
 * index 1.
 */
using UnityEngine;
using System.Collections;

public class GoToScene : MonoBehaviour {
	
	// Use this for initialization
	IEnumerator Start () {
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Application.LoadLevel(1);
	}

}
