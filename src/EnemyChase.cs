/*
 * Animator state for chasing. Each update, it drops visibility when the target is gone, beyond
 * MaxDist or higher than MaxStep; it raises TargetIsNear within MinDist; otherwise it runs toward
 * the target at Speed and keeps the vertical velocity.
 */
using UnityEngine;

public class EnemyChase : StateMachineBehaviour
{
    public float DetectionRadius = 10.0f;
    public LayerMask DetectionLayerMask;

    private EnemyAI enemy;
    private Rigidbody2D rb;
    
    private static bool isInitialised;
    private static int targetIsVisibleHash;
    private static int targetIsNearHash;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy == null)
        {
            enemy = animator.GetComponent<EnemyAI>();
            rb = enemy.GetComponent<Rigidbody2D>();
        }
        if (!isInitialised)
        {
            isInitialised = true;
            targetIsNearHash = Animator.StringToHash("TargetIsNear");
            targetIsVisibleHash = Animator.StringToHash("TargetIsVisible");
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.Target != null)
        {
            // Move to the target
            Vector2 distance = enemy.Target.transform.position - enemy.transform.position;
            // The visibility test comes first, so a target that is both near and too high is lost
            // rather than attacked.
            if (distance.magnitude > enemy.MaxDist || distance.y > enemy.MaxStep)
            {
                animator.SetBool(targetIsVisibleHash, false);
                return;
            }
            // With the values set in Start, MaxDist 6 and MinDist 5, a target 5.5 away is chased
            // and a target 4 away switches to attack.
            if(distance.magnitude <= enemy.MinDist)
            {
                animator.SetBool(targetIsNearHash, true);
                return;
            }
            // Mathf.Sign returns 1 for zero, so a target straight above makes the enemy move
            // right.
            float x = Mathf.Sign(distance.x) * enemy.Speed;
            rb.velocity = new Vector2(x, rb.velocity.y);
        }
        else
        {
            animator.SetBool(targetIsVisibleHash, false);
        }
    }
}
