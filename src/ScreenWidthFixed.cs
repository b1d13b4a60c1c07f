/*
 * Sets the orthographic camera for each game state and refits it whenever the screen size changes.
 * On wake, a startup coroutine pauses audio for two frames, raises OnGameIsReady and then removes
 * the load screen. On a state change, the new background shows at once. After two physics steps
 * and a frame, the camera moves, the old background hides, a cannon fires when leaving Underwater,
 * and the spawner gets a position. TreeAspect is the static ratio of 16:9 to the current screen
 * shape.
 */
using UnityEngine;
using System.Collections;

public class ScreenWidthFixed : MonoBehaviour {

	/// <summary>
	/// Last screen size FixAspect applied; both start at 0, so the first Update always fits the
	/// camera.
	/// </summary>
	int w;
	int h;

	Camera cam;

	public GameObject PlayerCannon;
	public PlayerInput PlayerI;
	GameObject SpawnedPlayerCannon;

	public TrampolineSpawner Spawner;

	public GameObject BG_Air;
	public GameObject BG_Land;
	public GameObject BG_Water;

	public GameObject LoadScreen;

	/// <summary>
	/// Equals 1 on a 16:9 screen; on 4:3 it is (16/9)/(4/3), about 1.33.
	/// </summary>
	public static float TreeAspect = 1f;

	public delegate void GameIsReady();
	public static event GameIsReady OnGameIsReady;

	public static void DoGameIsReady()
	{
		if(OnGameIsReady != null) OnGameIsReady();
	}

	void Awake () 
	{
		// The coroutine runs up to its first yield right away, so audio is already paused when
		// Awake returns.
		StartCoroutine("PrepareGame");
		BG_Air.SetActive(false);
		BG_Water.SetActive(false);
		cam = gameObject.GetComponent<Camera>();
		
		CalculateTreeAspect();
	}

	IEnumerator PrepareGame()
	{
		AudioListener.pause = true;

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		AudioListener.pause = false;

		yield return new WaitForEndOfFrame();
		
		DoGameIsReady();
		
		yield return new WaitForEndOfFrame();
		Destroy(LoadScreen);
		// Forces a full garbage collection after the load screen is destroyed.
		System.GC.Collect();
	}

	void CalculateTreeAspect()
	{
		// Longer side over shorter side, so the result is the same in either orientation.
		float hig = Mathf.Max(Screen.width, Screen.height);
		float wid = Mathf.Min(Screen.width, Screen.height);
		TreeAspect = (16f/9f) / (hig / wid);
	}

	// Update is called once per frame
	void Update () {

		if(w != Screen.width || h != Screen.height)
		{
			FixAspect(TrampolineSpawner.CurrentGameState);
		}
	}

	/// <summary>
	/// Trampolines: half-height 5/aspect gives a view 10 units wide with its left and bottom edges
	/// at 0. Flying: half-height 3, bottom edge at y 20, left edge at x 0. Underwater: bottom edge
	/// at y -20, and x is the larger of the half width and 9.5 minus it, so a half width of 4 gives
	/// x 5.5 (view 1.5 to 9.5).
	/// </summary>
	void FixAspect(GameState newstate)
	{
		switch(newstate)
		{
		case GameState.Trampolines:
			
			cam.orthographicSize = 5f / ((float)Screen.width/Screen.height);
			transform.position = new Vector3(5f,cam.orthographicSize,-10f);
			CalculateTreeAspect();
			break;
		case GameState.Flying:
			BG_Air.SetActive(true);
			
			cam.orthographicSize = 3f;
			transform.position = new Vector3(3f / Screen.height * Screen.width, 20f + cam.orthographicSize,-10f);
			
			break;
		case GameState.Underwater:
			BG_Water.SetActive(true);
			
			cam.orthographicSize = 3f;
			float aspect = Mathf.Max(9.5f - (3f / Screen.height * Screen.width),
			                         3f / Screen.height * Screen.width);
			transform.position = new Vector3(aspect, -20f + cam.orthographicSize,-10f);
			break;
		}
		
		// Recorded after fitting, so Update refits only on a real size change.
		w = Screen.width;
		h = Screen.height;
	}

	void OnEnable()
	{
		TrampolineSpawner.OnGameStateChanged += HandleOnGameStateChanged;
	}
	
	void OnDisable()
	{
		TrampolineSpawner.OnGameStateChanged -= HandleOnGameStateChanged;
	}

	void HandleOnGameStateChanged (GameState newstate)
	{
		switch(newstate)
		{
		case GameState.Trampolines:
			BG_Land.SetActive(true);
			break;
		case GameState.Flying:
			BG_Air.SetActive(true);
			break;
		case GameState.Underwater:
			BG_Water.SetActive(true);
			break;
		}
		
		// Passes the state being left as oldstate; MoveCamera reads the new one itself.
		StartCoroutine("MoveCamera", TrampolineSpawner.CurrentGameState);
	}

	IEnumerator MoveCamera(GameState oldstate)
	{
		yield return new WaitForFixedUpdate();
		// Reads the new state from the spawner after a physics step instead of taking it from the
		// event argument.
		GameState newstate = TrampolineSpawner.CurrentGameState;

		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();

		if(newstate == GameState.Flying)
		{
			TutorialManager.DoShowTutorial(TutorialType.Flying, string.Empty);
		}
		FixAspect(newstate);
		
		switch(oldstate)
		{
		case GameState.Trampolines:
			BG_Land.SetActive(false);
			break;
		case GameState.Flying:
			BG_Air.SetActive(false);
			break;
		case GameState.Underwater:
			// Spawns the cannon at a fixed point, hands it PlayerI and fires it at once.
			SpawnedPlayerCannon = Instantiate(PlayerCannon, new Vector3(6.22f,-0.11f,0f),Quaternion.identity) as GameObject;
			SpawnedPlayerCannon.GetComponent<PlayerCannonFire>().PlayerIn = PlayerI;
			SpawnedPlayerCannon.GetComponent<PlayerCannonFire>().DoFire();
			BG_Water.SetActive(false);
			break;
		}

		// Above y 10 (flying) or below -10 (underwater), the spawn point is shifted 20 back toward
		// the ground band, so a flying camera at y 23 gives y 3; otherwise it sits 2.5 left of the
		// camera.
		if(transform.position.y > 10f)
		{
			Spawner.SetBestPos(new Vector3(transform.position.x, transform.position.y - 20f, 0f));
		}
		else if(transform.position.y < -10f)
		{
			Spawner.SetBestPos(new Vector3(transform.position.x, transform.position.y + 20f, 0f));
		}
		else
		{
			Spawner.SetBestPos(new Vector3(transform.position.x - 2.5f , transform.position.y, 0f));
		}
	}
}
