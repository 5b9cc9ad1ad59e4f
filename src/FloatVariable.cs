/*
 * Shared float variable asset, created from the Variable/Float asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Float")]
public class FloatVariable : Variable<float> { }
