/*
 * Freezes game time while this menu object is active and restores normal speed when it is hidden,
 * including through its back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseMenu : MonoBehaviour {

  [SerializeField]
  Button backToGameButton;

  void Start() {
    backToGameButton.onClick.AddListener(OnBackToGameClick);
  }

  void OnBackToGameClick() {
    gameObject.SetActive(false);
  }

  void OnEnable() {
    Time.timeScale = 0;
  }

  void OnDisable() {
    Time.timeScale = 1;
  }
}
