/*
 * Shared bool variable asset, created from the Variable/Bool asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Bool")]
public class BoolVariable : Variable<bool> { }
