/*
 * Moves the object back and forth around its start position along distance by a sine wave. Speed
 * is in radians per second, so one full cycle takes 2π / speed seconds.
 */
using UnityEngine;

public class FloatingMovement : MonoBehaviour
{
    [SerializeField] private Vector3 distance;

    [SerializeField] private float speed;

    private Vector3 startingPosition;
    float accumulator;

    void Start()
    {
        startingPosition = transform.position;
    }

    void Update()
    {
        accumulator += (Time.deltaTime * speed);
        float sine = Mathf.Sin(accumulator);
        transform.position = startingPosition + distance * sine;
    }
}
