using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's assets, prefabs and two scenes, built in code as the engine's asset, prefab and scene
/// files would build them (those files are not part of the project). Sprites are blank.
/// </summary>
public static class Scenes
{
    public static Team Players, Enemies;
    public static IntVariable PlayersCount, Score;
    public static FloatVariable LegsHealth, BodyHealth, MaxHealth;
    public static BoolVariable LegsPlaying, BodyPlaying;

    static readonly int PlayerLayer = LayerMask.NameToLayer("Player");

    public static void Register()
    {
        Players = Host.Asset<Team>("Players");
        Enemies = Host.Asset<Team>("Enemies");
        PlayersCount = Host.Asset<IntVariable>("PlayersCount", "value", 2);
        Score = Host.Asset<IntVariable>("Score");
        MaxHealth = Host.Asset<FloatVariable>("MaxHealth", "value", 100f);
        LegsHealth = Host.Asset<FloatVariable>("LegsHealth", "value", 100f);
        BodyHealth = Host.Asset<FloatVariable>("BodyHealth", "value", 100f);
        LegsPlaying = Host.Asset<BoolVariable>("LegsPlaying");
        BodyPlaying = Host.Asset<BoolVariable>("BodyPlaying");
        Host.AddScene("Menu", Menu);
        Host.AddScene("Level", Level);
    }

    static void Menu()
    {
        foreach (var (name, count) in new[] { ("Play 1", 1), ("Play 2", 2) })
        {
            var play = new GameObject(name, typeof(Button), typeof(UIPlayButton), typeof(UILoadSceneButton));
            Host.Set(play.GetComponent<UIPlayButton>(), "playersCount", PlayersCount, "desiredPlayersCount", count);
            Host.Set(play.GetComponent<UILoadSceneButton>(), "scene", "Level");
        }
        new GameObject("Quit", typeof(Button), typeof(UIQuitButton));
        var music = new GameObject("Music", typeof(PersistentMusic));
        Host.Set(music.GetComponent<PersistentMusic>(), "music", music.GetComponent<AudioSource>());
    }

    static void Level()
    {
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraFollowTheLeader));
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Host.Set(camera.GetComponent<CameraFollowTheLeader>(), "cameraSpeed", 5f, "cameraOffset", 3f);

        var kill = Box("KillStrip", new Vector2(0f, -8f), new Vector2(1f, 1f), typeof(Damage));
        kill.GetComponent<Damage>().Value = 1000f;
        var world = new GameObject("World", typeof(WorldBuilder));
        Host.Set(world.GetComponent<WorldBuilder>(), "chunkPrefabs", new[] { Prefab(Chunk("Flat", 0f, 20f)), Prefab(Chunk("Pit", -6f, 8f, 6f, 8f)) },
            "direction", Vector2.right, "maxNewInstances", 4, "preallocateWorld", true,
            "firstChunkOfPreallocatedWorld", Chunk("Start", 0f, 20f), "yKillCollision", kill.GetComponent<BoxCollider2D>());

        Spawner("Legs Slot", new Vector2(0f, -3.4f), 0, Legs());
        Spawner("Body Slot", new Vector2(0f, 0f), 1, Body());

        Enemy(new Vector2(-8f, -3.5f));
        Host.Set(Box("Aries", new Vector2(8f, -3.5f), new Vector2(1f, 1f), typeof(Rigidbody2D), typeof(Animator), typeof(Aries)).GetComponent<Aries>(),
            "sight", 6f, "speed", 2f);
        Host.Set(Box("Turret", new Vector2(15f, -3.5f), new Vector2(1f, 1f), typeof(ShootOnSight)).GetComponent<ShootOnSight>(),
            "sight", 10f, "BulletType", Bullet(Enemies, -1f, 10f), "cannonMouth", new Vector3(-1f, 0f), "pulseFrequency", 1f);
        var platform = Box("Floating Platform", new Vector2(4f, -1.5f), new Vector2(2f, 0.3f), typeof(FloatingMovement));
        platform.tag = "Platform";
        Host.Set(platform.GetComponent<FloatingMovement>(), "distance", new Vector3(0f, 1f), "speed", 2f);
        var health = Box("Health", new Vector2(-4f, -3.7f), new Vector2(0.5f, 0.5f), typeof(HealthGiver));
        health.GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Set(health.GetComponent<HealthGiver>(), "amount", 30f);

        var game = new GameObject("Game", typeof(SceneReloaderOnGameOver), typeof(GamePause));
        Host.Set(game.GetComponent<SceneReloaderOnGameOver>(), "playerHealthVariables", new[] { LegsHealth, BodyHealth });
        foreach (var (name, current, playing) in new[] { ("Legs UI", LegsHealth, LegsPlaying), ("Body UI", BodyHealth, BodyPlaying) })
        {
            var ui = new GameObject(name, typeof(UIBar), typeof(UIPlayer));
            Host.Set(ui.GetComponent<UIBar>(), "current", current, "max", MaxHealth);
            Host.Set(ui.GetComponent<UIPlayer>(), "isPlaying", playing);
        }
        var score = new GameObject("Score", typeof(Text), typeof(UIScore));
        Host.Set(score.GetComponent<UIScore>(), "score", Score, "text", score.GetComponent<Text>());
        var panel = new GameObject("Pause Panel", typeof(RectTransform), typeof(UIPauseMenu));
        var back = new GameObject("Back", typeof(Button));
        back.transform.SetParent(panel.transform);
        Host.Set(panel.GetComponent<UIPauseMenu>(), "backToGameButton", back.GetComponent<Button>());
        panel.SetActive(false);
        Host.Set(game.GetComponent<GamePause>(), "pausePanel", panel.GetComponent<RectTransform>());
        new GameObject("Pause", typeof(Button)).GetComponent<Button>().onClick.AddListener(game.GetComponent<GamePause>().Pause);
    }

    /// <summary>An object with a box collider of the given size.</summary>
    public static GameObject Box(string name, Vector2 position, Vector2 size, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = position;
        (go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>()).size = size;
        var body = go.GetComponent<Rigidbody2D>();
        if (body != null) body.gravityScale = 3f;
        return go;
    }

    static WorldChunk Prefab(WorldChunk chunk)
    {
        Host.Prefab(chunk.gameObject);
        return chunk;
    }

    /// <summary>A 20 x 10 chunk with ground pieces (centre x, width) and walls, off by default.</summary>
    public static WorldChunk Chunk(string name, params float[] ground)
    {
        var chunk = Host.Set(new GameObject(name, typeof(WorldChunk)).GetComponent<WorldChunk>(), "size", new Vector2(20f, 10f));
        chunk.gameObject.layer = LayerMask.NameToLayer("WorldChunk");
        chunk.GetComponent<BoxCollider2D>().size = chunk.Size;
        for (int i = 0; i < ground.Length; i += 2)
            Part(chunk, "Ground", new Vector2(ground[i], -4.5f), new Vector2(ground[i + 1], 1f)).tag = "Platform";
        Part(chunk, "LeftWall", new Vector2(-10f, 0f), new Vector2(1f, 10f));
        Part(chunk, "RightWall", new Vector2(10f, 0f), new Vector2(1f, 10f));
        chunk.GetWalls();
        chunk.ActivateLeftWall(false);
        chunk.ActivateRightWall(false);
        return chunk;
    }

    static GameObject Part(WorldChunk chunk, string name, Vector2 position, Vector2 size)
    {
        var part = Box(name, position, size);
        part.transform.SetParent(chunk.transform);
        return part;
    }

    static void Spawner(string name, Vector2 position, int index, GameObject prefab)
    {
        var slot = new GameObject(name, typeof(PlayerSpawner));
        slot.transform.position = position;
        Host.Set(slot.GetComponent<PlayerSpawner>(), "prefab", prefab, "playerIndex", index, "playersCount", PlayersCount);
    }

    static T Key<T>(KeyCode key) where T : KeyCodeAction => Host.Asset<T>(typeof(T).Name + " " + key, "keyCode", key);

    /// <summary>A PlayerInput whose axis entry and key entries call the given setters.</summary>
    public static void Controls(GameObject go, AxisAction axis, UnityAction<AxisAction> onAxis, params (KeyCodeAction action, UnityAction call)[] keys)
    {
        var axisEntry = new AxisInputEntry { Action = axis, Event = new AxisInputEvent() };
        axisEntry.Event.AddListener(onAxis);
        var keyEntries = Array.ConvertAll(keys, k => new KeyInputEntry { Action = k.action, Event = new KeyInputEvent() });
        for (int i = 0; i < keys.Length; i++) keyEntries[i].Event.AddVoidListener(keys[i].call);
        Host.Set(go.AddComponent<PlayerInput>(), "axisEntries", new[] { axisEntry }, "keyEntries", keyEntries);
    }

    /// <summary>Legs prefab: the Horizontal axis walks, W jumps.</summary>
    public static GameObject Legs()
    {
        var go = Box("Legs", Vector2.zero, new Vector2(1f, 1f), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(LegsController), typeof(PlayerHealth));
        go.layer = PlayerLayer;
        var legs = go.GetComponent<LegsController>();
        legs.Speed = 5f;
        legs.JumpForce = 50f;
        legs.MaxJumpTime = 0.2f;
        legs.headlessMultiplier = 1.5f;
        Host.Set(go.GetComponent<PlayerHealth>(), "health", LegsHealth, "isPlaying", LegsPlaying, "team", Players);
        Controls(go, Host.Asset<AxisAction>("Legs Axis"), legs.SetInputAxis,
            (Key<KeyDownAction>(KeyCode.W), legs.SetInputJumpDown), (Key<KeyAction>(KeyCode.W), legs.SetInputJump));
        return Host.Prefab(go);
    }

    /// <summary>Body prefab: the Horizontal2 axis steers, UpArrow jumps down or jumps, Space shoots.</summary>
    public static GameObject Body()
    {
        var go = Box("Body", Vector2.zero, new Vector2(0.9f, 0.9f), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(BodyController), typeof(PlayerHealth));
        go.layer = PlayerLayer;
        var body = go.GetComponent<BodyController>();
        body.GunCooldown = 0.3f;
        body.AirSpeed = 4f;
        body.JumpForce = 50f;
        body.MaxJumpTime = 0.2f;
        body.BulletType = Bullet(Players, 1f, 25f);
        Host.Set(go.GetComponent<PlayerHealth>(), "health", BodyHealth, "isPlaying", BodyPlaying, "team", Players);
        Controls(go, Host.Asset<AxisAction>("Body Axis", "horizontal", "Horizontal2", "vertical", "Vertical2"), body.SetInputAxis,
            (Key<KeyDownAction>(KeyCode.UpArrow), body.SetInputJumpDown), (Key<KeyAction>(KeyCode.UpArrow), body.SetInputJump),
            (Key<KeyDownAction>(KeyCode.Space), body.SetInputFireDown));
        return Host.Prefab(go);
    }

    public static GameObject Bullet(Team team, float direction, float damage)
    {
        var go = Box("Bullet", Vector2.zero, new Vector2(0.3f, 0.3f), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BulletBehaviour), typeof(Damage));
        go.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var bullet = go.GetComponent<BulletBehaviour>();
        bullet.Direction = direction;
        bullet.Speed = 15f;
        go.GetComponent<Damage>().Team = team;
        go.GetComponent<Damage>().Value = damage;
        return Host.Prefab(go);
    }

    /// <summary>An enemy whose animator runs Idle, Chase and Attack; it spots players within 5.5.</summary>
    public static GameObject Enemy(Vector2 position)
    {
        var go = Box("Enemy", position, new Vector2(1f, 1f), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyAI), typeof(EnemyHealth), typeof(Damage), typeof(Actor));
        var controller = Host.Asset<AnimatorController>("Enemy");
        int idle = controller.AddState("Idle", Host.Asset<EnemyIdle>("Idle", "DetectionRadius", 5.5f, "DetectionLayerMask", (LayerMask)(1 << PlayerLayer)));
        int chase = controller.AddState("Chase", Host.Asset<EnemyChase>("Chase"));
        int attack = controller.AddState("Attack", Host.Asset<EnemyAttack>("Attack"));
        controller.AddTransition(idle, chase, "TargetIsVisible", true);
        controller.AddTransition(chase, idle, "TargetIsVisible", false);
        controller.AddTransition(chase, attack, "TargetIsNear", true);
        controller.AddTransition(attack, chase, "TargetIsNear", false);
        go.GetComponent<Animator>().controller = controller;
        Host.Set(go.GetComponent<EnemyHealth>(), "health", 50f, "team", Enemies);
        go.GetComponent<Damage>().Team = Enemies;
        go.GetComponent<Damage>().Value = 20f;
        return go;
    }
}
