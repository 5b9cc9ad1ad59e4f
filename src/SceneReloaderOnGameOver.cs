/*
 * Reloads the active scene once any watched health variable drops to zero or below. It subscribes
 * to each non-null variable in Awake and unsubscribes in OnDestroy, because the variables are
 * assets that outlive this object and would otherwise keep calling a destroyed handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneReloaderOnGameOver : MonoBehaviour {

  [SerializeField]
  FloatVariable[] playerHealthVariables;

  string currentScene;
  /// <summary>
  /// Stops further health changes before the load from requesting LoadScene again.
  /// </summary>
  bool isReloading;

  void Awake() {
    // Captured in Awake so the reload targets the scene this object started in.
    currentScene = SceneManager.GetActiveScene().name;
    for (int i = 0; i < playerHealthVariables.Length; i++) {
      var healthVariable = playerHealthVariables[i];
      if (healthVariable != null) {
        healthVariable.ValueChanged += HealthOnValueChanged;
      }
    }
  }

  void OnDestroy() {
    for (int i = 0; i < playerHealthVariables.Length; i++) {
      var healthVariable = playerHealthVariables[i];
      if (healthVariable != null) {
        healthVariable.ValueChanged -= HealthOnValueChanged;
      }
    }
  }

  void HealthOnValueChanged(float prev, float current) {
    if (!isReloading && current <= 0) {
      isReloading = true;
      SceneManager.LoadScene(currentScene);
    }
  }
}
