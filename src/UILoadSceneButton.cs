/*
 * Loads the named scene when the assigned button is clicked; Reset fills the button from this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILoadSceneButton : MonoBehaviour {

  [SerializeField]
  string scene;

  [SerializeField]
  Button button;

  void Reset() {
    button = GetComponent<Button>();
  }

  void Awake() {
    button.onClick.AddListener(OnClick);
  }

  void OnClick() {
    SceneManager.LoadScene(scene);
  }
}
