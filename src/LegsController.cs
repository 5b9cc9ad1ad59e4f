/*
 * Drives a 2D character from input that event handlers latch through the public setters. Each
 * FixedUpdate checks ground contact with three short downward raycasts, then starts or continues a
 * variable-height jump, sets horizontal velocity, flips the sprite and updates the animator flags.
 * Inputs stay latched until the axis setter runs after a physics step has consumed them, so one
 * FixedUpdate sees what several frames' setters recorded. Jump strength is scaled by
 * headlessMultiplier when no BodyController is on this object or its children.
 */
using UnityEngine;

public class LegsController : MonoBehaviour {
  public float Speed;
  public float JumpForce;
  public float MaxJumpTime;
  private float gravityAccumulator;
  private BoxCollider2D boundingBox;
  private SpriteRenderer spriteRenderer;
  private Animator animator;
  /// <summary>
  /// Rewritten by CheckGrounded at the start of each FixedUpdate, so any value written from outside
  /// lasts only until the next physics step.
  /// </summary>
  public bool grounded;

  private Rigidbody2D rigidBody;

  /// <summary>
  /// Jump state: jumpTime counts down from MaxJumpTime, and jumpAccumulator is the upward speed
  /// that grows each step while the jump lasts.
  /// </summary>
  bool isJumping;
  float jumpTime;
  float jumpAccumulator;

  bool inputJump;
  bool inputJumpDown;
  float inputHorizontal;
  bool inputUsed;

  bool IsHeadless {
    get {
      // Searches this object and its children each time it is read, which happens on every jumping
      // physics step.
      return transform.GetComponentInChildren<BodyController>() == null;
    }
  }

  public float headlessMultiplier;

  /// <summary>
  /// Inputs are latched by events between physics steps; once a FixedUpdate has used them, the next
  /// frame's axis event, which comes first and every frame, clears them.
  /// </summary>
  void ResetInput() {
    inputJump = false;
    inputJumpDown = false;
    inputHorizontal = 0;
    inputUsed = false;
  }

  public void SetInputJump() {
    inputJump = true;
  }

  public void SetInputJumpDown() {
    inputJumpDown = true;
  }

  public void SetInputAxis(AxisAction axisAction) {
    // With no FixedUpdate between two frames, inputUsed stays false and the latched jump flags
    // carry over to the next physics step.
    if (inputUsed) ResetInput();
    inputHorizontal = axisAction.AxisValues.x;
  }

  BodyController GetBody() {
    return transform.GetComponentInChildren<BodyController>();
  }

  void Start() {}

  void Awake() {
    boundingBox = GetComponent<BoxCollider2D>();
    spriteRenderer = GetComponent<SpriteRenderer>();
    animator = GetComponent<Animator>();
    rigidBody = GetComponent<Rigidbody2D>();
  }

  void FixedUpdate() {
    CheckGrounded();

    Vector2 velocity = rigidBody.velocity;

    // A jump starts only from the ground and only on a fresh press; holding the button alone never
    // restarts it after landing.
    if (grounded && inputJumpDown) {
      isJumping = true;
      jumpTime = MaxJumpTime;
      jumpAccumulator = 0;
    }

    if (isJumping) {
      jumpTime -= Time.deltaTime;
      // Releasing the button or running out of MaxJumpTime ends the jump, but this step's
      // increment below is still applied.
      if (!inputJump || jumpTime <= 0) {
        isJumping = false;
      }
      // In FixedUpdate, Time.deltaTime returns the fixed timestep. Example: JumpForce 20, step
      // 0.02 and not headless adds 0.4 per step, so after five held steps velocity.y is 2.
      jumpAccumulator += JumpForce * Time.deltaTime * (IsHeadless ? headlessMultiplier : 1);
      velocity.y = jumpAccumulator;
    }

    // Horizontal speed is replaced outright each step, so zero input stops sideways motion at
    // once.
    velocity.x = inputHorizontal * Speed;
    // Facing changes only while moving, so standing still keeps the last direction.
    if (velocity.x != 0)
      spriteRenderer.flipX = velocity.x < 0;

    animator.SetBool("IsWalking", velocity.x != 0);
    // The 0.01 dead zone keeps tiny vertical drift from toggling the jump animations.
    animator.SetBool("IsJumpingUp", velocity.y > .01f);
    animator.SetBool("IsJumpingDown", velocity.y < -.01f);

    rigidBody.velocity = velocity;

    // A press starts one jump; held input stays for the frame's other steps.
    inputJumpDown = false;
    inputUsed = true;
  }

  void CheckGrounded() {
    // Starts false and returns on the first hit, so any one of the three points touching something
    // counts as grounded.
    grounded = false;

    // cast from left, center, right / bottom
    Vector2 origin = new Vector2(boundingBox.bounds.min.x, boundingBox.bounds.min.y - .01f);
    // Each ray starts 0.01 below the collider's bottom edge and reaches 0.01 further down, hitting
    // every layer except WorldChunk.
    RaycastHit2D raycast = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
    if (raycast.collider != null) {
      grounded = true;
      return;
    }

    origin = new Vector2(boundingBox.bounds.center.x, boundingBox.bounds.min.y - .01f);
    raycast = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
    if (raycast.collider != null) {
      grounded = true;
      return;
    }

    origin = new Vector2(boundingBox.bounds.max.x, boundingBox.bounds.min.y - .01f);
    raycast = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
    if (raycast.collider != null) {
      grounded = true;
      return;
    }
  }
}
