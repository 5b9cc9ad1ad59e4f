/*
 * Moves a Rigidbody2D from the Horizontal input axis at a speed of 10 set in Start, and sets
 * upward speed to jumpSpeed on a Space press.
 */
using UnityEngine;

public class Player : MonoBehaviour {

  protected Rigidbody2D rb;

  protected float horizSpeed;

  [SerializeField]
  protected float jumpSpeed;

  // Use this for initialization
  void Start() {
    rb = GetComponent<Rigidbody2D>();
    horizSpeed = 10f;
  }
	
  // Update is called once per frame
  void Update() {
    var horizInput = Input.GetAxis("Horizontal");
    // Vertical velocity is kept so gravity and jumps carry over.
    rb.velocity = new Vector2(horizInput * horizSpeed, rb.velocity.y);

    if (Input.GetKeyDown(KeyCode.Space)) {
      // No ground check is made, so a press works in midair too.
      rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
    }
  }
}
