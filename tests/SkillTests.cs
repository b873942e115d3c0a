/*
 * Drives each skill end to end: a test builds a small scene with the CombatTests helpers,
 * activates the skill, steps the engine in 0.1 increments and asserts health, positions, particle
 * state and spawned objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static CombatTests;

public class SkillTests : Scene
{
    [Fact]
    public void MotionPlaysItsClipAndHoldsMovementForItsLength()
    {
        var motor = Player();
        var setter = motor.gameObject.AddComponent<CharacterMotorAnimationSetter>();
        (setter.CharacterMotor, setter.Motion) = (motor, new AnimationClip { length = 0.5f });
        setter.Activate();
        motor.MoveXValue(1);
        // Four steps are 0.4 of the 0.5 clip, so the motor must stay put despite the input; three
        // more pass the clip's end and movement shows up.
        Steps(4);
        Assert.True(motor.GetComponent<Animator>().GetBool("Action"));
        Near(Vector3.zero, motor.transform.position);
        Steps(3);
        Assert.True(motor.transform.position.x > 0.5f);
    }

    [Fact]
    public void FireBurnsTaggedEnemiesInItsBeamEveryInterval()
    {
        var fire = Add<Fire>("fire");
        (fire.FireBeam, fire.Particles, fire.Damage) = (Beam(fire), fire.gameObject.AddComponent<ParticleSystem>(), 5);
        var enemy = Enemy(new Vector3(0, 1, 3));
        // A second enemy on the same spot but retagged Untagged checks the tag filter; the last
        // assertion confirms it kept its 50.
        Enemy(new Vector3(0, 1, 3), "untagged").tag = "Untagged";
        Steps(1);
        fire.Activate();
        // The first burn lands on activation itself, 50 down to 45; ten steps later exactly one
        // more burn has landed.
        Assert.Equal(45, enemy.Health.CurrentHealth);
        Assert.True(fire.Particles.isPlaying);
        Steps(10);
        Assert.Equal(40, enemy.Health.CurrentHealth);
        fire.Deactivate();
        Steps(10);
        Assert.Equal(40, enemy.Health.CurrentHealth);
        Assert.False(fire.Particles.isPlaying);
        Assert.Equal(50, Object.FindObjectsOfType<RPGCharacter>()[1].Health.CurrentHealth);
    }

    [Fact]
    public void SlashPushesTaggedEnemiesAndSpawnsItsEffectsInTurn()
    {
        var slash = Add<Slash>("slash");
        (slash.SphereCast, slash.Damage) = (Beam(slash, 2), 10);
        slash.SlashPrefabs.AddRange(new[] { Add<HudPoint>("cut").gameObject, Add<HudPoint>("thrust").gameObject });
        var enemy = Enemy(new Vector3(0, 1, 2));
        Steps(1);
        slash.Activate();
        Steps(1);
        Assert.Equal(40, enemy.Health.CurrentHealth);
        Assert.True(enemy.transform.position.z > 4);
        slash.Activate();
        slash.Activate();
        Steps(1);
        // The first two entries are the prefabs themselves; the three casts then clone the prefabs
        // in turn, wrapping back to cut on the third.
        Assert.Equal(new[] { "cut", "thrust", "cut(Clone)", "thrust(Clone)", "cut(Clone)" }, Object.FindObjectsOfType<HudPoint>().Select(h => h.name));
    }

    [Fact]
    public void SmashRaisesPillarsAlongTheGroundThatDamage()
    {
        Add<BoxCollider>("ground").size = new Vector3(100, 1, 12);
        Object.FindObjectOfType<BoxCollider>().transform.position = new Vector3(0, -0.5f, 0);
        var smash = Add<Smash>("smash");
        (smash.NumberOfPillars, smash.SpawnLayer, smash.AffectedLayer, smash.Damage) = (4, 1, 1 << 8, 10);
        smash.SlashPrefabs.Add(Add<HudPoint>("pillar").gameObject);
        var enemy = Enemy(new Vector3(0, 1, 3));
        var rock = Add<Health>("rock");
        (rock.tag, rock.gameObject.layer, rock.transform.position) = ("Enemy", 8, new Vector3(0, 1, -1));
        rock.gameObject.AddComponent<SphereCollider>();
        Steps(1);
        smash.Activate();
        Steps(5);
        // Five steps in, only the prefab and one raised pillar exist.
        Assert.Equal(2, Object.FindObjectsOfType<HudPoint>().Length);
        Assert.Equal(30, rock.CurrentHealth);
        Steps(10);
        // Skip(1) drops the prefab, leaving the pillars 2 apart along z.
        Assert.Equal(new[] { 1f, 3f }, Object.FindObjectsOfType<HudPoint>().Skip(1).Select(p => p.transform.position.z));
        Steps(10);
        Near(new Vector3(0, 0.3f, 5), Object.FindObjectsOfType<HudPoint>()[3].transform.position);
        Assert.Equal(30, enemy.Health.CurrentHealth);
        Assert.True(enemy.transform.position.y > 10);
        Steps(10);
        Assert.Equal(4, Object.FindObjectsOfType<HudPoint>().Length);
        // Health is set back to 50 so the second cast's damage reads directly as the drop to 10.
        rock.CurrentHealth = 50;
        smash.Activate();
        Steps(5);
        Assert.Equal(10, rock.CurrentHealth);
    }
}
