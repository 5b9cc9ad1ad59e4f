/*
 * Base for key assets. OnEnable resolves the key once, optionally moving it to another entry of
 * the KeyCode list, and ReadInput passes that key to the subclass's check.
 */
using System;
using UnityEngine;

public abstract class KeyCodeAction : InputAction<bool>
{
    [SerializeField] private KeyCode keyCode;
    [SerializeField] private int shiftAmount = 16;
    [SerializeField] private bool applyWinOSXShift = false;
    [SerializeField] private bool isWindowDefault = false;

    private KeyCode runtimeKeyCode;
    /// <summary>
    /// Static and filled once, so all instances share the ordered list of KeyCode values.
    /// </summary>
    private static Array keyValues;

    void OnEnable()
    {
        if (keyValues == null)
        {
            keyValues = Enum.GetValues(typeof(KeyCode));
        }

        runtimeKeyCode = EnsureShiftedCodeIfRequired(keyCode);
    }

    protected abstract bool ReadKeyCodeInput(KeyCode keyCode);

    public override bool ReadInput()
    {
        return ReadKeyCodeInput(runtimeKeyCode);
    }

    private KeyCode EnsureShiftedCodeIfRequired(KeyCode keyCode)
    {
        KeyCode modifiedKeyCode = keyCode;
        if (applyWinOSXShift)
        {
            // The shift moves by position in the value list, not by numeric value; key index 100
            // with shiftAmount 16 becomes the entry at index 116.
            int index = Array.IndexOf(keyValues, keyCode);
            // Without isWindowDefault, the index stays unchanged and the original key is returned.
            if(isWindowDefault)
            {
                index = index + shiftAmount;
            }
            modifiedKeyCode = (KeyCode)keyValues.GetValue(index);
        }
        return modifiedKeyCode;
    }
}
