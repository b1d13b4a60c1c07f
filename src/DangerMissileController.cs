/*
 * Runs one missile warning. For three seconds a warning marker at a fixed x tracks the player's
 * height; then it freezes and a warning sound and animation play. A second later an animal missile
 * of random type launches at the marker's height, and the marker then hides. The object destroys
 * itself on any game state change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DangerMissileController : MonoBehaviour {

	public Transform Player;
	public Transform WarningObject;
	
	public MissileMovement Missile;
	
	public Animator WarningAnimator;
	
	private bool FollowPlayer = true;
	
	private float FollowSpeed;
	private float xpos;
	
	private void Start () {
	
		StartCoroutine("Fire");
		// This is 5.5 times the aspect ratio; for example, at 1920×1080 it is about 9.78.
		xpos = 5.5f * Screen.width / Screen.height;
	}
	
	private IEnumerator Fire () {
	
		FollowPlayer = true;
		yield return new WaitForSeconds(3f);
		SoundManager.DoPlaySound(SoundEvent.MissileWarning, -1);
		WarningAnimator.SetTrigger("MissileDanger");
		FollowPlayer = false;
		yield return new WaitForSeconds(1f);
		// The type is 0, 1 or 2, because integer Range excludes 3; MissileMovement maps these to
		// its three animations.
		Missile.Launch(WarningObject.position.y, UnityEngine.Random.Range(0, 3));
		yield return new WaitForSeconds(0.1f);
		SoundManager.DoPlaySound(SoundEvent.MissileFire, -1);
		yield return new WaitForSeconds(0.3f);
		WarningObject.gameObject.SetActive(false);
	
	}
	
	private void FixedUpdate () {
	
		if (FollowPlayer) {
		
			if (WarningObject.position.y>25.5f) {
				// Outside the band from 20.5 to 25.5, the speed is halved and turned back toward
				// the band.
				FollowSpeed = -0.5f*Mathf.Abs(FollowSpeed);
			} else if (WarningObject.position.y<20.5f) {
				FollowSpeed = 0.5f*Mathf.Abs(FollowSpeed);
			}
		
			// The rounded height gap adds 0.1 to the speed for each whole unit, clamped to ±2. For
			// example, a gap of 2.6 rounds to 3 and adds 0.3.
			FollowSpeed = Mathf.Clamp(FollowSpeed + Mathf.RoundToInt(Player.transform.position.y+0.4f - WarningObject.position.y)*0.1f, -2f, 2f);
			
			float ypos = WarningObject.position.y + FollowSpeed*Time.deltaTime;
		
			WarningObject.position = new Vector3(xpos, ypos);
		}
	}

    private void OnEnable()
    {
        TrampolineSpawner.OnGameStateChanged += KillObject;
    }

    private void OnDisable()
    {
        TrampolineSpawner.OnGameStateChanged -= KillObject;
    }

    private void KillObject(GameState state)
    {
        Destroy(gameObject);
    }

}
