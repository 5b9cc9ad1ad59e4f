/*
 * Drives the example's Menu and Level scenes as a player would: a scene is started with
 * Host.Start, buttons are clicked by invoking their onClick, the legs are teleported or keys held,
 * and frames are stepped before each check. The tests read and write shared values on Scenes, such
 * as the player count, health and score, and Level sets the count before starting the scene.
 * Checks cover scene changes, pausing, UI updates, a single reload on death with the music kept,
 * enemy states, turret timing, a moving platform, the preallocated chunks and the camera's
 * following.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game through the example's Menu and Level, as a player meets them.</summary>
public class LevelTests : Play
{
    static void Level(int players)
    {
        Scenes.PlayersCount.Value = players;
        Host.Start("Level");
    }

    /// <summary>
    /// Host.Find gives null for a missing name, as the pause test shows, so clicking a button that
    /// isn't there fails with a null reference.
    /// </summary>
    static void Click(string name) => Host.Find(name).GetComponent<Button>().onClick.Invoke();

    static LegsController Legs => Object.FindObjectOfType<LegsController>();

    static void Teleport(Component c, float x, float y = -3.5f) => c.transform.position = new Vector3(x, y);

    [Fact]
    public void MenuPlaysWithOneOrTwoPlayersAndQuits()
    {
        // Play 1 should build the level with legs only and Play 2 add one body; the 40 frames give
        // the pending scene load time to run.
        foreach (var (button, bodies) in new[] { ("Play 1", 0), ("Play 2", 1) })
        {
            Host.Start("Menu");
            Click(button);
            Host.Frames(40);
            Assert.Equal("Level", SceneManager.GetActiveScene().name);
            Assert.Single(Object.FindObjectsOfType<LegsController>());
            Assert.Equal(bodies, Object.FindObjectsOfType<BodyController>().Length);
        }
        // After the loop the level is the two-player one, whose body is expected to be a child of
        // the legs.
        Assert.Same(Legs.transform, Object.FindObjectOfType<BodyController>().transform.parent);
        Host.Start("Menu");
        Click("Quit");
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void PauseStopsTimeUntilBackAndTheUiFollowsHealthScoreAndPlaying()
    {
        Level(1);
        Host.Frame();
        Click("Pause");
        var enemy = Object.FindObjectOfType<EnemyAI>().transform;
        var at = enemy.position;
        Host.Frames(5);
        Assert.Equal(0f, Time.timeScale);
        // With time scale 0, five frames must leave the enemy exactly where it was.
        Assert.Equal(at, enemy.position);
        Click("Back");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Host.Find("Pause Panel"));

        Scenes.LegsHealth.Value = 40f;
        // No frame runs between setting a shared value and reading the UI, so the bar and score
        // text must follow the value at once; 40 health shows as a fill of 0.4.
        Assert.Equal(0.4f, Host.Find("Legs UI").GetComponent<Image>().fillAmount);
        var score = Host.Find("Score").GetComponent<Text>();
        Assert.Equal(Scenes.Score.Value.ToString(), score.text);
        Scenes.Score.Value += 7;
        Assert.Equal(Scenes.Score.Value.ToString(), score.text);

        var legsUi = Host.Find("Legs UI");
        // A bullet placed 1.2 to the left of the legs, at their height, must within three frames
        // leave the Legs UI inactive; legsUi was looked up beforehand so the same object is
        // checked.
        Spawn<Damage>(Scenes.Bullet(Scenes.Enemies, 1f, 100f), Legs.transform.position.x - 1.2f, -3.5f);
        Host.Frames(3);
        Assert.False(legsUi.activeSelf);
    }

    [Fact]
    public void LevelReloadsOnceWhenAPlayerDiesAndTheMusicPlaysOn()
    {
        Host.Start("Menu");
        var music = Object.FindObjectOfType<AudioSource>();
        // Loading the Menu again only marks it pending, and the next Frame runs the load, so the
        // music found above must survive a Menu-to-Menu reload as well as the move into the Level.
        SceneManager.LoadScene("Menu");
        Host.Frame();
        Click("Play 1");
        Host.Frames(5);
        var enemies = new HashSet<EnemyAI>();
        // With the legs moved down to y -6.5, exactly two enemy instances may be seen over 100
        // frames, the first level's and the reloaded one's, so the level reloads once and legs
        // exist again at the end.
        Teleport(Legs, 0f, -6.5f);
        for (int i = 0; i < 100; i++)
        {
            Host.Frame();
            enemies.Add(Object.FindObjectOfType<EnemyAI>());
        }
        Assert.Equal(2, enemies.Count);
        Assert.NotNull(Legs);
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<AudioSource>()));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void EnemySpotsChasesAttacksAndGoesBackWhenThePlayerLeaves()
    {
        Level(1);
        var enemy = Object.FindObjectOfType<EnemyAI>();
        var states = new List<string>();
        void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Host.Frame();
                var state = enemy.GetComponent<Animator>().stateName;
                // Only changes are recorded, so states holds the sequence of distinct states, not
                // one entry per frame.
                if (states.LastOrDefault() != state) states.Add(state);
            }
        }
        Run(60);
        Assert.Equal(new[] { "Idle", "Chase", "Attack" }, states);
        // During the attack the sprite's green channel drops to 0.8; it is expected back at 1 once
        // the enemy is Idle again.
        Assert.Equal(0.8f, enemy.GetComponent<SpriteRenderer>().color.g);
        // At x 12 the legs are out of reach, and within five frames the enemy must fall back
        // through Chase to Idle.
        Teleport(Legs, 12f);
        Run(5);
        Assert.Equal(new[] { "Idle", "Chase", "Attack", "Chase", "Idle" }, states);

        Teleport(Legs, enemy.transform.position.x + 1.2f);
        Run(3);
        // Placed 1.2 right of the enemy, the legs are attacked again; destroying them must send
        // the enemy back through Chase to Idle, just as leaving did.
        Object.Destroy(Legs.gameObject);
        Run(5);
        Assert.Equal(new[] { "Idle", "Chase", "Attack", "Chase", "Idle", "Chase", "Attack", "Chase", "Idle" }, states);
        Assert.Equal(1f, enemy.GetComponent<SpriteRenderer>().color.g);
    }

    [Fact]
    public void AriesWalksLeftOnlyWhileAPlayerIsInItsSight()
    {
        Level(1);
        var aries = Object.FindObjectOfType<Aries>();
        Host.Frames(5);
        Assert.Equal(0f, aries.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(aries.GetComponent<Animator>().GetBool("IsWalking"));
        // While the legs stay at their start Aries stands; moved to x 4, within two frames it must
        // walk left at 2 with IsWalking set.
        Teleport(Legs, 4f);
        Host.Frames(2);
        Assert.Equal(-2f, aries.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(aries.GetComponent<Animator>().GetBool("IsWalking"));
    }

    [Fact]
    public void TurretFiresFromItsCannonMouthOncePerPeriodWhileAPlayerIsInSight()
    {
        Level(1);
        Host.Frames(60);
        Assert.Empty(Object.FindObjectsOfType<BulletBehaviour>());
        Teleport(Legs, 10f);
        var shots = new List<int>();
        var seen = new HashSet<BulletBehaviour>();
        for (int frame = 0; frame < 110; frame++)
        {
            Host.Frame();
            foreach (var bullet in Object.FindObjectsOfType<BulletBehaviour>().Where(seen.Add))
            {
                shots.Add(frame);
                // Every new bullet must start at the same point, (14, -3.5), whatever frame it
                // appears in.
                Assert.Equal(new Vector3(14f, -3.5f), bullet.transform.position);
            }
        }
        // Shots 50 or 51 frames apart: one firing period, give or take a frame for where the
        // period falls between frames.
        Assert.InRange(shots[1] - shots[0], 50, 51);
    }

    [Fact]
    public void FloatingPlatformSwingsAlongASine()
    {
        Level(1);
        Host.Frames(20);
        // After 20 frames the platform's height must be -1.5 plus the sine of 0.8, to four
        // decimals.
        Assert.Equal(-1.5f + Mathf.Sin(0.8f), Object.FindObjectOfType<FloatingMovement>().transform.position.y, 4);
    }

    [Fact]
    public void PreallocatedLevelHasWallsAtBothEndsAndTheKillStripUnderTheRun()
    {
        Level(1);
        var chunks = Object.FindObjectsOfType<WorldChunk>().OrderBy(c => c.transform.position.x).ToArray();
        Assert.Equal(new[] { 0f, 20f, 40f, 60f, 80f }, chunks.Select(c => c.transform.position.x));
        // Joins the names of a chunk's colliders that end in Wall; an empty string means the chunk
        // has none.
        string Walls(WorldChunk c) => string.Concat(c.GetComponentsInChildren<BoxCollider2D>().Select(b => b.name).Where(n => n.EndsWith("Wall")));
        // Only the outer chunks keep a wall, the left one at x 0 and the right one at x 80.
        Assert.Equal(new[] { "LeftWall", "", "", "", "RightWall" }, chunks.Select(Walls));
        var kill = Host.Find("KillStrip").GetComponent<BoxCollider2D>();
        Assert.Equal(40f, kill.bounds.center.x);
        // Centre 40 and width 100 make the strip run from x -10 to 90, the first and last chunk
        // positions widened by 10 on each side.
        Assert.Equal(100f, kill.size.x);
    }

    [Fact]
    public void CameraFollowsTheRightmostPlayer()
    {
        Level(2);
        Host.Frames(30);
        var body = Object.FindObjectOfType<BodyController>();
        Host.Hold(KeyCode.UpArrow);
        Host.Frame();
        // One frame with UpArrow held, then the horizontal axis at 1 for 40 frames; Hold with no
        // arguments is used to let go before the last 80 frames.
        Host.Hold(Axis("Horizontal", 1f));
        Host.Frames(40);
        Host.Hold();
        Host.Frames(80);
        Assert.True(Legs.transform.position.x > body.transform.position.x + 1f);
        // The legs must end more than 1 ahead of the body, and the camera 3 to the right of the
        // legs, to two decimals, so it follows the rightmost player.
        Assert.Equal(Legs.transform.position.x + 3f, Object.FindObjectOfType<Camera>().transform.position.x, 2);
    }
}
