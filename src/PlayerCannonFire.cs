/*
 * A cannon that scrolls with the world once the game has started. It fires through PlayerInput at
 * an offset target and destroys itself on restart or on reaching the destroy zone.
 */
using UnityEngine;

public class PlayerCannonFire : MonoBehaviour {
	public PlayerInput PlayerIn;
	private Animator ThisAnimator;
	private Rigidbody2D rigid;

	void Awake() {
		ThisAnimator = gameObject.GetComponent<Animator>();
		rigid = gameObject.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate() {
		if(TrampolineSpawner.GameStarted)
			rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);
	}

	void OnEnable() {
		ScoreManager.OnRestartGame += HandleRestartGame;
	}
	
	void OnDisable() {
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}
	
	private void HandleRestartGame() {
		Destroy(gameObject);
	}

	/// <summary>
	/// The target is 1 unit left of and 1.6 units above the cannon; DoFire only plays the animation
	/// trigger and the sound, and Fire hands the shot to PlayerIn.
	/// </summary>
	public void Fire() {
		PlayerIn.FireAt(transform.position+new Vector3(-1f,1.6f,0));
	}

	public void DoFire() {
		ThisAnimator.SetTrigger("Fire");
		SoundManager.DoPlaySound(SoundEvent.PlayerCannon,0);
	}

	void OnTriggerEnter2D (Collider2D coll) {
		switch(coll.tag) {
		// Hides the parent object of any checker collider the cannon passes through.
		case "TrampolineChecker":
			coll.transform.parent.gameObject.SetActive(false);
			break;
		case "DestroyZone":
			Destroy(gameObject);
			break;
		}
	}
}
