/*
 * Animates a displayed score counting up to the value given to SetScore, starting one second after
 * the object is enabled. Once the count reaches BestScore, the best label follows it and its
 * animation is triggered. Skip jumps straight to the final value. OnDisable folds the score into
 * BestScore so the next showing compares against it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour {
	public Text ToSet;
	int Score;
	int BestScore;

	public Text Best;
	public string scoretext;

	public Animator BestAnimation;

	bool Ready;

	/// <summary>
	/// -1 marks a fresh count; kept as a float so small per-frame steps accumulate.
	/// </summary>
	float CurrentCount = -1f;

	public void SetScore(int set)
	{
		Score = set;
	}

	public void SetBestScore(int set)
	{
		BestScore = set;

		Best.text = "Best: " + Mathf.RoundToInt(BestScore);
	}

	public void Skip()
	{
		// Stopping the named delay keeps Ready false, so Update leaves the value set here
		// untouched.
		StopCoroutine("ReadyTrue");
		CurrentCount = Score;

		if(Score > BestScore)
		{
			BestAnimation.SetBool("Best", true);
			BestScore = Score;
		}

		ToSet.text = scoretext + Mathf.RoundToInt(CurrentCount);
		Best.text = "Best: " + Mathf.RoundToInt(BestScore);
	}

	void OnEnable()
	{
		BestAnimation.SetBool("Best", false);
		Ready = false;
		CurrentCount = -1f;
		ToSet.text = scoretext + Mathf.RoundToInt(0f);
		StartCoroutine("ReadyTrue");
	}

	IEnumerator ReadyTrue()
	{
		yield return new WaitForSeconds(1f);
		Ready = true;
	}

	void OnDisable()
	{
		if(Score > BestScore)
		{
			BestScore = Score;
		}
	}

	void Update()
	{
		if(Ready)
		{
			if(CurrentCount < Score)
			{
				// The step grows with the count, so big scores finish faster; at 60 fps the
				// multiplier is about 0.83, a count of 100 gains about 1.9, and the first step
				// from -1 is clamped to 0 by Max.
				CurrentCount = Mathf.Max((CurrentCount / 50f + 0.25f) * (0.5f + Time.unscaledDeltaTime / 0.05f) + CurrentCount, 0f);
				SetText();
			}
			// Snaps any overshoot from the last step back to the exact score.
			if(CurrentCount > Score)
			{
				CurrentCount = Score;
				SetText();
			}
		}
	}

	void SetText()
	{
		// Pinging the distance loop each step keeps it looping while the count runs.
		SoundManager.DoPlaySound(SoundEvent.DistanceLoop, 0);

		ToSet.text = scoretext + Mathf.RoundToInt(CurrentCount);

		if(Best)
		{
			// Reaching or passing BestScore shows the running count as the new best.
			if (CurrentCount >= BestScore)
			{
				BestAnimation.SetBool("Best", true);
				Best.text = "Best: " + Mathf.RoundToInt(CurrentCount);
			}
		}
	}
}
