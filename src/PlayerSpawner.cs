/*
 * Spawns the player prefab here in Awake when this spawner's index is below the shared player
 * count.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour {

  [SerializeField]
  GameObject prefab;

  [SerializeField]
  int playerIndex;

  [SerializeField]
  IntVariable playersCount;

  void Awake() {
    // Example: playersCount 1 spawns index 0 only; negative indices never spawn.
    if (playerIndex >= 0 && playerIndex < playersCount.Value) {
      Instantiate(prefab, transform.position, Quaternion.identity);
    }
  }
}
