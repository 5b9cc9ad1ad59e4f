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

    /// <summary>
    /// Reads the named Input Manager axes. AxisValues keeps the last reading for listeners such as
    /// BodyController.
    /// </summary>
    public override Vector2 ReadInput()
    {
        float horizontal = Input.GetAxis(this.horizontal);
        float vertical = Input.GetAxis(this.vertical);

        AxisValues = new Vector2(horizontal, vertical);
        return AxisValues;
    }
}
