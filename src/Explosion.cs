/*
 * Listens for game restarts only while active, and hides itself on restart or on request.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

  void OnEnable() {
    ScoreManager.OnRestartGame += HandleRestartGame;
  }

  void OnDisable() {
    ScoreManager.OnRestartGame -= HandleRestartGame;
  }

  void HandleRestartGame() {
    Deactivate();
  }

  /// <summary>
  /// Hiding triggers OnDisable, which removes the restart subscription.
  /// </summary>
  public void Deactivate() {
    gameObject.SetActive(false);
  }
}
