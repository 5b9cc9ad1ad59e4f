/*
 * Each physics step either keeps the body seated on its legs or runs free movement. It switches
 * between the two by detaching on a jump press and reattaching when a short downward probe finds
 * legs just below. The setters only store flags, and FixedUpdate uses them; the first SetInputAxis
 * after a step wipes every flag, so the other setters must come after it in a frame. In free mode,
 * flipping and shooting run first, then CheckGrounded probes the floor, then jump, air steering
 * and the legs' horizontal speed combine into one velocity.
 */
using UnityEngine;

/// <summary>
/// A body that either rides legs as a child transform or moves freely on its own rigidbody. Inputs
/// arrive through the setters and are used by the FixedUpdates until the next frame's axis event.
/// </summary>
public class BodyController : MonoBehaviour
{
    private Animator animator;
    public float GunCooldown;
    private float gunCooldownTimer;
    public float AirSpeed;
    public float JumpForce;
    public float MaxJumpTime;

    private BoxCollider2D boundingBox;
    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rigidBody;
    private bool grounded;
    private bool isJumping;
    private float jumpTime;
    /// <summary>
    /// CheckForLegs refuses to reattach while this is above zero; UpdateLegsLess counts it down by
    /// the step time.
    /// </summary>
    private float canReAttach;

    public GameObject BulletType;
    public LayerMask Mask;

    private bool inputJump;
    private bool inputJumpDown;
    private bool inputFireDown;
    private float inputHorizontal;
    /// <summary>
    /// Set at the end of each FixedUpdate; the next SetInputAxis sees it and resets every input
    /// before storing the new axis.
    /// </summary>
    private bool inputUsed;

    /// <summary>
    /// While a jump lasts, this grows by JumpForce per second and becomes the vertical velocity.
    /// </summary>
    private float jumpAccumulator;

    /// <summary>
    /// Any parent counts as legs; ReattachLegs parents the body to the legs' transform and
    /// UpdateOnLegs unparents it.
    /// </summary>
    private bool HasLegs { get { return transform.parent != null; } }

    private void ResetInput()
    {
        inputJump = false;
        inputJumpDown = false;

        inputHorizontal = 0.0f;
        inputFireDown = false;
        inputUsed = false;
    }

    public void SetInputJump()
    {
        inputJump = true;
    }

    public void SetInputJumpDown()
    {
        inputJumpDown = true;
    }

    public void SetInputFireDown()
    {
        inputFireDown = true;
    }

    public void SetInputAxis(AxisAction axisAction)
    {
        // A reset here also clears jump and fire flags already set this frame, so those setters
        // must be called after this one.
        if (inputUsed) ResetInput();
        inputHorizontal = axisAction.AxisValues.x;
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        boundingBox = GetComponent<BoxCollider2D>();
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void ManageShot()
    {
        // The timer keeps falling while idle, so a shot fires on the first fire press once
        // GunCooldown has passed, and then the timer restarts.
        gunCooldownTimer -= Time.deltaTime;
        if(gunCooldownTimer <= 0)
        {
            if (inputFireDown)
            {
                gunCooldownTimer = GunCooldown;

                // Create bullet at the front of the entity
                animator.SetTrigger("Shoot");
                Vector3 bulletPosition = transform.position;
                // The bullet spawns 1.5 units ahead on the facing side and 0.5 below centre, and
                // its Direction is -1 when the sprite is flipped, else 1.
                if (spriteRenderer.flipX)
                {
                    bulletPosition += new Vector3(-1.5f, -0.5f);
                }
                else
                {
                    bulletPosition += new Vector3(1.5f, -0.5f);
                }
                GameObject bullet = GameObject.Instantiate(BulletType, bulletPosition, Quaternion.identity);
                bullet.GetComponent<BulletBehaviour>().Direction = spriteRenderer.flipX ? -1 : 1;
            }
        }
    }

    private void ManageFlip()
    {
        // Zero input keeps the last facing instead of snapping back to the right.
        if (inputHorizontal != 0)
        {
            spriteRenderer.flipX = inputHorizontal < 0.0f;
        }
    }

    void FixedUpdate()
    {
        // When CheckForLegs reattaches, free movement is skipped for that step and riding on the
        // legs starts on the next one.
        if (HasLegs)
        {
            UpdateOnLegs();
        }
        else if (!CheckForLegs())
        {
            UpdateLegsLess();
        }
        // Presses are used by one step; held input stays for the frame's other steps and the next
        // frame's axis event clears it.
        inputJumpDown = false;
        inputFireDown = false;
        inputUsed = true;
    }

    void UpdateOnLegs()
    {
        // Keep upright on legs
        Vector2 newPosition = transform.localPosition;
        newPosition.y = 0.97f;
        transform.localPosition = newPosition;

        ManageFlip();
        ManageShot();
        
        // A jump press unparents the body, makes it dynamic with an upward speed of 30% of
        // JumpForce (3 for a JumpForce of 10), and turns its collider back on.
        if (inputJumpDown)
        {
            transform.SetParent(null);
            rigidBody.bodyType = RigidbodyType2D.Dynamic;
            rigidBody.velocity = Vector2.up * JumpForce * 0.3f;
            boundingBox.enabled = true;
        }
    }

    bool CheckForLegs()
    {
        // The grounded value used here is the one left by the previous free step, because
        // CheckForLegs runs before UpdateLegsLess.
        if (grounded || canReAttach > 0.0f)
        {
            return false;
        }

        Vector2 origin = new Vector2(boundingBox.bounds.center.x, boundingBox.bounds.min.y - 0.01f);
        Debug.DrawRay(origin, -transform.up, Color.red);
        // The probe starts 0.01 below the bottom centre of the box, is 0.01 long, and ignores only
        // the WorldChunk layer.
        RaycastHit2D hit = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
        if (hit.collider != null && hit.collider.GetComponent<LegsController>() != null)
        {
            ReattachLegs(hit.collider.GetComponent<LegsController>());
            return true;
        }
        return false;
    }

    void CheckJump()
    {

    }

    void UpdateLegsLess()
    {
        canReAttach -= Time.deltaTime;

        ManageFlip();
        ManageShot();

        CheckGrounded();

        Vector2 velocity = rigidBody.velocity;

        if (grounded)
        {
            if (inputJumpDown)
            {
                // A jump can only start on a press while grounded; holding jump then extends it
                // for up to MaxJumpTime.
                isJumping = true;
                jumpTime = MaxJumpTime;
                jumpAccumulator = 0.0f;
            }
        }

        if(isJumping)
        {
            jumpTime -= Time.deltaTime;

            // Releasing jump or running out of time ends the jump, but this last step still
            // applies the accumulated speed.
            if(!inputJump || jumpTime <= 0.0f)
            {
                isJumping = false;
            }

            // With JumpForce 20 and a 0.02 step, each step adds 0.4, so the vertical speed is 2
            // after five steps.
            jumpAccumulator += JumpForce * Time.deltaTime;
            velocity.y = jumpAccumulator;
        }

        float horizontal = inputHorizontal;
        // On the ground, input does not steer; horizontal speed then comes only from the legs
        // below, if any.
        if (grounded)
        {
            horizontal = 0.0f;
        }
        velocity.x = AirSpeed * horizontal;

        // Standing on legs adds their horizontal velocity, so the body is carried along with them.
        Vector2 origin = new Vector2(boundingBox.bounds.center.x, boundingBox.bounds.min.y - 0.01f);
        RaycastHit2D hit = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
        if(hit.collider != null)
        {
            LegsController legsController = hit.collider.GetComponent<LegsController>();
            if(legsController != null)
            {
                velocity.x += legsController.GetComponent<Rigidbody2D>().velocity.x;
            }
        }

        rigidBody.velocity = velocity;
    }

    void CheckGrounded()
    {
        // Detect ground
        grounded = false;
        // Rays at the left edge, centre and right edge of the box are tried in turn, and the first
        // hit marks the body as grounded.
        Vector2 origin = new Vector2(boundingBox.bounds.min.x, boundingBox.bounds.min.y - 0.01f);

        RaycastHit2D hit = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
        if (hit.collider != null)
        {
            grounded = true;
            return;
        }
        origin = new Vector2(boundingBox.bounds.center.x, boundingBox.bounds.min.y - 0.01f);
        hit = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
        if (hit.collider != null)
        {
            grounded = true;
            return;
        }

        origin = new Vector2(boundingBox.bounds.max.x, boundingBox.bounds.min.y - 0.01f);
        hit = Physics2D.Raycast(origin, -transform.up, 0.01f, ~(1 << LayerMask.NameToLayer("WorldChunk")));
        if (hit.collider != null)
        {
            grounded = true;
            return;
        }
    }

    private void ReattachLegs(LegsController legsController)
    {
        // Kinematic with zero velocity and no collider, the body follows the legs only through
        // parenting, and HasLegs is true from the next step.
        transform.SetParent(legsController.transform);
        rigidBody.bodyType = RigidbodyType2D.Kinematic;
        rigidBody.velocity = Vector2.zero;
        boundingBox.enabled = false;
    }
}
