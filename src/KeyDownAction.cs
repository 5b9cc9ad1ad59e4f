/*
 * Key asset that reads true only on the frame its key goes down.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Input Actions/Key Down", order = 0)]
public class KeyDownAction : KeyCodeAction
{
    protected override bool ReadKeyCodeInput(KeyCode keyCode)
    {
        return Input.GetKeyDown(keyCode);
    }
}
