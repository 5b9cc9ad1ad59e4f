using UnityEngine;

/// <summary>
/// Carried by whatever hurts on contact (bullets, enemies, the world's kill strip). PlayerHealth and
/// EnemyHealth subtract Value unless both teams are set and equal; a null Team hurts every side.
/// </summary>
public class Damage : MonoBehaviour
{
    public Team Team;
    public float Value;
}
