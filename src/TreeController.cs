/*
 * Spawns trees from a fixed pool as the player travels. SpawnStartTrees resets every tree to ready
 * and places three trees at random, increasing x offsets. It then starts a coroutine that waits
 * until ScoreManager.Distance plus 17 reaches the next spawn mark and launches the first ready
 * tree at x 17. This runs on enable, on start and on each restart.
 */
using UnityEngine;
using System.Collections;

public class TreeController : MonoBehaviour {
	public TreeRandom[] AvailableTrees;

	private float SpawnTreeAt;

	private float ModDist;

	private void OnEnable() {
		ScoreManager.OnRestartGame += HandleRestartGame;
		SpawnStartTrees();
	}
	private void Start() {
		SpawnStartTrees();
	}
	private void OnDisable() {
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}

	private void HandleRestartGame() {
		SpawnStartTrees();
	}

	private void SpawnStartTrees() {

		for (int i = 0; i < AvailableTrees.Length; i++) {
			AvailableTrees[i].ForceReady();
		}

		SpawnTreeAt = Random.Range(0f, 4f);

		var next = GetNextTree();
		next.StartMoving(new Vector3(SpawnTreeAt, 0, 0));
		// The gap is 1.5–3.5 times TreeAspect times 2.5, so with TreeAspect 1 the trees sit
		// 3.75–8.75 apart.
		SpawnTreeAt += Random.Range(1.5f, 3.5f) * ScreenWidthFixed.TreeAspect * 2.5f;
		next = GetNextTree();
		next.StartMoving(new Vector3(SpawnTreeAt, 0, 0));
		SpawnTreeAt += Random.Range(1.5f, 3.5f) * ScreenWidthFixed.TreeAspect * 2.5f;
		next = GetNextTree();
		next.StartMoving(new Vector3(SpawnTreeAt, 0, 0));
		SpawnTreeAt += Random.Range(1.5f, 3.5f) * ScreenWidthFixed.TreeAspect * 2.5f;

		StopCoroutine("SpawnTrees");
		StartCoroutine("SpawnTrees");
	}

	private IEnumerator SpawnTrees () {
		yield return new WaitForFixedUpdate();
		// The marks so far are relative, so the current distance is added to put them on the
		// ScoreManager.Distance scale.
		SpawnTreeAt += ScoreManager.Distance;
		while (true) {
			while (ModDist < SpawnTreeAt) {
				yield return null;
				ModDist = ScoreManager.Distance + 17;
			}

			var next = GetNextTree();
			if (next != null) {
				next.StartMoving(new Vector3(17f, 0, 0));
			}
			SpawnTreeAt += Random.Range(0.5f, 3.5f) * ScreenWidthFixed.TreeAspect * 2.5f;
		}
	}
	
	private TreeRandom GetNextTree() {
		for (int i = 0; i < AvailableTrees.Length; i++) {
			if (AvailableTrees[i].IsReady()) {
				return AvailableTrees[i];
			}
		}
		return null;
	}
}
