using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PersistentMusic : MonoBehaviour {
  [SerializeField] AudioSource music;

  static PersistentMusic instance;

  void Awake() {
    // Survives scene reloads so music keeps playing across restarts; the copy a reload brings is dropped.
    if (instance != null) {
      Destroy(gameObject);
      return;
    }
    instance = this;
    DontDestroyOnLoad(gameObject);
    music.Play();
  }
}
