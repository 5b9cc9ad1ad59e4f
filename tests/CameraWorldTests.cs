/*
 * Builds small scenes in code inside Host.Play, sets script fields by name through Host.Set before
 * the first frame, then steps frames with Host.Frame or Host.Frames and checks the results against
 * numbers the tests choose: the camera's point between players, the size and exit reports of the
 * camera's bounds box, the chunks a moving streaming world spawns and reuses, and the layers and
 * activity of a chunk's walls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>On scenes of their own: the cameras, camera bounds and a streaming world.</summary>
public class CameraWorldTests : Play
{
    [Fact]
    public void CameraMiddleCentresOnTheLeftmostAndRightmostPlayers()
    {
        Transform camera = null;
        Host.Play(() =>
        {
            Ground();
            Spawn<LegsController>(Scenes.Legs(), 2f, 0.5f);
            Spawn<LegsController>(Scenes.Legs(), 3f, 0.5f);
            Spawn<BodyController>(Scenes.Body(), 10f, 0.45f);
            // After one frame the camera is expected at x 6, midway between the leftmost player at
            // 2 and the rightmost at 10; the legs at 3 lie inside that span and must not shift the
            // midpoint.
            camera = Host.Set(new GameObject("Camera", typeof(Camera), typeof(CameraMiddle)).GetComponent<CameraMiddle>(), "cameraSpeed", 50f).transform;
        });
        Host.Frame();
        Assert.Equal(6f, camera.position.x);
    }

    [Fact]
    public void CameraBoundsMatchTheViewAndReportListedTargetsThatLeaveIt()
    {
        CameraBounds bounds = null;
        Rigidbody2D listed = null, unlisted = null;
        Host.Play(() =>
        {
            var camera = new GameObject("Camera", typeof(Camera));
            camera.GetComponent<Camera>().aspect = 2f;
            bounds = camera.AddComponent<CameraBounds>();
            // The physics stub leaves trigger boxes out of PushOut and out of its solid set, so
            // the boxes moving through this one are reported to it rather than pushed.
            bounds.GetComponent<BoxCollider2D>().isTrigger = true;
            listed = Scenes.Box("Listed", new Vector2(0f, 2f), new Vector2(1f, 1f), typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            unlisted = Scenes.Box("Unlisted", new Vector2(0f, -2f), new Vector2(1f, 1f), typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            // Only the upper box is a target, so only it may appear in the exit reports, although
            // both leave the view.
            Host.Set(bounds, "targets", new[] { listed });
        });
        var exited = new List<Rigidbody2D>();
        // Subscribed before any frame is stepped, so no report raised during the frames below is
        // missed.
        bounds.TargetExitedBounds += exited.Add;
        Host.Frame();
        // Expected 20 by 10 after one frame: width twice the height, as the aspect of 2 set above.
        Assert.Equal(new Vector2(20f, 10f), bounds.GetComponent<BoxCollider2D>().size);
        foreach (var body in new[] { listed, unlisted })
        {
            body.gravityScale = 0f;
            // Both boxes then slide right at 20 along x without falling; after 40 frames both have
            // left the view, yet the listed one alone must have been reported, once.
            body.velocity = new Vector2(20f, 0f);
        }
        Host.Frames(40);
        Assert.Equal(new[] { listed }, exited);
    }

    [Fact]
    public void StreamingWorldSpawnsChunksEnteringTheViewAndPoolsAndRecyclesThoseLeavingIt()
    {
        Transform camera = null;
        Host.Play(() =>
        {
            camera = new GameObject("Camera", typeof(Camera), typeof(CameraMover)).transform;
            Host.Set(camera.GetComponent<CameraMover>(), "speed", 20f);
            var world = new GameObject("World", typeof(Rigidbody2D), typeof(WorldBuilder));
            world.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // Parented to the camera, the world travels with it, as the Transform stub adds the
            // parent's position; being kinematic it gets no gravity in Step and is never pushed
            // out.
            world.transform.SetParent(camera);
            var prefab = Scenes.Chunk("Chunk");
            Host.Prefab(prefab.gameObject);
            Host.Set(world.GetComponent<WorldBuilder>(), "chunkPrefabs", new[] { prefab }, "direction", Vector2.right, "maxNewInstances", 2);
            Scenes.Chunk("First");
        });
        var instances = new HashSet<WorldChunk>();
        var positions = new SortedSet<float>();
        for (int i = 0; i < 175; i++)
        {
            Host.Frame();
            instances.UnionWith(Object.FindObjectsOfType<WorldChunk>());
            positions.UnionWith(Object.FindObjectsOfType<WorldChunk>().Select(c => c.transform.position.x));
        }
        Assert.Equal(70f, camera.position.x, 2);
        // Six positions 20 apart are seen over the run, yet the next assert allows only four chunk
        // instances in all, so chunks leaving the view are reused at new positions.
        Assert.Equal(new[] { 0f, 20f, 40f, 60f, 80f, 100f }, positions);
        Assert.Equal(4, instances.Count);
        // With the camera at 70, nothing at x 40 or less may remain: chunks behind the view have
        // been pooled or moved ahead.
        Assert.All(Object.FindObjectsOfType<WorldChunk>(), c => Assert.True(c.transform.position.x > 40f));
    }

    [Fact]
    public void ChunkFindsItsWallsByNameAndPutsThemOnTheDefaultLayer()
    {
        WorldChunk chunk = null;
        Host.Play(() =>
        {
            chunk = new GameObject("Chunk", typeof(WorldChunk)).GetComponent<WorldChunk>();
            foreach (var name in new[] { "LeftWall", "RightWall", "TopWall", "BottomWall", "Floor" })
            {
                var part = new GameObject(name, typeof(BoxCollider2D));
                // NameToLayer gives 8 here, the index of WorldChunk in the LayerMask stub's table,
                // which is the 8 the Floor keeps below.
                part.layer = LayerMask.NameToLayer("WorldChunk");
                part.transform.SetParent(chunk.transform);
            }
            chunk.GetWalls();
            chunk.SetWallsToDefault();
        });
        // Tree order lists the chunk object before its children, so Skip(1) drops a collider on
        // the chunk itself and leaves the five parts in creation order.
        var parts = chunk.GetComponentsInChildren<BoxCollider2D>().Skip(1).Select(b => b.gameObject).ToArray();
        Assert.Equal(new[] { 0, 0, 0, 0, 8 }, parts.Select(p => p.layer));
        // parts was gathered while every part was active; asked again now, GetComponentsInChildren
        // would miss the hidden walls, since the stub's Tree stops at inactive objects.
        chunk.ActivateTopWall(false);
        chunk.ActivateBottomWall(false);
        Assert.Equal(new[] { true, true, false, false, true }, parts.Select(p => p.activeSelf));
    }
}
