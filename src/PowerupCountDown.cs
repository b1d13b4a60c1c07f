using UnityEngine;

public class PowerupCountDown : SoundPlayer {
	
	void OnEnable()
	{
		ScoreManager.OnPlayerDeath += HandleRestartGame;
	}
	
	void OnDisable()
	{
		ScoreManager.OnPlayerDeath -= HandleRestartGame;
	}
	
	/// <summary>
	/// Despite its name, this handler runs on player death and stops the countdown.
	/// </summary>
	void HandleRestartGame ()
	{
		Source.Stop();
	}
}
