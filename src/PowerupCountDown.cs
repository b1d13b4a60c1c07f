/*
 * Relies on the base Play and stops Source on player death, which cuts off a running countdown.
 */
using UnityEngine;

public class PowerupCountDown : SoundPlayer {
	
	void OnEnable()
	{
		ScoreManager.OnPlayerDeath += HandlePlayerDeath;
	}
	
	void OnDisable()
	{
		ScoreManager.OnPlayerDeath -= HandlePlayerDeath;
	}
	
	void HandlePlayerDeath ()
	{
		Source.Stop();
	}
}
