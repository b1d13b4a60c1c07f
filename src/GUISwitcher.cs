/*
 * Drives the game's UI: it swaps between the in-game and game-over panels on ScoreManager's
 * restart and death events, toggles pause through Time.timeScale, and handles the back key with a
 * two-step quit prompt. It also passes score, distance and coin values to both plain text fields
 * and counter components. SoundPaused is the one flag Update copies into AudioListener.pause, so
 * pause and resume only set that flag. Share buttons are disabled while a Twitter or Facebook
 * request runs and are enabled again when it fails or when a new game-over screen opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


using UnityEngine.UI;


    public class GUISwitcher : MonoBehaviour
    {
        public GameObject InGameObj;
        public GameObject GameOverObj;

        public GameObject[] PausedText;

        public GameObject QuitObject;

        public Text ScoreText;
        public Text DistText;
        public Text BestDistText;

        public Button SkipButton;

        public CoinLevelCounter ScoreText2;

        public CoinCounter TotalCoinCounter;

        public ScoreCounter DistText2;
        public Text BestDistText2;

        public GameObject RateButton;

        byte[] Screenshot;

        public TutorialManager TutMan;

        public SoundManager SoundMan;

        public Button TwitterButton;
        public Button FaceButton;


    public void AdvertDoPause()
    {
    }

    /// <summary>
    /// Wanted audio pause state; Update copies it into AudioListener.pause every frame.
    /// </summary>
    bool SoundPaused;


    void Update()
    {
        if (SoundPaused)
        {
            if (AudioListener.pause == false)
                AudioListener.pause = true;
        }
        else
        {
            if (AudioListener.pause == true)
                AudioListener.pause = false;
        }


        // Unity maps the Android back key to Escape; Chartboost handles the press first, and the
        // quit prompt opens only if it declines.
        if (Input.GetKeyUp(KeyCode.Escape))
            {
            // Chartboost backButton handling
            if (ChartboostSDK.CBExternal.onBackPressed())
                {
                    return;
                }
                else{
                    // if not handled by Chartboost, then application can decide what to do
                 GUIDoQuit();
                }

            }

        }

        public void GUIDoQuit()
        {
            // Moving the prompt to the last sibling draws it above the other UI under the same
            // parent.
            QuitObject.transform.SetAsLastSibling();

            // The first quit request only opens the prompt; a second one while the prompt is
            // showing exits the app.
            if (QuitObject.activeInHierarchy == true)
            {
                Application.Quit();
            }
            else
            {
                QuitObject.SetActive(true);
            // Only a running game is paused here, because GUIPausePressed toggles and would resume
            // a game that is already paused.
            if ((InGameObj.activeInHierarchy == true) && (Time.timeScale > 0))
            {
                GUIPausePressed();
            }
            }
        }

        void ResumeSound()
        {
            // With SoundPaused false, the next Update sets AudioListener.pause back to false, so
            // audio restarts one frame later rather than here.
            SoundPaused = false;

            //hack to setup the sound to restart
            AudioListener.pause = true;
        }

        void PauseSound()
        {
            SoundPaused = true;

            AudioListener.pause = true;
        }

        public void GUIPausePressed()
        {
        // Does nothing while a Chartboost impression is visible.
        if (!ChartboostSDK.Chartboost.isImpressionVisible())
        {
        
            // A timeScale of 0 means paused, so this branch resumes: it restarts sound, hides the
            // pause texts, restores time and tells the tutorial.
            if (Time.timeScale == 0)
            {
                SoundManager.DoPlaySound(SoundEvent.Pause, 1);
                //delayed start
                ResumeSound();
                SoundManager.DoPlaySound(SoundEvent.BGM, -20);
                //disable message
                for (int i = 0; i < PausedText.Length; i++)
                {
                    PausedText[i].SetActive(false);
                }
                Time.timeScale = 1;
                // The screen is kept awake only during play; pausing hands sleep back to the
                // system setting.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                TutMan.ResumeGame();
            }
            else
            {
                SoundManager.DoPlaySound(SoundEvent.Pause, 0); //needs to be played before volume is restored for bgm
                PauseSound();
                Time.timeScale = 0;
                Screen.sleepTimeout = SleepTimeout.SystemSetting;

                //enable message
                for (int i = 0; i < PausedText.Length; i++)
                {
                    PausedText[i].SetActive(true);
                }

            }
        }
        }

        public void IngameTutorialStart()
        {
            // Freezes the game the way a pause does, so a later GUIPausePressed sees timeScale 0
            // and takes the resume path.
            Time.timeScale = 0;
            PauseSound();
        }

        void Awake()
        {
            //start off in game mode
            ChangeGUIMode(GUIMode.InGame);
        }

        public void ChangeGUIMode(GUIMode newmode)
        {
            // One panel is active for InGame or GameOver; any other mode hides both.
            InGameObj.SetActive(newmode == GUIMode.InGame);
            GameOverObj.SetActive(newmode == GUIMode.GameOver);

            // Earlier share handlers may have left these buttons disabled, so each game-over
            // screen enables them again.
            if (newmode == GUIMode.GameOver)
            {
                //make sure when you spam the buttons things go on
                TwitterButton.interactable = true;
                FaceButton.interactable = true;
                SkipButton.interactable = true;
            }
        }
        public void GUIEnableGameOver()
        {
            GameOverObj.SetActive(true);
        }

        public void GUITakeScreenShot()
        {
             // Saves the current frame to a file named Screenshot.png.
             Application.CaptureScreenshot("Screenshot.png");
        }
    
        public void SetBestDist( int bestDist )
    {
        // For example, bestDist 120 shows "Best: 120", and the distance counter gets the same
        // value as its best score.
        BestDistText.text = "Best: " + bestDist;
        DistText2.SetBestScore(bestDist);
    }

    public void SetScore(int score)
    {
        ScoreText.text = score.ToString();
        ScoreText2.SetScore(score);
    }

    public void SetDistance(int Dist)
    {
        // The distance text has no space after the colon: 45 shows "Dist:45".
        DistText.text = "Dist:"+ Dist;
        DistText2.SetScore(Dist);
    }

    public void SetMoneyGoal(int i)
    {
        // Sets the goal field on the coin counter directly instead of through a method call.
        TotalCoinCounter.GoalCount = i;
    }

    void OnEnable()
    {
        // The ScoreManager events are reached through the type, so they outlive this object;
        // removing the handlers in OnDisable stops calls into a disabled or destroyed switcher.
        ScoreManager.OnRestartGame += HandleRestartGame;
        ScoreManager.OnPlayerDeath += HandlePlayerDeath;
    }

    void OnDisable()
    {
        ScoreManager.OnRestartGame -= HandleRestartGame;
        ScoreManager.OnPlayerDeath -= HandlePlayerDeath;
    }


    public void SetTotalMoney(int totalMoney)
    {
        TotalCoinCounter.SetTotalMoney(totalMoney);
    }

    void HandleRestartGame()
    {
        ChangeGUIMode(GUIMode.InGame);
    }

    void HandlePlayerDeath()
    {
        ChangeGUIMode(GUIMode.GameOver);
    }

    public void GUIRestartGame()
    {
        if (!ChartboostSDK.Chartboost.isImpressionVisible())
        {

            // Until RATE_DONE is nonzero, every restart from the fifth launch on shows the rate
            // button instead of restarting; for example, NUM_LAUNCHES 7 hides game over, stores
            // NAG_LAST as 7 and returns.
            if (PlayerPrefs.GetInt("RATE_DONE", 0) == 0)
            {
			
                if (PlayerPrefs.GetInt("NUM_LAUNCHES", 0) >= 5)
                {
                    RateButton.SetActive(true);
                    GameOverObj.SetActive(false);
					PlayerPrefs.SetInt("NAG_LAST", PlayerPrefs.GetInt("NUM_LAUNCHES", 0));
					PlayerPrefs.Save (); //just incase
					
                    return;
                }
            }
            else
            {//destroy popup instance if it's on
                // Once rating is done, a leftover rate button is destroyed before the restart.
                if (RateButton != null)
                {
                    Destroy(RateButton);
                }
            }
            ScoreManager.DoRestartGame();
        }

        
    }

    internal void TwitterLoginStart()
    {
        // Start handlers disable their button while a request runs; failure and login success
        // enable it again.
        TwitterButton.interactable = false;
    }

    internal void FacebookLoginStart()
    {
        FaceButton.interactable = false;
    }

    internal void TwitterLoginFail()
    {
        TwitterButton.interactable = true;
    }

    internal void FacebookLoginFail()
    {
        FaceButton.interactable = true;
    }

    
    internal void TwitterLoginSuccess()
    {
        TwitterButton.interactable = true;
    }

    internal void FacebookLoginSuccess()
    {
        FaceButton.interactable = true;
    }

    internal void TwitterSuccess()
    {
        // A successful post leaves the button disabled until ChangeGUIMode enters GameOver again.
        TwitterButton.interactable = false;
    }

    internal void FacebookSuccess()
    {
        FaceButton.interactable = false;
    }
    //use the same function for failing to login and failing to upload
    internal void TwitterFail()
    {
        TwitterButton.interactable = true;
    }

    internal void FacebookFail()
    {
        FaceButton.interactable = true;
    }

    internal void TwitterStart()
    {
        TwitterButton.interactable = false;
    }

    internal void FacebookStart()
    {
        FaceButton.interactable = false;
    }    

    public void GUIOpenUrl(string url)
    {
        // Hands the URL unchanged to the platform's default handler.
        Application.OpenURL(url);
    }

}
