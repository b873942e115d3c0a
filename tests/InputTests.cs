/*
 * Checks how InputManager turns simulated button and axis input into per-player events on
 * InputListener entries, and tests the small input components built on it. Listener registers one
 * entry for every InputEventButton and InputEventAxis value, each logging the player, the event id
 * and any axis value into _log. Frame clears the log, applies the input, runs one 0.1 s step and
 * returns the log as one space-separated string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : Scene
{
    /// <summary>
    /// All listeners in a test share this log, so one Frame result shows which player's events
    /// fired and in what order.
    /// </summary>
    readonly List<string> _log = new List<string>();

    InputListener Listener(int player)
    {
        var l = Add<InputListener>("listener" + player);
        l.Player = player;
        foreach (InputEventButton id in Enum.GetValues(typeof(InputEventButton)))
        {
            var e = new InputListener.EntryButton { EventId = id };
            e.Callback.AddListener(() => _log.Add(player + ":" + id));
            l.ButtonDelegates.Add(e);
        }
        foreach (InputEventAxis id in Enum.GetValues(typeof(InputEventAxis)))
        {
            var e = new InputListener.EntryAxis { EventId = id };
            e.Callback.AddListener(v => _log.Add(player + ":" + id + "=" + v));
            l.AxisDelegates.Add(e);
        }
        return l;
    }

    string Frame(Action input)
    {
        _log.Clear();
        input();
        EngineLoop.Step(0.1f);
        return string.Join(" ", _log);
    }

    [Fact]
    public void InputManagerSendsEachPlayersControlsToItsListeners()
    {
        // The digit ending each input name, as in AButton2 or LT1, picks the player whose listener
        // fires.
        Input.SetJoystickNames("pad1", "pad2");
        Add<InputManager>();
        Listener(1);
        var second = Listener(2);
        Assert.Equal("2:AButton", Frame(() => Input.SetButton("AButton2", true)));
        Assert.Equal("2:AButtonUp", Frame(() => Input.SetButton("AButton2", false)));
        Assert.Equal("1:LTriggerAxis=0.1", Frame(() => Input.SetAxis("LT1", 0.1f)));
        // Raising the trigger from 0.1 to 0.5 crosses a threshold, so LTriggerButton fires ahead
        // of the axis event; dropping to 0.05 fires LTriggerButtonUp.
        Assert.Equal("1:LTriggerButton 1:LTriggerAxis=0.5", Frame(() => Input.SetAxis("LT1", 0.5f)));
        Assert.Equal("1:LTriggerButtonUp 1:LTriggerAxis=0.05", Frame(() => Input.SetAxis("LT1", 0.05f)));
        Assert.Equal("1:LStickAxisX=1", Frame(() => Input.SetAxis("LStickHorizontal1", 1)));
        // Axis events fire only on frames where a value changes, so an empty frame after
        // LStickAxisX=1 logs nothing.
        Assert.Equal("", Frame(() => { }));
        Assert.Equal("1:RStickButton", Frame(() => Input.SetButton("RStickButton1", true)));
        Assert.Equal("1:LStickButton", Frame(() => Input.SetButton("LStickButton1", true)));
        Assert.Equal("1:LStickButtonUp", Frame(() => Input.SetButton("LStickButton1", false)));
        Assert.Equal("1:DpadHorizontal=1", Frame(() => Input.SetAxis("DPadHorizontal1", 1)));
        Assert.Equal("1:DPadVertical=-1", Frame(() => Input.SetAxis("DPadVertical1", -1)));
        second.Active = false;
        // An inactive listener gets nothing, even for a fresh press.
        Assert.Equal("", Frame(() => Input.SetButton("AButton2", true)));
    }

    [Fact]
    public void InputListenerTesterExecutesItsIdOnSubmit()
    {
        var tester = Add<InputListenerTester>();
        tester.ListenerToTest = Listener(2);
        tester.Player = 2;
        tester.Id = InputEventButton.YButton;
        // Pressing Submit makes the tester raise YButton on listener 2, as if player 2 had pressed
        // it.
        Assert.Equal("2:YButton", Frame(() => Input.SetButton("Submit", true)));
    }

    [Fact]
    public void StartButtonDummyInvokesOncePerPress()
    {
        var dummy = Add<StartButtonDummy>();
        dummy.Event.AddListener(() => _log.Add("start"));
        Assert.Equal("start", Frame(() => Input.SetButton("Start1", true)));
        // Start1 is still held in the second frame but adds nothing, so the event fires only on
        // the press.
        Assert.Equal("", Frame(() => { }));
    }

    [Fact]
    public void ShoulderInputSendsActivateToTheSwitcher()
    {
        var names = MenuTests.Names();
        Add<ShoulderInput>().Switcher = names;
        Frame(() => Input.SetButton("L11", true));
        // L1 moves ChangeName forward from a to b, and R1 moves it back to a, the same as
        // ActivateL1 and ActivateR1 in MenuTests.
        Assert.Equal("b", names.CharText.text);
        Frame(() => Input.SetButton("R11", true));
        Assert.Equal("a", names.CharText.text);
    }

    [Fact]
    public void ObjectTogglerTogglesItsTargetOnTheKey()
    {
        var toggler = Add<ObjectToggler>();
        toggler.ButtonName = "t";
        toggler.Target = new GameObject("target").transform;
        Frame(() => Input.SetKey("t", true));
        Assert.False(toggler.Target.gameObject.activeSelf);
        // The toggle acts on key-down only, so the key is released and pressed again to bring the
        // target back.
        Frame(() => Input.SetKey("t", false));
        Frame(() => Input.SetKey("t", true));
        Assert.True(toggler.Target.gameObject.activeSelf);
    }
}
