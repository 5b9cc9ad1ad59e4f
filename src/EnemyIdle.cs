/*
 * Animator state for idling. Each update, it looks for anything on DetectionLayerMask within
 * DetectionRadius and makes it the Target; failing that, it patrols at Speed and turns back when a
 * short ray ahead hits something.
 */
using UnityEngine;

public class EnemyIdle : StateMachineBehaviour
{
    public float DetectionRadius = 10.0f;
    public LayerMask DetectionLayerMask;

    private EnemyAI enemy;
    private Rigidbody2D rb;
    private BoxCollider2D bc;
    
    private static bool isInitialised;
    private static int targetIsVisibleHash;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy == null)
        {
            enemy = animator.GetComponent<EnemyAI>();
            rb = enemy.GetComponent<Rigidbody2D>();
            bc = enemy.GetComponent<BoxCollider2D>();
        }
        if (!isInitialised)
        {
            isInitialised = true;
            targetIsVisibleHash = Animator.StringToHash("TargetIsVisible");
        }
    }
    
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Detect the player
        RaycastHit2D hit = Physics2D.CircleCast(rb.transform.position, DetectionRadius, Vector2.zero, 0, DetectionLayerMask.value);
        if (hit.collider != null)
        {
            // The target is the object that owns the hit collider's rigidbody, so a child collider
            // resolves to its body.
            enemy.Target = hit.collider.attachedRigidbody.gameObject;
            animator.SetBool(targetIsVisibleHash, true);
        }
        else
        {
            // Decide if we need to flip
            Vector2 direction = new Vector2(Mathf.Sign(rb.velocity.x), 0.0f);
            Vector2 position = enemy.transform.position;
            // The ray starts half the box's local width ahead; with a width of 2, that is 1 unit
            // in front of the centre.
            position.x += direction.x * (bc.size.x * 0.5f);
            // No layer mask is passed, so any collider within 0.5 units makes the enemy turn
            // around.
            RaycastHit2D groundHit = Physics2D.Raycast(position, direction, 0.5f);
            if (groundHit.collider != null)
            {
                // Create flip to left or right
                direction.x = -direction.x;
            }
            rb.velocity = new Vector2(enemy.Speed * direction.x, rb.velocity.y);
        }
    }
}
