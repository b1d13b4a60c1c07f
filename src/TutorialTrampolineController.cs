using UnityEngine;
using System.Collections;

/// <summary>
/// Runs bounce training: the player must hit trampolines in the order given by TrampolineToHit,
/// whose entries index Trampolines. Each stage shows the target's arrow and updates the counter;
/// after the last correct hit it marks the start tutorial done, runs a closing text sequence and
/// destroys itself. Static QuickStart and StopMove stay true while it is enabled and are cleared on
/// player death.
/// </summary>
public class TutorialTrampolineController : MonoBehaviour {

	public TextBouncer StartText;
	public TextBouncer CountText;

	public static bool StopMove = false;
	public int[] TrampolineToHit;

	/// <summary>
	/// Index of the next entry in TrampolineToHit; 100 marks training as finished.
	/// </summary>
	int TutorialStage;

	public TutorialTrampoline[] Trampolines;

	public static bool QuickStart = false;
	void OnEnable()
	{
		QuickStart = true;
		StopMove = true;
		ScoreManager.OnPlayerDeath += PlayerDeath;
		ScoreManager.OnRestartGame += RestartGame;
	}
	
	void Start()
	{
		TutorialStage = 0;
		SetTutorialStage(TutorialStage);
		UpdateText();
	}

	void PlayerDeath ()
	{
		QuickStart = false;
		StopMove = false;
	}

	void OnDisable()
	{
		StartText.UpdateText("");
		CountText.UpdateText("");
		ScoreManager.OnPlayerDeath -= PlayerDeath;
		ScoreManager.OnRestartGame -= RestartGame;
	}

	void RestartGame ()
	{
		Destroy(this.gameObject);
	}

	void UpdateText()
	{
		StartText.UpdateText("Bounce Training");
		CountText.UpdateText(TutorialStage + " <I>I</I> " + TrampolineToHit.Length);
	}

	/// <summary>
	/// Loops over exactly three trampolines, so Trampolines needs at least three entries and a
	/// target outside 0 to 2 shows no arrow.
	/// </summary>
	void SetTutorialStage(int which)
	{
		TutorialStage = which;
		if(TutorialStage < TrampolineToHit.Length)
		{
			for(int i = 0; i < 3; i++)
			{
				if(i == TrampolineToHit[TutorialStage])
				{
					Trampolines[i].EnableSprite(true);
				}
				else
				{
					Trampolines[i].EnableSprite(false);
				}
			}
			UpdateText();
		}
		else
		{
			StopMove = false;
			// WasHit ignores hits once this sentinel is set.
			TutorialStage = 100;
			
			for(int i = 0; i < 3; i++)
			{
				Trampolines[i].EnableSprite(false);
				TutorialManager.StartTutorialCompleted();
			}
			
			StartCoroutine("DestroyMe");
		}
	}

	/// <summary>
	/// Shows the full count at once, new text after 2 s, clears it after 4 s and destroys the
	/// object after 14 s unless a restart destroys it sooner.
	/// </summary>
	IEnumerator DestroyMe()
	{
		StartText.UpdateText("Awesome!");
		CountText.UpdateText(TrampolineToHit.Length + " <I>I</I> " + TrampolineToHit.Length);
		yield return new WaitForSeconds(2f);
		StartText.UpdateText("Now go and get her!");
		CountText.UpdateText("");
		yield return new WaitForSeconds(2f);
		StartText.UpdateText("");
		yield return new WaitForSeconds(10f);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// With TrampolineToHit {0, 2, 1}, hitting 0 then 2 reaches stage 2; hitting 0 next plays the
	/// bad-bounce sound and stays there. A wrong hit at stage 0 is silent.
	/// </summary>
	public void WasHit(int which)
	{
		if(TutorialStage < 100)
		{
			if(which == TrampolineToHit[TutorialStage])
			{
				SetTutorialStage(TutorialStage + 1);
				SoundManager.DoPlaySound(SoundEvent.PerfectBounce, -1);
			}
			else
			{
				if(TutorialStage > 0)
				{
					SoundManager.DoPlaySound(SoundEvent.BadBounce, -1);
				}
			}
		}
	}
}
