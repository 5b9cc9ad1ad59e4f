/*
 * Each LateUpdate eases the camera's x toward the midpoint between the leftmost and rightmost legs
 * and bodies, plus cameraOffset, while y and z stay as they are. The controllers are gathered only
 * once, in Start.
 */
using UnityEngine;

public class CameraMiddle : MonoBehaviour
{
    private LegsController[] legsControllers;
    private BodyController[] bodyControllers;

    [SerializeField] private float cameraSpeed;
    [SerializeField] private float cameraOffset;


    void Start()
    {
        legsControllers = FindObjectsOfType<LegsController>();
        bodyControllers = FindObjectsOfType<BodyController>();
    }

    private float GetCameraX()
    {
        float minX = float.PositiveInfinity;
        float maxX = float.NegativeInfinity;

        for (int i = 0; i < legsControllers.Length; i++)
        {
            if (legsControllers[i].transform.position.x > maxX)
            {
                maxX = legsControllers[i].transform.position.x;
            }
            if (legsControllers[i].transform.position.x < minX)
            {
                minX = legsControllers[i].transform.position.x;
            }
        }

        for (int i = 0; i < bodyControllers.Length; i++)
        {
             if (bodyControllers[i].transform.position.x > maxX)
             {
                 maxX = bodyControllers[i].transform.position.x;
             }
             if (bodyControllers[i].transform.position.x < minX)
             {
                 minX = bodyControllers[i].transform.position.x;
             }
        }

        // The midpoint lies halfway between the extremes; for a min of 2 and a max of 10, it is 2
        // + 8 × 0.5 = 6.
        return minX + (maxX - minX) * 0.5f;
    }

    void LateUpdate()
    {
        Vector3 cameraPosition = this.transform.position;
        cameraPosition.x = GetCameraX() + cameraOffset;
        // Lerp clamps its factor at 1, so a large deltaTime times cameraSpeed jumps straight to
        // the target instead of overshooting.
        this.transform.position = Vector3.Lerp(this.transform.position, cameraPosition, Time.deltaTime * cameraSpeed);
    }
}
