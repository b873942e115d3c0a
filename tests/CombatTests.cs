/*
 * Exercises movement, health, lock-on, HUD markers, trigger zones and the CollisionData sweep in a
 * small physics scene. Player lays a floor, places a main camera and lets a CharacterMotor settle
 * for ten steps. Enemy builds an RPGCharacter tagged Enemy on layer 8 with a collider, renderer,
 * rigidbody and EnemyHealth, and Beam adds a forward CollisionData that only sees layer 8.
 * AnimationTests also uses these helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : Scene
{
    internal static CharacterMotor Player()
    {
        Add<BoxCollider>("floor").size = new Vector3(100, 1, 100);
        // The floor is 1 unit thick and centred at y -0.5, so its top face is at y 0, where the
        // motor is expected to stand.
        Object.FindObjectOfType<BoxCollider>().transform.position = new Vector3(0, -0.5f, 0);
        MainCamera(new Vector3(0, 5, -10));
        var motor = Add<CharacterMotor>("player");
        // Raising the controller's centre by one unit keeps the transform at the feet, which is
        // why standing heights are checked against 0.
        motor.GetComponent<CharacterController>().center = Vector3.up;
        motor.JumpStrength = new Vector3(0, 8, 0);
        Steps(10);
        return motor;
    }

    internal static RPGCharacter Enemy(Vector3 position, string name = "enemy")
    {
        var enemy = Add<RPGCharacter>(name);
        (enemy.tag, enemy.gameObject.layer, enemy.transform.position) = ("Enemy", 8, position);
        enemy.gameObject.AddComponent<SphereCollider>();
        enemy.gameObject.AddComponent<Renderer>();
        enemy.gameObject.AddComponent<Rigidbody>();
        enemy.Health = enemy.gameObject.AddComponent<EnemyHealth>();
        ((EnemyHealth)enemy.Health).MaxLifeColor = Color.white;
        return enemy;
    }

    internal static CollisionData Beam(Component owner, float distance = 10)
    {
        var beam = owner.gameObject.AddComponent<CollisionData>();
        (beam.Direction, beam.Distance, beam.Height, beam.AffectedLayers) = (Vector3.forward, distance, 1, 1 << 8);
        return beam;
    }

    [Fact]
    public void MotorWalksFallsAndJumpsOnTheFloor()
    {
        var motor = Player();
        var anim = motor.GetComponent<Animator>();
        Near(Vector3.zero, motor.transform.position);
        motor.MoveXValue(1);
        Steps(2);
        // Full X input moves the motor 2 units in two steps and turns it to face +X.
        Near(new Vector3(2, 0, 0), motor.transform.position);
        Near(Vector3.right, motor.transform.forward);
        motor.MoveXValue(0);
        motor.Jump();
        Steps(3);
        // Within three steps the jump lifts the motor above 1 and sets the Jump flag; twenty more
        // steps land it back on the floor with the flag cleared.
        Assert.True(motor.transform.position.y > 1 && anim.GetBool("Jump"));
        Steps(20);
        Assert.True(motor.transform.position.y < 0.01f && !anim.GetBool("Jump"));
        motor.DisableStatus(CharacterMotor.ControllStatus.CanWalk);
        motor.MoveYValue(1);
        Steps(2);
        // With CanWalk disabled, Y input moves nothing, so the motor stays at (2, 0, 0).
        Near(new Vector3(2, 0, 0), motor.transform.position);
    }

    [Fact]
    public void MotorFollowsItsPathAndStaysNearTheMidpoint()
    {
        var motor = Player();
        motor.Path = PathTests.Line(Vector3.zero, Vector3.zero, new Vector3(10, 0, 10));
        (motor.Path.Nodes[0].RightArm, motor.Path.Nodes[1].LeftArm) = (new Vector3(1, 0, 1), new Vector3(-1, 0, -1));
        motor.MoveXValue(1);
        Steps(3);
        Assert.InRange(motor.transform.position.x, 1.5f, 2.5f);
        Assert.Equal(motor.transform.position.x, motor.transform.position.z, 2);
        motor.Midpoint = new GameObject("mid").transform;
        motor.MaxDistance = 4;
        Steps(10);
        // A Midpoint at the origin with MaxDistance 4 limits how far the motor gets; after ten
        // more steps it is between 3 and 4.01 units away.
        Assert.InRange(Vector3.Distance(motor.transform.position, Vector3.zero), 3f, 4.01f);
    }

    [Fact]
    public void HealthTakesDamageDiesOnceAndResets()
    {
        var health = Add<Health>();
        var log = new System.Collections.Generic.List<string>();
        health.DamageEvent.AddListener(d => log.Add("damage " + d));
        health.DeadEvent.AddListener(() => log.Add("dead"));
        health.TakeDamage(0);
        health.TakeDamage(30);
        health.TakeDamage(30);
        health.TakeDamage(30);
        // Three hits of 30 produce two damage entries and one dead entry, and zero damage produces
        // none; Reset then brings CurrentHealth back to 50.
        Assert.Equal(new[] { "damage 30", "damage 30", "dead" }, log);
        health.Reset();
        Assert.Equal(50, health.CurrentHealth);
    }

    [Fact]
    public void EnemyHealthTintsAndIsPushed()
    {
        var enemy = Enemy(Vector3.zero);
        Steps(1);
        enemy.Health.TakeDamage(25, new Vector3(2, 0, 0));
        // 25 damage turns the white MaxLifeColor into half grey, alpha included.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), enemy.GetComponent<Renderer>().material.color);
        Steps(1);
        // One step after the push of (2, 0, 0) the enemy is at x 5.
        Near(new Vector3(5, 0, 0), enemy.transform.position);
    }

    [Fact]
    public void LockOnCyclesTheEnemiesNearestFirst()
    {
        var motor = Player();
        var character = motor.gameObject.AddComponent<RPGCharacter>();
        (character.CharacterMotor, character.Lock) = (motor, motor.gameObject.AddComponent<LockOn>());
        character.Lock.SphereCast = Beam(motor);
        // The marker needs a RectTransform. With TweenSpeed 100 a tween to a new target finishes
        // within one step, so each check below already sees the new target.
        character.Lock.LockOnMarker = new GameObject("marker", typeof(RectTransform)).AddComponent<HUDScreenPosition>();
        (character.Lock.LockOnMarker.Target, character.Lock.LockOnMarker.TweenSpeed) = (motor.transform, 100);
        Steps(1);
        character.StartLockOn();
        Steps(1);
        // With no enemy in the sweep, starting lock-on leaves the marker hidden.
        Assert.False(character.Lock.LockOnMarker.gameObject.activeSelf);
        var far = Enemy(new Vector3(0, 1, 8), "far");
        var near = Enemy(new Vector3(0, 1, 4), "near");
        character.StartLockOn();
        Steps(1);
        // Near, at z 4, is picked before far, at z 8, and strafing turns on.
        Assert.Same(near.transform, character.Lock.LockOnMarker.Target);
        Assert.True(motor.GetComponent<Animator>().GetBool("Strafing"));
        character.GetNewLockOnLeft(0.95f);
        Steps(1);
        Assert.Same(far.transform, character.Lock.LockOnMarker.Target);
        character.GetNewLockOnLeft(0.5f);
        character.GetNewLockOnLeft(0.95f);
        Steps(1);
        // After one strong input moves the target to far, the inputs 0.5 and 0.95 leave it on near
        // again, wrapping round the two enemies.
        Assert.Same(near.transform, character.Lock.LockOnMarker.Target);
        character.EndLockOn();
        // EndLockOn both hides the marker and turns strafing off.
        Assert.False(character.Lock.LockOnMarker.gameObject.activeSelf || motor.GetComponent<Animator>().GetBool("Strafing"));
    }

    [Fact]
    public void HudMarkerFollowsAndTweensBetweenTargets()
    {
        MainCamera(Vector3.zero);
        var marker = new GameObject("marker", typeof(RectTransform)).AddComponent<HUDScreenPosition>();
        (marker.Target, marker.TweenSpeed) = (new GameObject("a").transform, 2);
        marker.Target.position = new Vector3(0, 0, 10);
        var b = new GameObject("b").transform;
        b.position = new Vector3(10, 0, 10);
        Steps(1);
        // A target straight ahead of a camera at the origin projects to the centre of a 1920 by
        // 1080 screen, at depth 10.
        Near(new Vector3(960, 540, 10), marker.transform.position);
        marker.SetTargetTween(marker.Target, b);
        Steps(1, 0.25f);
        // TweenSpeed 2 over a 0.25 s step covers half the tween, so the marker sits at the screen
        // point of the midpoint (5, 0, 10).
        Near(Camera.main.WorldToScreenPoint(new Vector3(5, 0, 10)), marker.transform.position);
        Steps(1, 0.25f);
        b.position = new Vector3(0, 5, 10);
        Steps(1);
        Assert.Same(b, marker.Target);
        // The second quarter step finishes the tween and makes b the Target, and b's later move is
        // followed, so the marker tracks the live position.
        Near(Camera.main.WorldToScreenPoint(b.position), marker.transform.position);
    }

    [Fact]
    public void InteractableTriggerFiresOnceAndBlocksJumping()
    {
        var motor = Player();
        var zone = Add<Interactable>("zone");
        zone.transform.position = new Vector3(5, 1.5f, 0);
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var log = new System.Collections.Generic.List<string>();
        zone.EnterEvent.AddListener(() => log.Add("enter"));
        zone.ExitEvent.AddListener(() => log.Add("exit"));
        // This puts the motor inside the trigger zone, and the two steps let the enter event fire
        // before the jump is tried.
        motor.transform.position = new Vector3(5, 0, 0);
        Steps(2);
        motor.Jump();
        Steps(1);
        Assert.False(motor.GetComponent<Animator>().GetBool("Jump"));
        motor.transform.position = Vector3.zero;
        Steps(2);
        motor.Jump();
        Steps(1);
        Assert.True(motor.GetComponent<Animator>().GetBool("Jump"));
        // Inside the zone the jump is refused; after the motor leaves, the same call sets Jump,
        // and enter and exit have each fired once.
        Assert.Equal(new[] { "enter", "exit" }, log);
    }

    [Fact]
    public void CollisionDataFindsTaggedAndNamedCollidersInItsSweep()
    {
        var data = Beam(Add<HudPoint>("caster"));
        var a = Enemy(new Vector3(0, 1, 6), "a");
        Enemy(new Vector3(0, 1, 3), "b");
        Enemy(new Vector3(0, 1, -0.5f), "behind");
        Enemy(new Vector3(0, 1, 20), "beyond");
        Enemy(new Vector3(0, 1, 4), "other layer").gameObject.layer = 0;
        // Depth order puts b at z 3 before a at z 6. 'beyond', at z 20, is past the distance of
        // 10, 'other layer' is outside the layer 8 mask, and 'behind', at z -0.5, is left out only
        // while OnlyForward is set.
        Assert.Equal(new[] { "b", "a" }, data.GetGameObjectsWithTagInOrderDepth("Enemy").Select(o => o.name));
        Assert.Same(a.gameObject, data.GetGameObjectsWithName("a").Single());
        data.OnlyForward = false;
        Assert.Equal(new[] { "behind", "b", "a" }, data.GetGameObjectsWithTagInOrderDepth("Enemy").Select(o => o.name));
        data.Height = 3;
        data.SetNoneRelativeDirection(Vector3.forward);
        Steps(1);
        Assert.Empty(data.GetGameObjectsWithTag("Enemy"));
    }
}
