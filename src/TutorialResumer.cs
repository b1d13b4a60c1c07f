/*
 * Sits on a tutorial overlay, exposing the button TutorialManager wires to pause and methods that
 * play tutorial sounds. Enabling it sends BGM argument -10 after the frame ends; disabling sends
 * -11.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialResumer : MonoBehaviour {

	public Button butt;

	public void PlaySwipeSound()
	{
		if(Random.value > 0.5f)
		{
			SoundManager.DoPlaySound(SoundEvent.Tutorial, (int)PowerupType.BounceAround);
		}
		else
		{
			SoundManager.DoPlaySound(SoundEvent.Tutorial, (int)PowerupType.SpacyTimes);
		}
	}

	public void PlayTapSound()
	{
		SoundManager.DoPlaySound(SoundEvent.Tutorial, (int)PowerupType.FlyHigh);
	}

	void OnEnable () {
		StartCoroutine("Wait");
	}

	IEnumerator Wait()
	{
		yield return new WaitForEndOfFrame();
		SoundManager.DoPlaySound(SoundEvent.BGM, -10);
	}

	void OnDisable()
	{
		SoundManager.DoPlaySound(SoundEvent.BGM, -11);
	}
}
