/*
 * Empty asset whose identity marks a team; PlayerHealth compares instances to skip same-team
 * damage.
 */
using UnityEngine;

[CreateAssetMenu]
public class Team : ScriptableObject {

}
