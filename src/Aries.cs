/*
 * Walks this object left whenever anything with legs or a body is inside a box to its left, and
 * stops otherwise. Update repeats the scan every frame and drives the walk animation to match.
 */
using UnityEngine;

public class Aries : MonoBehaviour
{
    [SerializeField] private float sight;
    [SerializeField] private float speed;

    private Rigidbody2D rigidBody;
    private Animator anim;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }
    
    void Update()
    {
        Vector2 current = new Vector2(transform.position.x, transform.position.y);
        // The box runs from the current position to a corner sight units left and one unit down;
        // at (10, 2) with sight 4 that corner is (6, 1).
        Vector2 end = new Vector2(current.x - sight, current.y - 1);
        Collider2D[] colliders = Physics2D.OverlapAreaAll(current, end);
        foreach(var c in colliders)
        {
            if(c.GetComponent<LegsController>() != null)
            {
                // Vertical velocity is set to zero along with the walk speed.
                rigidBody.velocity = new Vector2(-speed, 0);
                anim.SetBool("IsWalking", true); 
                return;
            }
            if (c.GetComponent<BodyController>() != null)
            {
                rigidBody.velocity = new Vector2(-speed, 0);
                anim.SetBool("IsWalking", true);
                return;
            }
        }
        anim.SetBool("IsWalking", false);
        rigidBody.velocity = Vector2.zero;
    }
}
