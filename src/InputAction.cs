/*
 * Abstract asset base for input readers; ReadInput returns the current value as T.
 */
using UnityEngine;

public abstract class InputAction<T> : ScriptableObject
{
    public abstract T ReadInput();
}
