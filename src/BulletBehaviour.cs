/*
 * Moves a bullet horizontally at Speed in the sign of Direction every physics step, faces its
 * sprite that way, and destroys it on its first collision or after ten seconds.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    public float Direction;
    public float Speed;

    SpriteRenderer spriteRenderer;
    Rigidbody2D rigidBody;

    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 10.0f);
    }

    void FixedUpdate()
    {
        spriteRenderer.flipX = Direction < 0;
        rigidBody.velocity = Vector2.right * Direction * Speed;
    }
}
