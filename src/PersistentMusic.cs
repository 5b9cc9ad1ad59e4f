using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PersistentMusic : MonoBehaviour {
  [SerializeField] AudioSource music;

  void Awake() {
    // Survives scene reloads so music keeps playing across restarts.
    DontDestroyOnLoad(gameObject);
    music.Play();
  }
}
