/*
 * Shows a level's score as a number that counts up to Score in growing steps and then tells the
 * total counter to start. CollectCoins then drains Score in batches for CoinCounter. CurrentCount
 * is a float so that fractional steps add up, and the text shows it rounded.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinLevelCounter : MonoBehaviour
{

    public Text ToSet;
    private int Score;

    private float CurrentCount;

    public CoinCounter TotalCounter;

    public void SetScore(int set)
    {
        Score = set;
    }

	#region Event handling

	private void OnEnable()
    {
        ScoreManager.OnRestartGame += HandleRestartGame;
    }

    private void OnDisable()
    {
        ScoreManager.OnRestartGame -= HandleRestartGame;
    }

    private void HandleRestartGame()
    {
        CurrentCount = 0;
    }


	#endregion

    public void Skip()
    { //Skip the animation to just be the coins
        CurrentCount = 0f;
        Score = 0;
        SetText();
    }

    void Update()
    {

        if (CurrentCount < Score)
        {
            // Steps grow with the square root of the count. At 0 the step is 0.3; at 90 it is
            // 0.3·√10 ≈ 0.95.
            CurrentCount += 0.3f * Mathf.Sqrt(CurrentCount / 10 + 1);
            SetText();
        }
        else if (CurrentCount > Score)
        {
            CurrentCount = Score;
            SetText();
            TotalCounter.DoReady();
        }

    }

    void SetText()
    {
        ToSet.text = Mathf.RoundToInt(CurrentCount).ToString();
    }

    public int CollectCoins()
    {
        // Score / 100 is integer division, so the batch is Score/100 + 1. For example, Score 250
        // gives a batch of 3 and Score 99 gives 1.
        int CoinCount = Mathf.RoundToInt(Score / 100) + 1;
        if (Score >= CoinCount)
        {
            Score -= CoinCount;
            CurrentCount = Score;
        }
        else
        { // Last coin
            CoinCount = Score;
            Score = 0;
            CurrentCount = Score;
        }

        SetText();
        return CoinCount;

    }
}
