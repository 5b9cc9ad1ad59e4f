/*
 * Lays world chunks end to end along direction, either all at once in Awake or streamed as chunks
 * pass through a camera-sized trigger on this object. In streaming mode, a chunk entering the
 * trigger gets a neighbour spawned after it, and a chunk leaving is deactivated and pooled; once
 * the pool holds maxNewInstances chunks, new neighbours are drawn at random from it instead of
 * instantiated. Preallocation walls off both ends and stretches yKillCollision under the whole
 * row. Application.isPlaying checks skip play-only work in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]
public class WorldBuilder : MonoBehaviour {

  [SerializeField]
  WorldChunk[] chunkPrefabs;

  [SerializeField]
  Vector2 direction;

  [SerializeField]
  [FormerlySerializedAs("maxInstancesBeforeRecycle")]
  int maxNewInstances = 10;

  [SerializeField]
  bool preallocateWorld;

  [SerializeField]
  WorldChunk firstChunkOfPreallocatedWorld;

  [SerializeField]
  Camera gameCamera;

  [SerializeField]
  BoxCollider2D trigger;

  [SerializeField]
  [FormerlySerializedAs("yKillTrigger")]
  BoxCollider2D yKillCollision;

  /// <summary>
  /// Inactive chunks waiting for reuse; filled by OnTriggerExit2D and drained by SpawnNextChunk.
  /// </summary>
  List<WorldChunk> chunkPool = new List<WorldChunk>();

  /// <summary>
  /// Recomputed on each exit, so it turns off again if the pool falls below maxNewInstances.
  /// </summary>
  bool startRecycling;

  void Reset() {
    gameCamera = FindObjectOfType<Camera>();
    trigger = GetComponent<BoxCollider2D>();
    // A trigger lets chunks pass through and raise enter and exit events instead of colliding.
    trigger.isTrigger = true;
  }

  void Awake() {
    if (!Application.isPlaying)
      return;

    if (preallocateWorld) {
      var currentChunk = firstChunkOfPreallocatedWorld;
      if (currentChunk == null)
        currentChunk = Instantiate(chunkPrefabs[Random.Range(0, chunkPrefabs.Length)]);

      var firstChunk = currentChunk;
      Vector2 firstPosition = currentChunk.transform.position;
      Vector2 lastPosition = firstPosition;
      currentChunk.ActivateLeftWall(true);
      // Spawns maxNewInstances chunks after the first, giving maxNewInstances + 1 in all; only the
      // last gets its right wall turned on.
      for (int i = 0; i < maxNewInstances; i++) {
        currentChunk = SpawnNextChunk(currentChunk);
        if (i == maxNewInstances - 1) {
          currentChunk.ActivateRightWall(true);
          lastPosition = currentChunk.transform.position;
        }
      }

      // setup y kill trigger
      Vector3 yKillPos = yKillCollision.transform.position;
      // Distance between first and last chunk centres. Example: chunks 10 wide along x with
      // maxNewInstances 10 give width 100, so the kill box is centred 50 right of this object and
      // made 110 wide.
      float width = (lastPosition - firstPosition).magnitude;
      yKillPos.x = transform.position.x + width * .5f;
      yKillCollision.transform.position = yKillPos;
      Vector2 killSize = yKillCollision.size;
      killSize.x = width + firstChunk.Size.x;
      yKillCollision.size = killSize;
    }
  }

  void Start() {
    RefreshTriggerBounds();
  }

  void RefreshTriggerBounds() {
    // orthographicSize is half the view height. Example: size 5 and aspect 16:9 give a trigger
    // about 17.78 by 10, matching the visible area.
    float cameraHeight = gameCamera.orthographicSize * 2f;
    Vector2 cameraSize = new Vector2(cameraHeight * gameCamera.aspect, cameraHeight);
    trigger.size = cameraSize;
    trigger.offset = Vector2.zero;
  }

  void OnTriggerEnter2D(Collider2D collision) {
    if (!Application.isPlaying || preallocateWorld)
      return;

    var chunk = collision.gameObject.GetComponent<WorldChunk>();
    SpawnNextChunk(chunk);
  }

  WorldChunk SpawnNextChunk(WorldChunk currentChunk) {
    WorldChunk nextChunk;
    if (startRecycling) {
      // The chosen chunk is removed from the pool so it is not handed out twice.
      int index = Random.Range(0, chunkPool.Count);
      nextChunk = chunkPool[index];
      chunkPool.RemoveAt(index);
    } else {
      nextChunk = Instantiate(chunkPrefabs[Random.Range(0, chunkPrefabs.Length)]);
    }

    // Reactivates chunks taken from the pool, which OnTriggerExit2D switched off.
    nextChunk.gameObject.SetActive(true);

    // Centres sit half of each size apart. Example: sizes (10, 4) and (6, 4) with direction (1, 0)
    // give offset (8, 0), so the new chunk's left edge meets the old one's right edge.
    Vector2 sizeTotal = (currentChunk.Size + nextChunk.Size) * .5f;
    sizeTotal = Vector2.Scale(sizeTotal, direction);

    Vector2 lastPosition = currentChunk.transform.position;
    Vector2 nextPosition = lastPosition + sizeTotal;
    nextChunk.transform.position = nextPosition;

    return nextChunk;
  }

  void OnTriggerExit2D(Collider2D collision) {
    if (!Application.isPlaying || preallocateWorld)
      return;

    var chunk = collision.gameObject.GetComponent<WorldChunk>();
    // The chunk is hidden and kept for reuse rather than destroyed.
    chunk.gameObject.SetActive(false);
    chunkPool.Add(chunk);

    startRecycling = chunkPool.Count >= maxNewInstances;
  }
}
