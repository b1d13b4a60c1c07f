/*
 * Scrolls and rescales a looping land layer whose scenery changes on each loop. Every wrap picks
 * one new object from each of Group1, Group2 and Group3, and Group0_loop is picked again later,
 * once the layer is inside a set height band. A restart turns clouds on at random again and
 * re-rolls the offset, the scale and every group.
 */
using UnityEngine;

public class LandBGMoveRandomObj : MonoBehaviour {

	public float Speed;
	Transform trans;
	public float loopdist;
	float BaseScale;

	public GameObject[] Group0_loop;

	public GameObject[] Group1;
	public GameObject[] Group2;
	public GameObject[] Group3;
	public GameObject[] GroupCow;
	public GameObject[] CloudGroup;

	bool RandomLoop = false;

	void Awake () {
		trans = transform;
	}

	void Start () 
	{
		for (int i = 0; i < CloudGroup.Length; i++) {
			// Each cloud stays on with a chance of 0.65.
			CloudGroup[i].SetActive(Random.value > .35f);
		}

		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*trans.localScale.x*.75f);
		trans.position = pos;

		BaseScale = trans.localScale.x;
		trans.localScale = BaseScale * ScreenWidthFixed.TreeAspect * Vector3.one;
		EnableOne (Group0_loop);
		RandomiseBG();
	}

	void FixedUpdate () {

		trans.position += new Vector3(Speed*TrampolineMoveLeft.Speed.x*Time.deltaTime,0,0);
		if (trans.position.x < -(loopdist*trans.localScale.x)) {
			transform.position += new Vector3(loopdist*trans.localScale.x,0,0);
			RandomiseBG();
			RandomLoop = true;
		}

		if (RandomLoop) {
			// RandomLoop stays set until y is strictly between -30 and -15, so Group0_loop changes
			// at most once per wrap.
			if (trans.position.y < -15) {
				if (trans.position.y > -30) {
					EnableOne (Group0_loop);
					RandomLoop = false;
				}
			}
		}
	}

	void RandomiseBG () {
		EnableOne (Group1);
		EnableOne (Group2);
		EnableOne (Group3);
	}

	void EnableOne (GameObject[] toenable) {
		// The integer Random.Range leaves out its upper bound, so three objects give an index from
		// 0 to 2 and exactly one stays active.
		int toenableIndex = Random.Range (0, toenable.Length);
		for (int i = 0; i < toenable.Length; i++) {
			toenable[i].SetActive(i == toenableIndex);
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
		for (int i = 0; i < CloudGroup.Length; i++) {
			CloudGroup[i].SetActive(Random.value > .35f);
		}
		Vector3 pos = trans.position;
		pos.x = -Random.Range(0,loopdist*trans.localScale.x*.75f);
		trans.position = pos;
		trans.localScale = BaseScale * ScreenWidthFixed.TreeAspect * Vector3.one;
		RandomiseBG();
		EnableOne(Group0_loop);
	}
}
