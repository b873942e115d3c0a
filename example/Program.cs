// Does the engine's part: builds the arena from the scripts as a scene would set them, then runs one
// frame on the engine stand-in per line of standard input, each line naming the controls held in it
// ("XButton1 LStickHorizontal1=1"), and prints the player, its class and lock, and the enemies' health.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

// A 100 by 1 by 100 box centred half a unit down, so its top face lies at y 0.
var floor = new GameObject("floor").AddComponent<BoxCollider>();
(floor.size, floor.transform.position) = (new Vector3(100, 1, 100), new Vector3(0, -0.5f, 0));
// Tagged MainCamera so that Camera.main finds it.
var camera = new GameObject("camera").AddComponent<Camera>();
(camera.tag, camera.transform.position) = ("MainCamera", new Vector3(0, 5, -10));
new GameObject("input").AddComponent<InputManager>();

// Adds a CollisionData facing forward with height 1 and layer mask 1 << 8, which selects layer 8
// alone, the layer every enemy is put on below. The distance sets the reach: 2 for Slash, 8 for
// Fire and 10 for the lock-on.
CollisionData Beam(GameObject owner, float distance)
{
    var beam = owner.AddComponent<CollisionData>();
    (beam.Direction, beam.Distance, beam.Height, beam.AffectedLayers) = (Vector3.forward, distance, 1, 1 << 8);
    return beam;
}
// Any RPGSkill type will do, so plain RPGSkill components with damage 0 fill the actions that have
// no subclass of their own: Guard, Heal and Blink.
T Skill<T>(GameObject owner, string name, float damage) where T : RPGSkill
{
    var skill = owner.AddComponent<T>();
    (skill.SkillName, skill.Damage) = (name, damage);
    return skill;
}

var player = new GameObject("player");
player.AddComponent<CharacterController>().center = Vector3.up;
var motor = player.AddComponent<CharacterMotor>();
motor.JumpStrength = new Vector3(0, 5, 0);
var character = player.AddComponent<RPGCharacter>();
(character.CharacterMotor, character.Health) = (motor, player.AddComponent<Health>());
var effect = new GameObject("effect placeholder");
effect.SetActive(false);
// Warrior is added to EquippedClasses first and Mage second, and both class objects become
// children of the player.
foreach (var name in new[] { "Warrior", "Mage" })
{
    var rpgClass = new GameObject(name).AddComponent<RPGClass>();
    rpgClass.transform.SetParent(player.transform);
    rpgClass.Name = name;
    var go = rpgClass.gameObject;
    if (name == "Warrior")
    {
        var slash = Skill<Slash>(go, "Slash", 10);
        (slash.SphereCast, slash.CharMotor) = (Beam(go, 2), motor);
        slash.SlashPrefabs.Add(effect);
        var smash = Skill<Smash>(go, "Smash", 10);
        (smash.NumberOfPillars, smash.SpawnLayer, smash.AffectedLayer, smash.CharMotor) = (3, 1, 1 << 8, motor);
        smash.SlashPrefabs.Add(effect);
        (rpgClass.ActionX, rpgClass.ActionY, rpgClass.ActionB) = (slash, smash, Skill<RPGSkill>(go, "Guard", 0));
    }
    else
    {
        var fire = Skill<Fire>(go, "Fire", 5);
        fire.FireBeam = Beam(go, 8);
        (rpgClass.ActionX, rpgClass.ActionY, rpgClass.ActionB) = (fire, Skill<RPGSkill>(go, "Heal", 0), Skill<RPGSkill>(go, "Blink", 0));
        // Only the Warrior object stays active. The engine's Runs check requires
        // activeInHierarchy, so the Mage's components neither awake nor update while it is
        // inactive.
        go.SetActive(false);
    }
    character.EquippedClasses.Add(rpgClass);
}
character.Lock = player.AddComponent<LockOn>();
character.Lock.SphereCast = Beam(player, 10);
character.Lock.LockOnMarker = new GameObject("marker", typeof(RectTransform)).AddComponent<HUDScreenPosition>();
character.Lock.LockOnMarker.Target = player.transform;

var listener = player.AddComponent<InputListener>();
// Each binding is a new entry appended to the listener's list, pairing one event id with one
// callback; OnAxis does the same for float callbacks.
void OnButton(InputEventButton id, UnityAction call)
{
    var entry = new InputListener.EntryButton { EventId = id };
    entry.Callback.AddListener(call);
    listener.ButtonDelegates.Add(entry);
}
void OnAxis(InputEventAxis id, UnityAction<float> call)
{
    var entry = new InputListener.EntryAxis { EventId = id };
    entry.Callback.AddListener(call);
    listener.AxisDelegates.Add(entry);
}
// The left stick feeds the motor on both axes and the right stick's X axis goes to
// GetNewLockOnLeft. X, Y and B are bound on both press and release, while A is bound on press
// only.
OnAxis(InputEventAxis.LStickAxisX, motor.MoveXValue);
OnAxis(InputEventAxis.LStickAxisY, motor.MoveYValue);
OnAxis(InputEventAxis.RStickAxisX, character.GetNewLockOnLeft);
OnButton(InputEventButton.AButton, motor.Jump);
OnButton(InputEventButton.XButton, character.ActivateSkillX);
OnButton(InputEventButton.YButton, character.ActivateSkillY);
OnButton(InputEventButton.BButton, character.ActivateSkillB);
OnButton(InputEventButton.XButtonUp, character.DeactivateSkillX);
OnButton(InputEventButton.YButtonUp, character.DeactivateSkillY);
OnButton(InputEventButton.BButtonUp, character.DeactivateSkillB);
OnButton(InputEventButton.LbButton, character.SwitchClassNegative);
OnButton(InputEventButton.RbButton, character.SwitchClassPositive);
OnButton(InputEventButton.LTriggerButton, character.StartLockOn);
OnButton(InputEventButton.LTriggerButtonUp, character.EndLockOn);

// Two enemies, enemy1 at (6, 1, 0) and enemy2 at (9, 1, 1), are both tagged Enemy and put on layer
// 8, so the 1 << 8 masks above include them. The list keeps their EnemyHealth components for the
// printout.
var enemies = new[] { new Vector3(6, 1, 0), new Vector3(9, 1, 1) }.Select((position, i) =>
{
    var enemy = new GameObject("enemy" + (i + 1));
    (enemy.tag, enemy.layer, enemy.transform.position) = ("Enemy", 8, position);
    enemy.AddComponent<SphereCollider>();
    enemy.AddComponent<Renderer>();
    enemy.AddComponent<Rigidbody>();
    var health = enemy.AddComponent<EnemyHealth>();
    (health.MaxLifeColor, health.MinLifeColor) = (Color.green, Color.red);
    // The enemy's RPGCharacter holds the same EnemyHealth that the printout reads.
    enemy.AddComponent<RPGCharacter>().Health = health;
    return health;
}).ToList();

// Input.GetJoystickNames then reports one controller.
Input.SetJoystickNames("controller 1");
// The character keeps its lock to itself; the host reads it as a debugger would.
object Private(string field) => typeof(RPGCharacter).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(character);
// Holds the names given on the previous line; they are released before the next line is applied,
// so each line lists only what is held in its own frame. For example, the lines "XButton1" and
// then "" give a press edge in frame 1 and a release edge in frame 2.
var held = new HashSet<string>();
string line;
for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
{
    // Each name is cleared both as a button and as an axis, because the set does not record which
    // kind it was.
    foreach (var name in held) { Input.SetButton(name, false); Input.SetAxis(name, 0); }
    held.Clear();
    foreach (var control in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        var parts = control.Split('=');
        held.Add(parts[0]);
        // A control with '=' is an axis whose value is parsed with the invariant culture, so
        // "LStickHorizontal1=0.5" means 0.5 in any locale; a bare name is a button held down. A
        // value that does not parse throws and ends the run.
        if (parts.Length > 1) Input.SetAxis(parts[0], float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
        else Input.SetButton(parts[0], true);
    }
    EngineLoop.Step(0.1f);
    // The lock target's transform is read only when _hasLockOn is true; otherwise the target
    // prints as none.
    var target = (bool)Private("_hasLockOn") ? ((Transform)Private("_lockOnTarget")).name : "none";
    // Positions print with two decimals, following the Vector3.ToString shown with the engine
    // types.
    Console.WriteLine($"frame {frame} player {player.transform.position} class {character.ActiveClass.Name} " +
        $"lock {target} enemies {string.Join(" ", enemies.Select(e => e.CurrentHealth))}");
}
