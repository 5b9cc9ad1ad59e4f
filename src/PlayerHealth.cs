/*
 * Lowers a shared health variable when a Damage component collides with this player, unless both
 * carry the same Team. At zero or below it clears the shared isPlaying flag and destroys the
 * chosen object. Awake marks play as started and restores health to its serialized start value.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

  [SerializeField]
  FloatVariable health;

  [SerializeField]
  BoolVariable isPlaying;

  [SerializeField]
  Team team;

  [SerializeField]
  GameObject toDestroyOnDead;

  void Reset() {
    // Defaults to destroying this object itself.
    toDestroyOnDead = gameObject;
  }

  void Awake() {
    isPlaying.Value = true;
    health.RestoreToSerializedValue();
  }

  public void IncreaseHealth(float amount) {
    health.Value += amount;
  }

  public void OnCollisionEnter2D(Collision2D collision) {
    Damage damage = collision.gameObject.GetComponent<Damage>();
    if (damage != null) {
      // Damage applies when either side has no team or the teams differ; only two equal, non-null
      // teams skip it.
      if (team == null || damage.Team == null || team != damage.Team) {
        health.Value -= damage.Value;

        // With toDestroyOnDead null, the player neither dies nor clears isPlaying, even at zero
        // health.
        if (health.Value <= 0 && toDestroyOnDead != null) {
          isPlaying.Value = false;
          Destroy(toDestroyOnDead);
        }
      }
    }
  }
}
