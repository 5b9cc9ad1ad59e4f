/*
 * Holds an enemy's tuning and current Target, which the animator state behaviours look up with
 * GetComponent and drive. Start overwrites the inspector values for Speed and the distance limits.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public float MaxDist, MinDist;
    public float MinStep, MaxStep;
    public float Speed;
    public float DetectionRadius = 5.0f;
    public GameObject Target;

    protected Rigidbody2D rb;
    protected Actor actor;
    [SerializeField] protected float jumpSpeed;
    protected bool firstStateExec;

    protected bool IsGrounded
    {
        // The enemy only counts as grounded when its total speed is at most 0.05, so sideways
        // motion also makes it read as not grounded.
        get { return rb.velocity.magnitude <= 0.05f; }
    }

    public AIstates State { get; protected set; }
    public enum AIstates { Idle, Chase, Attack };

    void Start()
    {
        Speed = 6.0f;
        MaxDist = 6.0f;
        MinDist = 5.0f;
        MinStep = 1.0f;
        MaxStep = 2.0f;
        rb = GetComponent<Rigidbody2D>();
        actor = GetComponent<Actor>();
        State = AIstates.Idle;
    }

    protected void StopX()
    {
        rb.velocity = new Vector2(0, rb.velocity.y);
    }

    protected void Jump()
    {
        rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
    }

    public void OnDrawGizmos()
    {
        if(rb != null)
        {
            // The detection circle is drawn only once Start has fetched the rigidbody.
            Gizmos.DrawWireSphere(rb.position, DetectionRadius);
        }
    }
}
