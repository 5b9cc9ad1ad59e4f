using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pairs an input action with the event raised for it; generic so axis and key entries share one
/// shape.
/// </summary>
public class InputEntry<A, E> {
  /// <summary> Action triggering event </summary>
  public A Action;
  /// <summary> Event to invoke when action is performed </summary>
  public E Event;
}

/// <summary>
/// Concrete, serializable closed type so axis entries appear in the Inspector.
/// </summary>
[System.Serializable]
public class AxisInputEntry : InputEntry<AxisAction, AxisInputEvent> { }
