/*
 * Shows the shared score as text, set in Start and rewritten on each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScore : MonoBehaviour {

  [SerializeField]
  IntVariable score;

  [SerializeField]
  Text text;

  void Awake() {
    score.ValueChanged += ScoreOnValueChanged;
  }

  void Start() {
    text.text = score.Value.ToString();
  }

  void OnDestroy() {
    score.ValueChanged -= ScoreOnValueChanged;
  }

  void ScoreOnValueChanged(int prev, int current) {
    // Reading score.Value matches current because the variable stores the new value before raising
    // the event.
    text.text = score.Value.ToString();
  }
}
