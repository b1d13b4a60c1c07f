/*
 * Shows tutorial overlays and records in PlayerPrefs which ones the player has seen, under keys
 * prefixed with TUT_. Any code can raise a tutorial through the static DoShowTutorial, which
 * forwards to the OnShowTutorial event; each enabled instance subscribes DisplayTutorial to it and
 * also reacts to the game-ready signal. DisplayTutorial and AskForTutorial instantiate a prefab,
 * wire its button to the GUI pause action, parent it under the GUI switcher and start the in-game
 * tutorial mode. Every overlay created is kept in a list that ResumeGame destroys.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public delegate void ShowTutorial(
		TutorialType type,
		string info);
	public static event ShowTutorial OnShowTutorial;

	public GameObject TutorialObject;
	public GameObject TiltObject;
	public GameObject PerfectObject;
	public GameObject UnderwaterObject;
	public GameObject FlyingObject;
	public Transform InGameParent;

	public GUISwitcher GuiSwitch;

	/// <summary>
	/// Overlays created by this instance; ResumeGame destroys them together.
	/// </summary>
	List<GameObject> Tutorials = new List<GameObject>();

	public static void DoShowTutorial(TutorialType type, string info)
	{
		if(OnShowTutorial != null)
		{
			OnShowTutorial(type, info);
		}
	}

	void OnEnable()
	{
		OnShowTutorial += DisplayTutorial;
		ScreenWidthFixed.OnGameIsReady += HandleGameIsReady;
	}

	void OnDisable()
	{
		OnShowTutorial -= DisplayTutorial;
		ScreenWidthFixed.OnGameIsReady -= HandleGameIsReady;
	}

	/// <summary>
	/// Shows the tilt tutorial first; once that is seen, the perfect-bounce tutorial appears only
	/// after more than one play (NUM_PLAYS); otherwise background music is played with argument -4.
	/// </summary>
	void HandleGameIsReady ()
	{
		if(!CheckIfSeen("TILT"))
		{
			DoShowTutorial(TutorialType.Tilt, "");
		}
		else if(PlayerPrefs.GetInt("NUM_PLAYS") > 1 && !CheckIfSeen("PERFECT"))
		{
			DoShowTutorial(TutorialType.Perfect, "");
		}
		else
		{
			SoundManager.DoPlaySound(SoundEvent.BGM, -4);
		}
	}

	/// <summary>
	/// Counts views: while the stored count is below times, it increments TUT_&lt;key&gt; and
	/// returns false, then returns true. With times 5, calls one to five return false and store 1
	/// to 5; the sixth returns true.
	/// </summary>
	public static bool CheckIfSeenTimes(string key, int times)
	{
		int num = PlayerPrefs.GetInt("TUT_" + key, 0);
		if(num < times)
		{
			PlayerPrefs.SetInt("TUT_" + key, num+1);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only reads the flag; DisplayTutorial is what sets the TUT_ keys to 1.
	/// </summary>
	public static bool CheckIfSeen(string key)
	{
		return (PlayerPrefs.GetInt("TUT_" + key) > 0);
	}

	/// <summary>
	/// True until StartTutorialCompleted writes 1 to TUT_STARTGAME.
	/// </summary>
	internal static bool CheckStartTutorial ()
	{
		return (PlayerPrefs.GetInt("TUT_STARTGAME", 0) == 0);
	}

	internal static void StartTutorialCompleted ()
	{
		PlayerPrefs.SetInt("TUT_STARTGAME", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Picks the overlay from the current game state without checking seen flags; only Flying,
	/// Trampolines (the tilt overlay) and Underwater produce one.
	/// </summary>
	public void AskForTutorial()
	{
		GameObject obj = null;
		switch(TrampolineSpawner.CurrentGameState)
		{
		case GameState.Flying:
			obj = FlyingObject;
			break;

		case GameState.Trampolines:
			obj = TiltObject;
			break;

		case GameState.Underwater:
			obj = UnderwaterObject;
			break;
		}

		if(obj != null)
		{
			GameObject inGameTut = Instantiate(obj) as GameObject;
			Tutorials.Add(inGameTut);

			// Clicking the overlay's button calls the GUI pause action.
			inGameTut.GetComponent<TutorialResumer>().butt.onClick.AddListener(() =>
				{
					GuiSwitch.GUIPausePressed();
				});

			// Passing false keeps the overlay's local layout values under the new parent instead
			// of preserving its world position.
			inGameTut.GetComponent<RectTransform>().SetParent(GuiSwitch.transform, false);
			GuiSwitch.IngameTutorialStart();
		}
	}

	/// <summary>
	/// Shows each tutorial type at most once: the seen flag is written as the overlay is chosen, so
	/// a repeat request of that type creates nothing. Standard has no case, so it never produces an
	/// overlay.
	/// </summary>
	public void DisplayTutorial(
		TutorialType type,
		string info)
	{
		GameObject obj = null;
		switch(type)
		{
		case TutorialType.Tilt:
			if(!CheckIfSeen("TILT"))
			{
				obj = TiltObject;
				PlayerPrefs.SetInt("TUT_TILT", 1);
			}
			break;

		case TutorialType.Perfect:
			if(!CheckIfSeen("PERFECT"))
			{
				obj = PerfectObject;
				PlayerPrefs.SetInt("TUT_PERFECT", 1);
			}
			break;
			
		case TutorialType.Underwater:
			if(!CheckIfSeen("UNDERWATER"))
			{
				obj = UnderwaterObject;
				PlayerPrefs.SetInt("TUT_UNDERWATER", 1);
			}
			break;

		case TutorialType.Flying:
			if(!CheckIfSeen("FLYING"))
			{
				obj = FlyingObject;
				PlayerPrefs.SetInt("TUT_FLYING", 1);
			}
			break;
		}

		if(obj != null)
		{
			GameObject inGameTut = Instantiate(obj) as GameObject;
			Tutorials.Add(inGameTut);

			inGameTut.GetComponent<TutorialResumer>().butt.onClick.AddListener(() =>
			{
				GuiSwitch.GUIPausePressed();
			});

			inGameTut.GetComponent<RectTransform>().SetParent(GuiSwitch.transform, false);
			GuiSwitch.IngameTutorialStart();
		}
	}

	/// <summary>
	/// Only destroys the listed overlays.
	/// </summary>
	public void ResumeGame()
	{
		for(int i = 0; i < Tutorials.Count; i++)
		{
			Destroy(Tutorials[i]);
		}
	}
}
