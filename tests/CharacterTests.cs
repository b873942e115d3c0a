/*
 * Builds an RPGCharacter with RPGClass children through Character, where only the first class
 * starts active, and checks class switching and the routing of skill calls to the active class.
 * Skills makes three RPGSkill objects per class, and each one's action logs the class name
 * followed by X, Y or B.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : Scene
{
    internal static RPGCharacter Character(params RPGSkill[][] classSkills)
    {
        var character = Add<RPGCharacter>("player");
        foreach (var skills in classSkills)
        {
            var rpgClass = Add<RPGClass>("class" + character.EquippedClasses.Count, character.transform);
            (rpgClass.ActionX, rpgClass.ActionY, rpgClass.ActionB) = (skills[0], skills[1], skills[2]);
            rpgClass.gameObject.SetActive(character.EquippedClasses.Count == 0);
            character.EquippedClasses.Add(rpgClass);
        }
        return character;
    }

    static RPGSkill[] Skills(System.Collections.Generic.List<string> log, string name) =>
        new[] { "X", "Y", "B" }.Select(k =>
        {
            var skill = Add<RPGSkill>(name + k);
            skill.SkillActions.AddListener(() => log.Add(name + k));
            return skill;
        }).ToArray();

    [Fact]
    public void SwitchClassCyclesBothWaysWithOnlyTheActiveClassShown()
    {
        var character = Character(new RPGSkill[3], new RPGSkill[3], new RPGSkill[3]);
        bool[] Shown() => character.EquippedClasses.Select(c => c.gameObject.activeSelf).ToArray();
        // Switching negative from class 0 wraps to the last class, 2, and two positive switches go
        // 2, 0, 1; every switch leaves only the active class's GameObject active.
        character.SwitchClassNegative();
        Assert.Same(character.EquippedClasses[2], character.ActiveClass);
        Assert.Equal(new[] { false, false, true }, Shown());
        character.SwitchClassPositive();
        character.SwitchClassPositive();
        Assert.Same(character.EquippedClasses[1], character.ActiveClass);
        Assert.Equal(new[] { false, true, false }, Shown());
    }

    [Fact]
    public void SkillsReachTheActiveClass()
    {
        var log = new System.Collections.Generic.List<string>();
        var character = Character(Skills(log, "a"), Skills(log, "b"));
        character.ActivateSkillX();
        character.SwitchClassPositive();
        character.ActivateSkillY();
        character.ActivateSkillB();
        character.DeactivateSkillB();
        // X reaches class a, and after the switch Y and B reach class b; DeactivateSkillB adds no
        // entry to the log.
        Assert.Equal(new[] { "aX", "bY", "bB" }, log);
    }
}
