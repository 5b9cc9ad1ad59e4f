/*
 * Serializable UnityEvent carrying an AxisAction, so axis listeners can be wired in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AxisInputEvent : UnityEvent<AxisAction> { }
