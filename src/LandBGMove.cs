/*
 * Scrolls a looping layer in the same way as the plain layer, but also rescales it uniformly by
 * ScreenWidthFixed.TreeAspect at start and again on every restart.
 */
using UnityEngine;

public class LandBGMove : MonoBehaviour {

	public float Speed;
	Transform trans;
	public float loopdist;
	float BaseScale;
	void Awake () {
		trans = transform;
	}

	void Start () {
		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*trans.localScale.x*.75f);
		trans.position = pos;

		// The offset above still uses the unscaled size; the original x scale is kept so that
		// later resizes start from it instead of compounding.
		BaseScale = trans.localScale.x;
		trans.localScale = BaseScale * ScreenWidthFixed.TreeAspect * Vector3.one;
	}

	void FixedUpdate () {

		trans.position += new Vector3(Speed*TrampolineMoveLeft.Speed.x*Time.deltaTime,0,0);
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
		trans.localScale = BaseScale * ScreenWidthFixed.TreeAspect * Vector3.one;
	}
}
