/*
 * Scrolls the assigned camera at a constant direction times speed, in units per second in its x
 * and y plane, and keeps its depth unchanged.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    [SerializeField] private Camera gameCamera;
    [SerializeField] private Vector2 direction = Vector2.right;
    [SerializeField] private float speed = 1.0f;

    private void Reset()
    {
        gameCamera = FindObjectOfType<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 position = gameCamera.transform.position;
        // Depth is saved first because converting the position to a Vector2 drops z.
        float z = gameCamera.transform.position.z;
        position += direction * speed * Time.deltaTime;

        gameCamera.transform.position = new Vector3(position.x, position.y, z);
    }
}
