/*
 * Quits the application when the assigned button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuitButton : MonoBehaviour {

  [SerializeField]
  Button button;

  void Reset() {
    button = GetComponent<Button>();
  }

  void Awake() {
    button.onClick.AddListener(OnClick);
  }

  void OnClick() {
    Application.Quit();
  }
}
