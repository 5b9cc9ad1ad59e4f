/*
 * Fires a bullet prefab at intervals while a player is inside a box beside it. A countdown runs
 * down by frame time; when it expires, a rectangle reaching sight units left and one unit down is
 * scanned, and the first collider carrying a LegsController or BodyController spawns one bullet at
 * the cannon offset. The countdown restarts whether or not anything was shot.
 */
using UnityEngine;

public class ShootOnSight : MonoBehaviour {

  #region Serialized Fields
  [SerializeField] float sight;
  [SerializeField] GameObject BulletType;
  [SerializeField] Vector3 cannonMouth;
  [SerializeField] float pulseFrequency;
  #endregion

  float pulseAccumulator;

  void Start() {
    // Starting full delays the first scan by one whole period.
    pulseAccumulator = pulseFrequency;
  }

  void Update() {
    pulseAccumulator -= Time.deltaTime;
    if (pulseAccumulator <= 0) {
      Vector2 begin = new Vector2(transform.position.x, transform.position.y);
      // Example: at (5, 2) with sight 8 the area spans x from -3 to 5 and y from 1 to 2.
      Vector2 end = new Vector2(begin.x - sight, begin.y - 1f);

      Collider2D[] targets = Physics2D.OverlapAreaAll(begin, end);
      foreach (Collider2D target in targets) {
        if (target.GetComponent<LegsController>() != null) {
          GameObject.Instantiate(BulletType, transform.position + cannonMouth, Quaternion.identity);
          break;
        } else if (target.GetComponent<BodyController>() != null) {
          GameObject.Instantiate(BulletType, transform.position + cannonMouth, Quaternion.identity);
          break;
        }
      }
      pulseAccumulator = pulseFrequency;
    }
  }
}
