/*
 * Describes one world segment: its size drives placement by WorldBuilder and the outline drawn in
 * the editor, and four optional boundary colliders can be switched on or off. Context menu
 * commands find the walls among child colliders by exact name and move them to the Default layer.
 * Reset makes the chunk's own collider a trigger so it can be detected without blocking movement.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]
public class WorldChunk : MonoBehaviour {

  public enum SensorPosition {
    Left,
    Right,
    Top,
    Bottom
  }

  [SerializeField]
  Vector2 size;

  [SerializeField]
  SensorPosition edgeSensorPosition;

  [SerializeField]
  BoxCollider2D leftWall;

  [SerializeField]
  BoxCollider2D rightWall;

  [SerializeField]
  BoxCollider2D topWall;

  [SerializeField]
  BoxCollider2D bottomWall;

  public Vector2 Size { get { return size; } }

  void Reset() {
    BoxCollider2D collider = GetComponent<BoxCollider2D>();
    collider.isTrigger = true;
  }

  void ActivateWall(BoxCollider2D wall, bool isActive) {
    // A missing wall is skipped, so a chunk without some walls can still be asked to toggle them.
    if (wall != null) {
      wall.gameObject.SetActive(isActive);
    }
  }

  public void ActivateLeftWall(bool isActive) {
    ActivateWall(leftWall, isActive);
  }

  public void ActivateRightWall(bool isActive) {
    ActivateWall(rightWall, isActive);
  }

  public void ActivateTopWall(bool isActive) {
    ActivateWall(topWall, isActive);
  }

  public void ActivateBottomWall(bool isActive) {
    ActivateWall(bottomWall, isActive);
  }

  public void OnDrawGizmos() {
    // Corners in local space around the pivot. Example: size (10, 4) gives plus or minus 5 by plus
    // or minus 2; TransformPoint then applies position, rotation and scale.
    Vector2 FrontBottomLeft = new Vector2(-size.x * .5f, -size.y * .5f);
    Vector2 FrontBottomRight = new Vector2(size.x * .5f, -size.y * .5f);
    Vector2 FrontTopRight = new Vector2(size.x * .5f, size.y * .5f);
    Vector2 FrontTopLeft = new Vector2(-size.x * .5f, size.y * .5f);

    FrontBottomLeft = transform.TransformPoint(FrontBottomLeft);
    FrontBottomRight = transform.TransformPoint(FrontBottomRight);
    FrontTopRight = transform.TransformPoint(FrontTopRight);
    FrontTopLeft = transform.TransformPoint(FrontTopLeft);

    Gizmos.DrawLine(FrontBottomLeft, FrontBottomRight);
    Gizmos.DrawLine(FrontBottomRight, FrontTopRight);
    Gizmos.DrawLine(FrontTopRight, FrontTopLeft);
    Gizmos.DrawLine(FrontTopLeft, FrontBottomLeft);
  }

  [ContextMenu("Get Walls")]
  public void GetWalls() {
    // Without includeInactive only active objects are searched, so a disabled wall child is not
    // found; a name with no match leaves that field null.
    var colliders = GetComponentsInChildren<BoxCollider2D>();
    leftWall = colliders.FirstOrDefault(x => x.name == "LeftWall");
    rightWall = colliders.FirstOrDefault(x => x.name == "RightWall");
    topWall = colliders.FirstOrDefault(x => x.name == "TopWall");
    bottomWall = colliders.FirstOrDefault(x => x.name == "BottomWall");
  }

  [ContextMenu("Set Walls to Default")]
  public void SetWallsToDefault() {
    // Walls left unassigned are skipped.
    if (leftWall != null)
      leftWall.gameObject.layer = LayerMask.NameToLayer("Default");
    if (rightWall != null)
      rightWall.gameObject.layer = LayerMask.NameToLayer("Default");
    if (topWall != null)
      topWall.gameObject.layer = LayerMask.NameToLayer("Default");
    if (bottomWall != null)
      bottomWall.gameObject.layer = LayerMask.NameToLayer("Default");
  }
}
