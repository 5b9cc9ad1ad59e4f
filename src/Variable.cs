/*
 * Generic asset holding a serialized default and a separate runtime value, so play-time writes
 * leave the stored default alone. Assigning Value raises ValueChanged with the old and new values
 * only when IsValueEqual says they differ; OnEnable and RestoreToSerializedValue reset the runtime
 * value without raising it.
 */
using UnityEngine;

public class Variable<T> : ScriptableObject {

  public delegate void ValueChangedHandler(T prev, T current);

  [SerializeField]
  protected T value;

  protected T runtimeValue;

  public event ValueChangedHandler ValueChanged;

  public T Value {
    get { return runtimeValue; }
    set {
      if (!IsValueEqual(value)) {
        T prev = runtimeValue;
        runtimeValue = value;
        if (ValueChanged != null)
          ValueChanged(prev, value);
      }
    }
  }

  public void RestoreToSerializedValue() {
    runtimeValue = value;
  }

  void OnEnable() {
    runtimeValue = value;
  }

  public virtual bool IsValueEqual(T other) {
    return runtimeValue.Equals(other);
  }

  public virtual void Copy(Variable<T> other) {
    // Copies both the default and the runtime value, without raising ValueChanged.
    value = other.value;
    runtimeValue = other.runtimeValue;
  }
}
