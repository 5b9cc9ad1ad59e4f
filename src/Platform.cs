/*
 * Holds a MaxWalkX value set in the Inspector; its Start and Update are empty.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

  public float MaxWalkX;

  void Start() {

  }

  void Update() {

  }
}
