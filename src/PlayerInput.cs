/*
 * Polls configured input actions each frame and forwards them through serialized events. Every
 * axis entry reads and fires each frame, while a key entry fires only when its read returns true.
 * Axis entries run before key entries within a frame. The two Debug methods log actions and can be
 * hooked to those events.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerInput : MonoBehaviour {
  #region Serialized Fields
  [SerializeField] AxisInputEntry[] axisEntries;
  [SerializeField] KeyInputEntry[] keyEntries;
  #endregion

  Vector2 prevAxis;

  void Update() {
    for (int i = 0; i < axisEntries.Length; i++) {
      var entry = axisEntries[i];
      entry.Action.ReadInput();
      // Fires even when the axis reads zero, so listeners see releases.
      entry.Event.Invoke(entry.Action);
    }

    for (int i = 0; i < keyEntries.Length; i++) {
      var entry = keyEntries[i];
      if (entry.Action.ReadInput())
        entry.Event.Invoke(entry.Action);
    }
  }

  public void DebugKeyAction(KeyCodeAction keyCodeAction) {
    Debug.Log(keyCodeAction.name);
  }

  public void DebugAxisAction(AxisAction axisAction) {
    // Logs only when the value differs from the last one logged, avoiding a line every frame.
    if (prevAxis != axisAction.AxisValues) {
      prevAxis = axisAction.AxisValues;
      Debug.Log(axisAction.name + ": " + axisAction.AxisValues);
    }
  }
}
