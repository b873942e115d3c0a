/*
 * Drives the animation, prefab, gizmo and level-loading behaviours through the scene helpers
 * inherited from Scene, checking results after fixed numbers of steps. Clips gives a component an
 * Animation of half-second clips, and Loader builds a LoadLevel wired to fresh text, slider and
 * canvas objects with two registered levels; several tests share both. The gizmo check reuses the
 * Line and Beam helpers from PathTests and CombatTests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimationTests : Scene
{
    /// <summary>
    /// Reuses the component's Animation or adds one, adds one 0.5 s clip per name and makes the
    /// first name the default clip, so names must hold at least one entry or names[0] fails.
    /// </summary>
    static Animation Clips(Component owner, params string[] names)
    {
        var anim = owner.GetComponent<Animation>() ?? owner.gameObject.AddComponent<Animation>();
        foreach (var n in names) anim.AddClip(new AnimationClip { name = n, length = 0.5f }, n);
        anim.clip = anim[names[0]].clip;
        return anim;
    }

    [Fact]
    public void EffectGoesWhenItsAnimationEnds()
    {
        var effect = Add<Effect>();
        effect.AnimHandler = Clips(effect, "burst");
        // Five steps leave the effect alive and two more remove it, so it goes once its 0.5 s clip
        // has played out at the 0.1 s per step shown by the next test.
        Steps(5);
        Assert.True(effect != null);
        Steps(2);
        // A destroyed Unity object still has a C# reference, but Unity's == reports it as null,
        // which is why these checks use == rather than Assert.Null.
        Assert.True(effect == null);
    }

    [Fact]
    public void AnimationControllerPlaysForwardAndBackFromTheEnd()
    {
        var controller = Add<AnimationController>();
        var anim = Clips(controller, "open");
        anim.playAutomatically = false;
        Steps(1);
        controller.Play();
        Steps(2);
        // Two steps of forward play put the clip at 0.2 s, so each step advances it by 0.1 s.
        Assert.Equal(0.2f, anim["open"].time, 3);
        Steps(4);
        // Four more steps would reach 0.6, past the 0.5 s length, so forward play has stopped at
        // the end; reversing from there, one step brings time back to 0.4.
        controller.PlayReverse();
        Steps(1);
        Assert.Equal(0.4f, anim["open"].time, 3);
    }

    [Fact]
    public void SwitchAnimateRunsTheCallbackAtTheEndOrOnInterruption()
    {
        var log = new List<string>();
        var switcher = Add<SwitchAnimate>();
        switcher.AnimationComponent = Clips(switcher, "left", "right");
        (switcher.AnimationNamePositive, switcher.AnimationNameNegative) = ("right", "left");
        switcher.CallBackFunctionsPositive.AddListener(() => log.Add("positive"));
        switcher.CallBackFunctionsNegative.AddListener(() => log.Add("negative"));
        Steps(7);
        // AnimateNegative starts the left clip at its end, 0.5 s, and runs it backward, so two
        // steps later its time is 0.3.
        switcher.AnimateNegative();
        Assert.Equal(0.5f, switcher.AnimationComponent["left"].time);
        Steps(2);
        Assert.Equal(0.3f, switcher.AnimationComponent["left"].time, 3);
        // The negative animation is still running, so starting the positive one runs the negative
        // callback at once; seven steps, past the 0.5 s clip, then add the positive callback.
        switcher.AnimatePositive();
        Assert.Equal(new[] { "negative" }, log);
        Steps(7);
        Assert.Equal(new[] { "negative", "positive" }, log);
    }

    [Fact]
    public void EvolvePrefabClearsItsLinksAndHidesItsChildren()
    {
        var prefab = Add<PrefabEvolution.EvolvePrefab>();
        var child = new GameObject("child");
        child.transform.SetParent(prefab.transform);
        Steps(1);
        // The ?? result is null only when both lists are null, so this checks that one step clears
        // Links and Modifications.
        Assert.Null(prefab.Links ?? prefab.Modifications);
        // SendMessage calls the methods by name; each call must set or clear only the
        // HideInHierarchy bit on the child, leaving its other flags at None.
        prefab.SendMessage("HideInternals");
        Assert.Equal(HideFlags.HideInHierarchy, child.hideFlags);
        prefab.SendMessage("ShowInternals");
        Assert.Equal(HideFlags.None, child.hideFlags);
    }

    [Fact]
    public void GizmosDrawThePathsAndMarkers()
    {
        var visualizer = Add<DoublePathVisualizer>();
        visualizer.Path1 = PathTests.Line(Vector3.zero, Vector3.zero, new Vector3(4, 0, 0));
        visualizer.Path2 = PathTests.Line(Vector3.up, Vector3.zero, new Vector3(4, 0, 0));
        var handler = Add<PositionHandler>();
        (handler.Average, handler.Midpoint, handler.Leftmost, handler.Righttmost) = (visualizer.transform, visualizer.transform, visualizer.transform, visualizer.transform);
        CombatTests.Beam(handler);
        EngineLoop.DrawGizmos(handler.gameObject);
        var red = Gizmos.Drawn.Where(g => g.kind == "Line" && g.color == Color.red).ToList();
        Assert.Equal(11, red.Count);
        // Every red line rises exactly 1 in y, the Vector3.up offset between Path2 and Path1, so
        // each one runs from one path to the other.
        Assert.All(red, l => Assert.Equal(1, (l.to - l.from).y, 3));
        Assert.InRange(Gizmos.Drawn.Count(g => g.kind == "Line" && g.color == Color.blue), 200, 202);
        Assert.Equal(6, Gizmos.Drawn.Count(g => g.kind == "Sphere"));
    }

    /// <summary>
    /// Each registered level builds a single named GameObject, so the one Transform left after a
    /// load shows which level was built.
    /// </summary>
    static LoadLevel Loader()
    {
        var loader = Add<LoadLevel>("loader");
        loader.LoadingScreenCanvas = new GameObject("canvas");
        (loader.LoadingText, loader.LoadingSlider) = (Add<Text>(), Add<Slider>());
        EngineLoop.AddLevel("Arena", () => new GameObject("arena"));
        EngineLoop.AddLevel("Menu", () => new GameObject("menu"));
        return loader;
    }

    [Fact]
    public void LoadLevelShowsProgressThenSwapsTheScene()
    {
        var loader = Loader();
        Steps(1);
        loader.Load("Arena");
        var seen = new List<string>();
        // The loop records the text and slider before each step, starting before the first; the
        // values 0, 0, 30, 60, 90 show progress starting one frame late and rising 30 per step,
        // with the text percentage matching the slider.
        for (int i = 0; i < 5; i++, Steps(1)) seen.Add(loader.LoadingText.text + " " + loader.LoadingSlider.value);
        Assert.Equal(new[] { "Loading 0% 0", "Loading 0% 0", "Loading 30% 30", "Loading 60% 60", "Loading 90% 90" }, seen);
        Assert.True(loader.LoadingScreenCanvas.activeSelf);
        Steps(1);
        // The scene swap destroys the loader together with the rest of the old scene, and only the
        // arena object remains.
        Assert.True(loader == null);
        Assert.Equal("arena", Object.FindObjectOfType<Transform>().name);
        loader = Loader();
        // Exit is checked on a second loader because the first one went with the old scene.
        loader.Exit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DebugScenePopulaterMakesAButtonPerLevel()
    {
        var loader = Loader();
        var button = Add<Button>("button");
        Add<Text>("label", button.transform);
        var populater = Add<DebugScenePopulater>("levels");
        populater.ButtonPrefab = button.gameObject;
        // levelNames is non-public, so reflection sets the list that the populater builds its
        // buttons from.
        typeof(DebugScenePopulater).GetField("levelNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(populater, new List<string> { "Arena", "Menu" });
        Steps(1);
        var buttons = populater.transform.Cast<Transform>().Select(t => t.GetComponent<Button>()).ToList();
        // One button per name is placed under the populater in list order, each labelled through
        // the Text child copied from the prefab.
        Assert.Equal(new[] { "Arena", "Menu" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // Clicking the second button loads Menu, and after five steps the menu object is the
        // Transform that is found.
        buttons[1].onClick.Invoke();
        Steps(5);
        Assert.Equal("menu", Object.FindObjectOfType<Transform>().name);
    }
}
