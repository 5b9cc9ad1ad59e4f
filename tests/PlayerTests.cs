/*
 * Scene-level tests for player input, legs, body, shooting, damage, variables, the simple Player
 * and Actor. Each test builds its own scene with Host.Play, presses inputs with Host.Hold, steps
 * with Host.Frame or Host.Frames, and then checks transforms, components or shared variables.
 * Host.Hold sets everything that is held, and Host.Hold() releases all of it. The Console swap and
 * shared values such as Scenes.LegsHealth rely on tests not running in parallel, which the
 * assembly attribute in Play turns off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Input, legs, body, shooting, damage, variables, the simple player
/// and Actor, each on a small scene of its own.</summary>
public class PlayerTests : Play
{
    [Fact]
    public void PlayerInputRaisesAxisEveryFrameAndKeysOnTheFramesTheirActionsReadTrue()
    {
        var axis = Host.Asset<AxisAction>("Move");
        var held = Host.Asset<KeyAction>("Held", "keyCode", KeyCode.W);
        var down = Host.Asset<KeyDownAction>("Down", "keyCode", KeyCode.W);
        var up = Host.Asset<KeyUpAction>("Up", "keyCode", KeyCode.W);
        // The pad action watches JoystickButton0 with the two platform flags set, and the test
        // expects it to fire on the frame JoystickButton16 goes down, not while JoystickButton0 is
        // held.
        var pad = Host.Asset<KeyDownAction>("Pad", "keyCode", KeyCode.JoystickButton0, "applyWinOSXShift", true, "isWindowDefault", true);
        var raised = new List<string>();
        Host.Play(() => Scenes.Controls(new GameObject("Player"), axis, a => raised.Add("x" + a.AxisValues.x),
            (held, () => raised.Add("held")), (down, () => raised.Add("down")), (up, () => raised.Add("up")), (pad, () => raised.Add("pad"))));
        // The first frame raises the axis, held and down; the second raises only the axis and
        // held, because down fires on the first frame only.
        Host.Hold(Axis("Horizontal", 1f), KeyCode.W, KeyCode.JoystickButton0);
        Host.Frames(2);
        // Holding only JoystickButton16 drops the axis to 0, releases W so up fires, and raises
        // pad, which gives the last three expected entries.
        Host.Hold(KeyCode.JoystickButton16);
        Host.Frame();
        Assert.Equal(new[] { "x1", "held", "down", "x1", "held", "x0", "up", "pad" }, raised);

        var input = Object.FindObjectOfType<PlayerInput>();
        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output is redirected so the debug text can be compared, and it is put back
        // before the assertion.
        Console.SetOut(log);
        input.DebugKeyAction(down);
        input.DebugAxisAction(axis);
        Host.Hold(Axis("Horizontal", -1f));
        Host.Frame();
        input.DebugAxisAction(axis);
        input.DebugAxisAction(axis);
        Console.SetOut(stdout);
        // Three axis debug calls yield one line: none while the axis is 0, and one line for the
        // two calls after it becomes -1.
        Assert.Equal("Down" + Environment.NewLine + "Move: (-1.00, 0.00)" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void LegsWalkAndJumpFromTheGroundOnlyHigherWhenHeldAndWithoutABody()
    {
        // There are three legs: one bare, one that a body lands on, and one spawned high up so it
        // is still falling when the jump key is pressed.
        LegsController legs = null, carrying = null, falling = null;
        Host.Play(() =>
        {
            Ground();
            legs = Spawn<LegsController>(Scenes.Legs(), 0f, 0.5f);
            carrying = Spawn<LegsController>(Scenes.Legs(), 20f, 0.5f);
            Spawn<BodyController>(Scenes.Body(), 20f, 1.6f);
            falling = Spawn<LegsController>(Scenes.Legs(), -20f, 9f);
        });
        // Ten idle frames let the legs and body settle on the ground before any input.
        Host.Frames(10);
        Host.Hold(Axis("Horizontal", 1f));
        Host.Frames(11);
        Assert.Equal(1f, legs.transform.position.x, 2);
        Assert.True(legs.GetComponent<Animator>().GetBool("IsWalking"));
        Host.Hold(Axis("Horizontal", -1f));
        Host.Frames(2);
        Assert.True(legs.GetComponent<SpriteRenderer>().flipX);

        // W is held for a single frame and then released, so this measures a tapped jump.
        Host.Hold(KeyCode.W);
        Host.Frame();
        Host.Hold();
        float fallingFrom = falling.transform.position.y;
        var tapped = Peaks(40, legs, carrying, falling);
        // The bare legs jump higher than the legs carrying a body.
        Assert.True(tapped[0] > tapped[1] + 0.01f);
        // The airborne legs never rise above their starting height, so jumping needs ground.
        Assert.Equal(fallingFrom, tapped[2]);
        Host.Hold(KeyCode.W);
        float held = Peak(legs, 40);
        // Holding W keeps lifting, and the held jump must beat the tap by more than a unit.
        Assert.True(held > tapped[0] + 1f);

        // Frames of two physics steps: what is held counts for both.
        Host.FrameTime = 0.04f;
        Host.Hold(Axis("Horizontal", 1f));
        Host.Frames(20);
        float x = legs.transform.position.x;
        Host.Frames(5);
        // With two physics steps per frame, five frames must still cover one unit.
        Assert.Equal(x + 1f, legs.transform.position.x, 2);
        Host.Hold(KeyCode.W);
        // The held jump reaches the same height to one decimal place, so jump height does not
        // depend on frame length.
        Assert.Equal(held, Peak(legs, 20), 1);
    }

    /// <summary>Legs on the ground, and a body dropped onto them, riding after a few frames.</summary>
    static (LegsController, BodyController) RidingBody(float wallX = 100f)
    {
        LegsController legs = null;
        BodyController body = null;
        // The default wall at x 100 is out of reach; the shooting test moves it to 8 so bullets
        // hit it.
        Host.Play(() =>
        {
            Ground();
            Scenes.Box("Wall", new Vector2(wallX, 2f), new Vector2(1f, 4f));
            legs = Spawn<LegsController>(Scenes.Legs(), 0f, 0.5f);
            body = Spawn<BodyController>(Scenes.Body(), 0f, 2f);
        });
        // Twenty frames let the body fall onto the legs and attach before the caller continues.
        Host.Frames(20);
        return (legs, body);
    }

    [Fact]
    public void BodyRidesTheLegsFacesTheInputAndJumpsDownWithAnUpwardPush()
    {
        var (legs, body) = RidingBody();
        Host.Hold(Axis("Horizontal", 1f));
        Host.Frames(20);
        // While riding and walking, the body stays exactly 0.97 above the legs.
        Assert.Equal(legs.transform.position + new Vector3(0f, 0.97f), body.transform.position);
        // Horizontal2 turns the body and the plain Horizontal axis drives the legs, so each axis
        // is tested on its own.
        Host.Hold(Axis("Horizontal2", -1f));
        Host.Frames(2);
        Assert.True(body.GetComponent<SpriteRenderer>().flipX);

        // UpArrow detaches the body: it is unparented, dynamic, its collider is enabled, and it is
        // pushed more than 1.2 above the legs.
        Host.Hold(KeyCode.UpArrow);
        Host.Frames(2);
        Assert.Null(body.transform.parent);
        Assert.Equal(RigidbodyType2D.Dynamic, body.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(body.GetComponent<BoxCollider2D>().enabled);
        Assert.True(body.transform.position.y > legs.transform.position.y + 1.2f);
    }

    [Fact]
    public void DetachedBodyFallsBackOntoItsLegsAndRidesThemAgain()
    {
        var (legs, body) = RidingBody();
        Assert.Same(legs.transform, body.transform.parent);
        Host.Hold(KeyCode.UpArrow);
        Host.Frames(2);
        Host.Hold();
        // After rising more than 3 units, the body must land back on the legs as a kinematic child
        // with its collider off at local y 0.97.
        Assert.True(Peak(body, 60) > legs.transform.position.y + 3f);
        Assert.Same(legs.transform, body.transform.parent);
        Assert.Equal(RigidbodyType2D.Kinematic, body.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(body.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0.97f, body.transform.localPosition.y);
    }

    [Fact]
    public void BodyWithoutLegsSteersOnlyInTheAirAndJumpsFromTheGroundWhileHeld()
    {
        BodyController body = null;
        Host.Play(() =>
        {
            Ground();
            body = Spawn<BodyController>(Scenes.Body(), 0f, 0.45f);
        });
        // On the ground, Horizontal2 alone must leave x at exactly 0.
        Host.Hold(Axis("Horizontal2", 1f));
        Host.Frames(10);
        Assert.Equal(0f, body.transform.position.x);

        // Steering combined with a held jump moves the body more than a unit sideways while it is
        // in the air.
        Host.Hold(Axis("Horizontal2", 1f), KeyCode.UpArrow);
        float held = Peak(body, 60);
        Assert.True(body.transform.position.x > 1f);
        Host.Hold(KeyCode.UpArrow);
        Host.Frame();
        Host.Hold();
        // A one-frame tap must peak more than a unit below the held jump.
        Assert.True(held > Peak(body, 40) + 1f);

        Host.FrameTime = 0.04f;
        Host.Hold(KeyCode.UpArrow);
        // The held jump reaches the same height at two physics steps per frame.
        Assert.Equal(held, Peak(body, 30), 1);
    }

    [Fact]
    public void BodyShootsAheadOnItsFacingSideWithCooldownAndBulletsFlyStraightUntilTheyHitOrExpire()
    {
        var (legs, body) = RidingBody(wallX: 8f);
        Host.Hold(KeyCode.Space);
        Host.Frames(2);
        var bullet = Object.FindObjectOfType<BulletBehaviour>();
        // Facing right, the bullet spawns 1.5 ahead of the body and 0.5 below it.
        Assert.Equal(body.transform.position + new Vector3(1.5f, -0.5f), bullet.transform.position);
        Assert.True(body.GetComponent<Animator>().GetBool("Shoot"));
        // Releasing for one frame and then holding for ten frames still leaves a single bullet,
        // because the cooldown blocks a second shot.
        Host.Hold();
        Host.Frame();
        Host.Hold(KeyCode.Space);
        Host.Frames(10);
        Assert.Single(Object.FindObjectsOfType<BulletBehaviour>());
        Assert.Equal(body.transform.position.y - 0.5f, bullet.transform.position.y);
        // The expected x is the spawn point plus 15 units per fixed step over 11 steps, so the
        // bullet moves straight at constant speed.
        Assert.Equal(body.transform.position.x + 1.5f + 15f * Host.FixedStep * 11, bullet.transform.position.x, 3);
        Host.Frames(10);
        // By now the bullet has reached the wall at x 8 and has been destroyed.
        Assert.True(bullet == null);

        // One frame facing left comes before firing, so the shot goes out on the left side at x
        // minus 1.5.
        Host.Hold(Axis("Horizontal2", -1f));
        Host.Frame();
        Host.Hold(Axis("Horizontal2", -1f), KeyCode.Space);
        Host.Frames(2);
        bullet = Object.FindObjectOfType<BulletBehaviour>();
        Assert.Equal(body.transform.position.x - 1.5f, bullet.transform.position.x);
        Host.Hold();
        // There is no wall on the left, so the bullet survives 495 frames and is gone by 505,
        // which means it expires with age.
        Host.Frames(495);
        Assert.False(bullet == null);
        Host.Frames(10);
        Assert.True(bullet == null);
    }

    [Fact]
    public void DamageHurtsUnlessBothTeamsAreSetAndEqualAndDestroysAtZero()
    {
        EnemyHealth target = null;
        Host.Play(() =>
        {
            Ground();
            Spawn<LegsController>(Scenes.Legs(), 0f, 0.5f);
            target = Host.Set(Scenes.Box("Target", new Vector2(10f, 0.5f), new Vector2(1f, 1f), typeof(EnemyHealth)).GetComponent<EnemyHealth>(),
                "health", 50f, "team", Scenes.Enemies);
        });
        // Each Hit fires a bullet of the given team 1.2 left of x and then waits five frames for
        // the hit.
        void Hit(float x, Team team, float value)
        {
            Spawn<Damage>(Scenes.Bullet(team, 1f, value), x - 1.2f, 0.5f);
            Host.Frames(5);
        }
        Hit(0f, Scenes.Players, 30f);
        // A bullet from the Players team leaves the player's legs at 100.
        Assert.Equal(100f, Scenes.LegsHealth.Value);
        Hit(0f, Scenes.Enemies, 30f);
        Hit(0f, null, 30f);
        // Enemy and teamless bullets both hurt: 100 minus 30 minus 30 gives 40.
        Assert.Equal(40f, Scenes.LegsHealth.Value);

        var giver = Host.Set(Scenes.Box("Health", new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f), typeof(HealthGiver)).GetComponent<HealthGiver>(), "amount", 30f);
        giver.GetComponent<BoxCollider2D>().isTrigger = true;
        Host.Frames(2);
        // The trigger giver adds 30, so health goes from 40 to 70, and the giver is destroyed.
        Assert.Equal(70f, Scenes.LegsHealth.Value);
        Assert.True(giver == null);

        // A 70-point hit brings health to 0, which ends play and removes the legs.
        Hit(0f, Scenes.Enemies, 70f);
        Assert.False(Scenes.LegsPlaying.Value);
        Assert.Null(Object.FindObjectOfType<LegsController>());

        Hit(10f, Scenes.Enemies, 60f);
        Assert.False(target == null);
        // The target has 50 health and is on the Enemies team, so the enemy bullet does nothing
        // and a 60-point Players bullet destroys it.
        Hit(10f, Scenes.Players, 60f);
        Assert.True(target == null);
    }

    [Fact]
    public void VariablesKeepTheirDefaultApartAndRaiseValueChangedOnlyOnAChange()
    {
        var variable = Host.Asset<FloatVariable>("Variable", "value", 5f);
        var changes = new List<(float, float)>();
        variable.ValueChanged += (prev, current) => changes.Add((prev, current));
        // Setting the value it already holds raises nothing; only 5 to 7 is recorded.
        variable.Value = 5f;
        variable.Value = 7f;
        Assert.Equal(new[] { (5f, 7f) }, changes);
        variable.RestoreToSerializedValue();
        Assert.Equal(5f, variable.Value);

        var copy = Host.Asset<FloatVariable>("Copy");
        variable.Value = 9f;
        // Copy takes the runtime 9, but the copy's restore gives 5, so the serialized value is
        // copied too.
        copy.Copy(variable);
        Assert.Equal(9f, copy.Value);
        copy.RestoreToSerializedValue();
        Assert.Equal(5f, copy.Value);
        Assert.Single(changes.FindAll(c => c.Item2 == 7f));
    }

    [Fact]
    public void SimplePlayerMovesByTheHorizontalAxisAndJumpsOnSpace()
    {
        Player player = null;
        Host.Play(() =>
        {
            Ground();
            player = Host.Set(Scenes.Box("Player", new Vector2(0f, 0.5f), new Vector2(1f, 1f), typeof(Rigidbody2D), typeof(Player)).GetComponent<Player>(), "jumpSpeed", 8f);
        });
        Host.Hold(Axis("Horizontal", 1f));
        Host.Frames(11);
        Assert.Equal(2f, player.transform.position.x, 3);
        Host.Hold(KeyCode.Space);
        // With jumpSpeed 8, Space must lift the player above 1.5.
        Assert.True(Peak(player, 20) > 1.5f);
    }

    [Fact]
    public void ActorKeepsTheLastPlatformTouchedAsGround()
    {
        Actor actor = null;
        GameObject platform = null;
        Host.Play(() =>
        {
            platform = Ground();
            platform.tag = "Platform";
            actor = Scenes.Box("Actor", new Vector2(0f, 0.6f), new Vector2(1f, 1f), typeof(Rigidbody2D), typeof(Actor)).GetComponent<Actor>();
        });
        Host.Frames(5);
        Assert.Same(platform, actor.Ground);
        // An upward velocity of 10 lifts the actor off the platform, and Ground must clear to
        // null.
        actor.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 10f);
        Host.Frames(2);
        Assert.Null(actor.Ground);
    }
}
