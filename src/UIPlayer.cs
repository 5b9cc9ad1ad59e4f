/*
 * Shows this object only while the shared isPlaying flag is true, syncing in Start and on every
 * change.
 */
using UnityEngine;

public class UIPlayer : MonoBehaviour {

  [SerializeField]
  BoolVariable isPlaying;

  void Start() {
    gameObject.SetActive(isPlaying.Value);
    isPlaying.ValueChanged += IsPlayingOnValueChanged;
  }

  void OnDestroy() {
    isPlaying.ValueChanged -= IsPlayingOnValueChanged;
  }

  void IsPlayingOnValueChanged(bool prev, bool current) {
    gameObject.SetActive(current);
  }
}
