/*
 * Runs timed power-ups. DoPowerupHit raises a static event, and PowerupWasHit starts the matching
 * effect and music plus a SetPowerupText coroutine. That coroutine shows the name, plays a
 * countdown sound 3 seconds before the end, then resets the music, hides the text and sets the
 * current power-up back to Rand. Player death stops the coroutine early and does the same reset.
 * Separately, taps are counted so the tap-to-flap hint hides after more than five.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PowerupManager : MonoBehaviour {
	public Text PowerupText;
	public PlayerInput InputPowerup;
	public TrampolineSpawner TrampolinePowerup;
	public delegate void PowerupHit(PowerupType which, Vector3 pos);
	public static event PowerupHit OnPowerupHit;
	public static float PowerupDuration = 8f;
	
	public static void DoPowerupHit(PowerupType which, Vector3 pos) {
		// The null check skips raising the event when no listener is subscribed.
		if (OnPowerupHit != null)
			OnPowerupHit(which,pos);
	}
	public GameObject  TapToFlapObject;
	private int tap;
	// Use this for initialization
	void Start() {
		PowerupText.gameObject.SetActive(false);
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			// Fly High resets tap to 0 when it shows the hint, so the sixth tap after that hides
			// it.
			tap++;
			if(tap>5) {
				TapToFlapObject.SetActive(false);
			}
		}
	}

	private PowerupType CurrentPowerUp = PowerupType.Rand;
	public PowerupType GetCurrentPowerup() {
		return CurrentPowerUp;
	}
	
	void OnEnable() {
		ScoreManager.OnPlayerDeath += HandlePlayerDeath;
		OnPowerupHit += PowerupWasHit;
	}
	
	void OnDisable() {
		ScoreManager.OnPlayerDeath -= HandlePlayerDeath;
		OnPowerupHit -= PowerupWasHit;
	}
	
	public void PowerupWasHit( PowerupType which, Vector3 pos ) {
		CurrentPowerUp = which;

		// Stopping by name ends a previous power-up's timer so the new one gets a full duration;
		// Unity stops only coroutines that were started by name this way.
		this.StopCoroutine("SetPowerupText");
		switch(which) {
		case PowerupType.FlyHigh:
			SoundManager.DoPlaySound(SoundEvent.BGM,0);
			InputPowerup.DoWingPowerup();
			// The tap hint is shown only until the TAPTAP tutorial has been seen 3 times, and the
			// text starts either way.
			if(!TutorialManager.CheckIfSeenTimes("TAPTAP",3)) {
				StartCoroutine("SetPowerupText","Fly High");
				TapToFlapObject.SetActive(true);
				tap = 0;
			} else {
				StartCoroutine("SetPowerupText","Fly High");
			}
			break;
		case PowerupType.BounceAround:
			SoundManager.DoPlaySound(SoundEvent.BGM,1);
			TrampolinePowerup.DoFloorPowerup(pos);
			StartCoroutine("SetPowerupText","Bounce Around");
			break;
		case PowerupType.SpacyTimes:
			SoundManager.DoPlaySound(SoundEvent.BGM,2);
			InputPowerup.DoFallPowerup();
			StartCoroutine("SetPowerupText","Spacy Times");
			break;
		case PowerupType.GoldEater:
			SoundManager.DoPlaySound(SoundEvent.BGM,3);
			TrampolinePowerup.DoCoinPowerup(pos);
			StartCoroutine("SetPowerupText","Gold Eater");
			break;
		}
	}
	private IEnumerator SetPowerupText(string tex) {
		PowerupText.gameObject.SetActive(true);
		PowerupText.text = tex;
		// With the default 8 seconds, this waits 5 seconds before the 3-second countdown.
		yield return new WaitForSeconds(PowerupDuration-3);
		SoundManager.DoPlaySound(SoundEvent.PowerupCountDown,0);
		yield return new WaitForSeconds(3);
		SoundManager.DoPlaySound(SoundEvent.BGM,-1);
		TapToFlapObject.SetActive(false);
		PowerupText.gameObject.SetActive(false);
		CurrentPowerUp = PowerupType.Rand;
	}

	private void HandlePlayerDeath() {
		StopAllCoroutines();
		TapToFlapObject.SetActive(false);
		PowerupText.gameObject.SetActive(false);
		CurrentPowerUp = PowerupType.Rand;
	}
}
