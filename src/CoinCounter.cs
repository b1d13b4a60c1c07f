/*
 * Animates the total coin display after a level. SetTotalMoney fixes the starting total, and
 * DoReady arms a one-second delay. After that, every frame, UpdateCoins takes a batch from
 * CoinLevelCounter.CollectCoins, adds it and copies the number into two text fields. Skip ends the
 * run at once and shows GoalCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinCounter : MonoBehaviour
{

    public Animator ThisAnimator;

    public int GoalCount;
    public int CurrentCount;
    public Text CoinTotalText;
    public Text SecondText;
    /// <summary>
    /// ReadyTrue sets this and it is cleared when counting stops. While it is true, Update calls
    /// UpdateCoins every frame.
    /// </summary>
    private bool ready;

    public CoinLevelCounter CoinLevelCount;

    public void SetTotalMoney(int totalMoney)
    {
        CurrentCount = totalMoney;
        ThisAnimator.SetBool("Boing", false);
        GoalCount = CurrentCount;
        CoinTotalText.text = CurrentCount.ToString();
        SecondText.text = CoinTotalText.text;
        // Stopping the pending delay here keeps an earlier DoReady from restarting the count after
        // the total is reset.
        StopCoroutine("ReadyTrue");

    }

    public void DoReady()
    {
        StartCoroutine("ReadyTrue");
    }

    IEnumerator ReadyTrue()
    {
        yield return new WaitForSeconds(1f);
        ready = true;
        ThisAnimator.SetBool("Boing", true);
    }

    void Update()
    {
        if (ready)
        {
            UpdateCoins();
        }
    }

    public void Skip()
    { // coroutine needs to be shutdown, too
        ready = false;
        StopCoroutine("ReadyTrue");
        ThisAnimator.SetBool("Boing", false);
        CurrentCount = GoalCount;
        CoinTotalText.text = CurrentCount.ToString();
        SecondText.text = CoinTotalText.text;
    }

    void UpdateCoins()
    {
        // Coins move only while CurrentCount is below GoalCount. SetTotalMoney makes the two
        // equal, so GoalCount has to be raised afterwards for any transfer to happen.
        if (CurrentCount < GoalCount)
        {
            // CollectCoins lowers the level counter by exactly the amount it returns, so coins
            // pass from one display to the other.
            int adder = CoinLevelCount.CollectCoins();
            // A batch of zero means the level counter is empty, so counting stops even if
            // GoalCount has not been reached.
            if (adder == 0)
            { //stop the animations
                ThisAnimator.SetBool("Boing", false);
                ready = false;
            }
            CurrentCount += adder;
            CoinTotalText.text = CurrentCount.ToString();
            SecondText.text = CoinTotalText.text;
            SoundManager.DoPlaySound(SoundEvent.CoinLoop, 0);
        }
        else if (CurrentCount == GoalCount)
        {
            ThisAnimator.SetBool("Boing", false);
            ready = false;
            CoinTotalText.text = CurrentCount.ToString();
            SecondText.text = CoinTotalText.text;
        }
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
        // Only the count snaps to the goal here; the ready flag and the animator keep their
        // current state.
        CurrentCount = GoalCount;
    }

    #endregion
}
