/*
 * Key asset that reads true only on the frame its key is released.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Input Actions/Key Up", order = 1)]
public class KeyUpAction : KeyCodeAction
{
    protected override bool ReadKeyCodeInput(KeyCode keyCode)
    {
        return Input.GetKeyUp(keyCode);
    }
}
