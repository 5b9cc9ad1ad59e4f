/*
 * Sizes its box trigger to the orthographic camera's view and raises TargetExitedBounds when a
 * collider of a listed rigidbody leaves it. Reset fills in a camera and the trigger, and Start
 * sizes the trigger once.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]
public class CameraBounds : MonoBehaviour
{
    [SerializeField] private Camera gameCamera;
    [SerializeField] private BoxCollider2D cameraTrigger;
    [SerializeField] private Rigidbody2D[] targets;

    public event System.Action<Rigidbody2D> TargetExitedBounds;

    private void Reset()
    {
        gameCamera = FindObjectOfType<Camera>();
        cameraTrigger = GetComponent<BoxCollider2D>();
    }

    void Start()
    {
        RefreshBounds();
    }

    private void RefreshBounds()
    {
        // Resize the trigger to match the camera view
        float size = gameCamera.orthographicSize * 2.0f;
        Vector2 cameraSize = new Vector2(size * gameCamera.aspect, size);
        cameraTrigger.size = cameraSize;
        cameraTrigger.offset = Vector2.zero;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // A rigidbody listed twice in targets raises the event twice for one exit.
        for (int i = 0; i < targets.Length; i++)
        {
            if(collision.attachedRigidbody == targets[i])
            {
                if (TargetExitedBounds != null)
                {
                    TargetExitedBounds(collision.attachedRigidbody);
                }
            }
        }
    }
}
