/*
 * Shows current divided by max as an Image fill, clamped to 0..1. The fill updates when current
 * changes, and also every frame when updateEveryFrame is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIBar : MonoBehaviour {

  [SerializeField]
  FloatVariable current;

  [SerializeField]
  FloatVariable max;

  [SerializeField]
  Image image;

  [SerializeField]
  bool updateEveryFrame;

  void Reset() {
    image = GetComponent<Image>();
  }

  void Awake() {
    current.ValueChanged += VariableOnValueChanged;
  }

  void OnDestroy() {
    current.ValueChanged -= VariableOnValueChanged;
  }

  void Update() {
    // Per-frame polling also catches changes to max, which raise no handler here.
    if (updateEveryFrame)
      image.fillAmount = Mathf.Clamp01(current.Value / max.Value);
  }

  void VariableOnValueChanged(float prev, float current) {
    // The parameter current shadows the field. Example: 30 of 100 gives 0.3; 150 clamps to 1.
    image.fillAmount = Mathf.Clamp01(current / max.Value);
  }
}
