/*
 * Writes the configured player count, two by default, into the shared variable when the button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayButton : MonoBehaviour {

  [SerializeField]
  IntVariable playersCount;

  [SerializeField]
  Button button;

  [SerializeField]
  int desiredPlayersCount = 2;

  void Reset() {
    button = GetComponent<Button>();
  }

  void Awake() {
    button.onClick.AddListener(OnClick);
  }

  void OnClick() {
    playersCount.Value = desiredPlayersCount;
  }
}
