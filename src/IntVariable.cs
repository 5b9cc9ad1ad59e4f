/*
 * Shared int variable asset, created from the Variable/Int asset menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Int")]
public class IntVariable : Variable<int> { }
