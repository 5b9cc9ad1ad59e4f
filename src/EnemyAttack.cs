/*
 * Animator state for attacking. Each update, a target farther than MinDist, higher than MaxStep or
 * gone clears TargetIsNear and restores the white tint; otherwise the enemy is tinted green.
 */
using UnityEngine;

public class EnemyAttack : StateMachineBehaviour
{
    public float DetectionRadius = 10.0f;
    public LayerMask DetectionLayerMask;

    private EnemyAI enemy;
    private Rigidbody2D rb;
    private Transform target;

    /// <summary>
    /// Static, so every instance shares one hash, which is computed on the first state entry
    /// anywhere.
    /// </summary>
    private static bool isInitialised;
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
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemy.Target != null)
        {
            // Points from the enemy to the target; a positive y means the target is above.
            Vector2 distance = enemy.Target.transform.position - enemy.transform.position;
            SpriteRenderer spriteRenderer = enemy.GetComponent<SpriteRenderer>();
            // With MinDist 5 and MaxStep 2, a target 3 units across but 2.5 units above ends the
            // attack; a target below only needs to be close.
            if (distance.magnitude > enemy.MinDist || distance.y > enemy.MaxStep)
            {
                spriteRenderer.color = Color.white;
                animator.SetBool(targetIsNearHash, false);
            }
            else
            {
                spriteRenderer.color = new Color(0f, 0.8f, 0f);
            }
        }
        else
        {
            // A destroyed or cleared target ends the attack too.
            enemy.GetComponent<SpriteRenderer>().color = Color.white;
            animator.SetBool(targetIsNearHash, false);
        }
    }
}
