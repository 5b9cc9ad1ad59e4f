/*
 * A pickup: when a collider on an object with PlayerHealth, or under one, enters its trigger, it
 * adds amount to that health and destroys itself.
 */
using UnityEngine;

public class HealthGiver : MonoBehaviour
{
    [SerializeField] private float amount;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerHealth health = collision.GetComponentInParent<PlayerHealth>();
        if(health != null)
        {
            health.IncreaseHealth(amount);
            Destroy(this.gameObject);
        }
    }
}
