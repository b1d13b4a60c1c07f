/*
 * Scrolls one looping background layer each physics step, wraps it by its scaled loop distance,
 * and jumps to a new random offset whenever ScoreManager raises OnRestartGame.
 */
using UnityEngine;

public class BGMove : MonoBehaviour {

	public float Speed;
	Transform trans;
	public float loopdist;
	void Awake () {
		trans = transform;
	}

	void Start () {
		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*trans.localScale.x*.75f);
		trans.position = pos;
	}

	void FixedUpdate () {

		trans.position += new Vector3(Speed*TrampolineMoveLeft.Speed.x*Time.deltaTime,0,0);
		// The loop distance is turned into world units by the scale: loopdist 10 at scale 2 wraps
		// at -20 by adding 20.
		if (transform.position.x < -(loopdist*trans.localScale.x)) {
			transform.position += new Vector3(loopdist*trans.localScale.x,0,0);
		}
	}

	void OnEnable () {
		ScoreManager.OnRestartGame += HandleRestartGame;
	}

	void OnDisable () {
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}

	void HandleRestartGame ()
	{
		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*trans.localScale.x*.75f);
		trans.position = pos;
	}
}
