/*
 * Tracks the run's score and distance against the saved bests. It also hosts static events for
 * restart, score gain and death, which other components raise through the Do methods. While Alive,
 * Update shows the distance as Distance plus the player's x minus 2.46. The death handler adds
 * that offset into Distance, updates and saves the bests, converts the score into money, and
 * counts plays in PlayerPrefs. Restart clears the score and sets Alive again.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {

	public PBSoomla SoomlaInterface;

	/// <summary>
	/// Set when a death beats BestDist; cleared on restart.
	/// </summary>
	public static bool NewBest;
	public Transform PlayerTransform;

	/// <summary>
	/// Added to the player's x for the shown distance; the death handler adds the run's offset into
	/// it.
	/// </summary>
	public static float Distance;

	int Score;
	float BestDist;
	float BestScore;

	public GUISwitcher GUISwitch;
	int CurrentVal;
	int LastVal = -1;

	public static event RestartAction OnRestartGame;
	/// <summary>
	/// Guards the death handler, so a repeated death event saves and pays out nothing.
	/// </summary>
	public static bool Alive = true;
	public delegate void RestartAction();

	public static void DoRestartGame()
	{
		if(OnRestartGame != null) OnRestartGame();
	}

	/// <summary>
	/// Coroutine: counts a launch and a play, then waits for the end of the first frame before
	/// reading the money total.
	/// </summary>
	IEnumerator Start () {
		BestDist = PlayerPrefs.GetFloat ("BESTDIST", 0f);
		BestScore = PlayerPrefs.GetFloat("BESTSCORE", 0f);

		GUISwitch.SetBestDist(Mathf.RoundToInt(BestDist));

		// GetInt without a default returns 0 for a missing key, so the first launch stores 1.
		PlayerPrefs.SetInt("NUM_LAUNCHES",PlayerPrefs.GetInt("NUM_LAUNCHES") + 1);
		PlayerPrefs.SetInt("NUM_PLAYS",PlayerPrefs.GetInt("NUM_PLAYS") + 1);

		yield return new WaitForEndOfFrame();
		GUISwitch.SetTotalMoney(SoomlaInterface.GetTotalMoney());
	}

	public static event ScoreAdd OnScoreAdd;
	public delegate void ScoreAdd(int f);

	public static void DoScoreAdd(int f)
	{
		if(OnScoreAdd != null) OnScoreAdd(f);
	}

	public static event PlayerDeath OnPlayerDeath;
	public delegate void PlayerDeath();

	public static void DoPlayerDeath()
	{
		if(OnPlayerDeath != null) OnPlayerDeath();
	}

	/// <summary>
	/// Returns the best distance, not BestScore.
	/// </summary>
	public float GetBestScore()
	{
		return BestDist;
	}

	void OnEnable()
	{
		OnRestartGame += HandleRestartGame;
		OnScoreAdd += HandleScoreAdd;
		OnPlayerDeath += HandlePlayerDeath;
	}

	void OnDisable()
	{
		OnRestartGame -= HandleRestartGame;
		OnScoreAdd -= HandleScoreAdd;
		OnPlayerDeath -= HandlePlayerDeath;
	}

	void HandleRestartGame ()
	{
		NewBest = false;
		GUISwitch.SetBestDist(Mathf.RoundToInt(BestDist));
		SoundManager.DoPlaySound(SoundEvent.Restart, -1);
		Alive = true;
		SetScore(0);
	}

	void SetScore(int f)
	{
		Score = f;
		GUISwitch.SetScore(Score);
	}

	void HandleScoreAdd (int f)
	{
		Score += f;
		GUISwitch.SetScore(Score);
	}

	void Update () {
		if(Alive)
		{
			CurrentVal = Mathf.RoundToInt(Distance + (PlayerTransform.position.x - 2.46f));
			// The UI is updated only when the rounded value changes.
			if(CurrentVal != LastVal )
			{
				LastVal = CurrentVal;
				GUISwitch.SetDistance(LastVal);
			}
		}
	}

	void HandlePlayerDeath ()
	{
		if(Alive)
		{
			Distance += PlayerTransform.position.x - 2.46f;
			// BestDist is stored rounded: a distance of 123.4 beating a best of 123 stores 123 but
			// still sets NewBest.
			if(Distance > BestDist)
			{
				BestDist = Mathf.RoundToInt(Distance);
				NewBest = true;
			}
			
			if(Score > BestScore)
			{
				BestScore = Mathf.RoundToInt(Score);
			}
			
			GUISwitch.SetScore(Score);
			GUISwitch.SetDistance(Mathf.RoundToInt(Distance));
			// The goal is read before GiveMoney adds the score, so it shows the total after
			// payout.
			GUISwitch.SetMoneyGoal(SoomlaInterface.GetTotalMoney() + Score);
			SoomlaInterface.GiveMoney(Score);
			
			PlayerPrefs.SetFloat("BESTDIST", BestDist);
			PlayerPrefs.SetFloat("BESTSCORE", BestScore);
			PlayerPrefs.SetInt("NUM_PLAYS",PlayerPrefs.GetInt("NUM_PLAYS") + 1);
			PlayerPrefs.Save();
		}

		// Cleared after the save block, so later death events skip it.
		Alive = false;
	}

	internal string GetTweetScore()
	{
		return Mathf.RoundToInt(Distance).ToString();
	}
}
