/*
 * Represents one pooled tree. A ready tree is parked at x -10, and StartMoving places it so
 * FixedUpdate can push it by the trampoline speed once the game starts. DoRandomTree shows one
 * left and one right branch with different indexes and flips the tree at random. It also avoids
 * repeating the previous sprite across all trees through the static LastTree. Touching a
 * DestroyZone trigger returns the tree to ready with a new shape.
 */
using UnityEngine;

public class TreeRandom : MonoBehaviour {
	public SpriteRenderer SRend;

	public Sprite[] PossibleTrees;

	public GameObject[] LeftBranches;
	public GameObject[] RightBranches;

	public Rigidbody2D rigid;

	private bool isready;

	private static int LastTree = -1;

	public void StartMoving (Vector3 pos) {
		rigid.position = pos;
		isready = false;
	}
	public void ForceReady() {
		// The guard keeps a parked tree from being reshaped again when a restart resets the whole
		// pool.
		if (!isready) {
			gameObject.SetActive(true);
			DoRandomTree();
			rigid.position = new Vector3(-10, 0, 0);
			isready = true;
		}
	}
	public bool IsReady() {
		return isready;
	}
	public void DoRandomTree() {
		int Leftdex = Random.Range(0, LeftBranches.Length);
		int Rightdex = Random.Range(0, RightBranches.Length);
		while (Rightdex == Leftdex) {
			Rightdex = Random.Range(0, RightBranches.Length);
		}

		for (int i = 0; i < LeftBranches.Length; i++) {
			LeftBranches[i].SetActive(i == Leftdex);
		}
		for (int i = 0; i < RightBranches.Length; i++) {
			RightBranches[i].SetActive(i == Rightdex);
		}

		transform.localScale = new Vector3(Mathf.Sign(Random.Range(-1f, 1f)) * 0.93f * ScreenWidthFixed.TreeAspect, 0.93f * ScreenWidthFixed.TreeAspect, 1f);

		int Treedex = Random.Range(0, PossibleTrees.Length);
		while (Treedex == LastTree) {
			Treedex = Random.Range(0, PossibleTrees.Length);
		}
		SRend.sprite = PossibleTrees[Treedex];
		LastTree = Treedex;
	}

	void OnTriggerEnter2D (Collider2D coll) {
		switch (coll.tag) {
			case "DestroyZone" : 
				ForceReady();
				isready = true;
				break;
		}
	}
	private void FixedUpdate () {
		if (!isready && TrampolineSpawner.GameStarted) {
			rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);
		}
	}
}
