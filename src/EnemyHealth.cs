/*
 * Takes damage from any colliding object with a Damage component whose team differs, or when
 * either team is unset. At or below zero health, it destroys toDestroyOnDead, which Reset points
 * at this object.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField] private float health;
    [SerializeField] private Team team;
    [SerializeField] private GameObject toDestroyOnDead;

    private void Reset()
    {
        toDestroyOnDead = this.gameObject;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Damage damage = collision.gameObject.GetComponent<Damage>();
        if (damage != null)
        {
            // A hit is ignored only when both teams are set and are the same.
            if (team == null || damage.Team == null || team != damage.Team)
            {
                health -= damage.Value;
                if (health <= 0 && toDestroyOnDead != null)
                {
                    Destroy(toDestroyOnDead);
                }
            }
        }
    }
}
