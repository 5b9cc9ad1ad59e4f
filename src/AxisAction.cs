/*
 * Reads the named horizontal and vertical input axes into one vector and caches it in AxisValues,
 * so other code can read it after ReadInput runs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Input Actions/Axis", order = 3)]
public class AxisAction : InputAction<Vector2>
{
    [SerializeField] private string horizontal = "Horizontal";
    [SerializeField] private string vertical = "Vertical";

    public Vector2 AxisValues
    {
        get; private set;
    }

    public override Vector2 ReadInput()
    {
        AxisValues = new Vector2(Input.GetAxis(horizontal), Input.GetAxis(vertical));
        return AxisValues;
    }
}
