/*
 * Key asset that reads true on every frame its key is held.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Input Actions/Key", order = 2)]
public class KeyAction : KeyCodeAction
{
    protected override bool ReadKeyCodeInput(KeyCode keyCode)
    {
        return Input.GetKey(keyCode);
    }
}
