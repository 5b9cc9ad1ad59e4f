/*
 * Each LateUpdate eases the camera's x toward the rightmost legs or body, plus cameraOffset, while
 * y and z stay as they are.
 */
using UnityEngine;

public class CameraFollowTheLeader : MonoBehaviour
{
    private LegsController[] legsControllers;
    private BodyController[] bodyControllers;

    [SerializeField] private float cameraSpeed;
    [SerializeField] private float cameraOffset;

    void Start()
    {
        // The controllers are found only once, so ones created later are never followed.
        legsControllers = FindObjectsOfType<LegsController>();
        bodyControllers = FindObjectsOfType<BodyController>();
    }

    private float GetCameraX()
    {
        float x = float.NegativeInfinity;
        for (int i = 0; i < legsControllers.Length; i++)
        {
            // Destroyed controllers compare equal to null in Unity and are skipped.
            if(legsControllers[i] != null)
            {
                if(legsControllers[i].transform.position.x > x)
                {
                    x = legsControllers[i].transform.position.x;
                }
            }
        }
        for (int i = 0; i < bodyControllers.Length; i++)
        {
            if (bodyControllers[i] != null)
            {
                if (bodyControllers[i].transform.position.x > x)
                {
                    x = bodyControllers[i].transform.position.x;
                }
            }
        }
        return x;
    }

    void LateUpdate()
    {
        Vector3 cameraPosition = this.transform.position;
        cameraPosition.x = GetCameraX() + cameraOffset;
        // The blend factor is deltaTime times cameraSpeed; at speed 2 and 60 frames per second,
        // each frame closes about 3.3% of the remaining gap.
        this.transform.position = Vector3.Lerp(this.transform.position, cameraPosition, Time.deltaTime * cameraSpeed);
    }
}
