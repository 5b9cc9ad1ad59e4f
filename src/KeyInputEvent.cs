/*
 * A serializable UnityEvent carrying a key asset, so that listeners can be wired up in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class KeyInputEvent : UnityEvent<KeyCodeAction>
{
}
