/*
 * Tests the menu components: canvas and outfit selection, the cursor, the name, image and item
 * switchers, the character-settings toggle and the character HUD. Names builds a ChangeName with
 * three names, text colours and background colours, plus the Text and Image it writes to;
 * InputTests reuses it. Most checks read positions or UI values after a set number of steps of a
 * given length.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    internal static ChangeName Names()
    {
        var names = Add<ChangeName>("name");
        names.Names = new[] { "a", "b", "c" };
        names.Colors = new[] { Color.red, Color.green, Color.blue };
        names.BColors = new[] { Color.white, Color.black, Color.yellow };
        names.CharText = Add<Text>("text");
        names.Background = Add<Image>("background");
        return names;
    }

    [Fact]
    public void SetCanvasShowsOnlyTheCanvasAtIndex()
    {
        var menu = Add<MenuManager>();
        menu.Canvases.AddRange(new[] { new GameObject("a"), new GameObject("b") });
        menu.SetCanvas(1);
        Assert.Equal(new[] { false, true }, menu.Canvases.Select(c => c.activeSelf));
        menu.SetCanvas(2);
        // Index 2 is past the end of the two canvases; SetCanvas throws nothing and leaves the
        // states from SetCanvas(1) as they were.
        Assert.Equal(new[] { false, true }, menu.Canvases.Select(c => c.activeSelf));
    }

    [Fact]
    public void CursorMovesInsideItsParentAndGlidesToTheNearestFocus()
    {
        var panel = new GameObject("panel", typeof(RectTransform));
        ((RectTransform)panel.transform).sizeDelta = new Vector2(100, 100);
        var cursorObject = new GameObject("cursor", typeof(RectTransform));
        cursorObject.transform.SetParent(panel.transform);
        ((RectTransform)cursorObject.transform).sizeDelta = new Vector2(10, 10);
        var cursor = cursorObject.AddComponent<Cursor>();
        cursor.FocusObjectContainer = new GameObject("buttons").transform;
        new GameObject("near").transform.SetParent(cursor.FocusObjectContainer);
        cursor.FocusObjectContainer.Cast<Transform>().First().localPosition = new Vector3(40, 0, 0);
        new GameObject("far").transform.SetParent(cursor.FocusObjectContainer);
        cursor.FocusObjectContainer.Cast<Transform>().Last().localPosition = new Vector3(-40, 40, 0);
        cursor.MoveX(1);
        Steps(3, 1);
        // Three one-second steps at full input move the cursor 15 units, so it travels 5 units per
        // second.
        Near(new Vector3(15, 0, 0), cursor.transform.localPosition);
        Steps(20, 1);
        // Twenty more seconds would carry it far past the panel, but it stops at 45: half the
        // 100-wide panel less half the 10-wide cursor.
        Near(new Vector3(45, 0, 0), cursor.transform.localPosition);
        cursor.MoveX(0);
        Steps(1, 1);
        // With input released, the cursor goes to the nearest focus object, near at (40, 0, 0), 5
        // units away, rather than far at (-40, 40, 0), and gets there within one step.
        Near(new Vector3(40, 0, 0), cursor.transform.localPosition);
    }

    [Fact]
    public void ChangeNameCyclesNameAndColoursBothWays()
    {
        var names = Names();
        names.ActivateR1();
        // R1 from index 0 wraps back to the last entry, c, with blue text and a yellow background.
        Assert.Equal(("c", Color.blue, Color.yellow), (names.CharText.text, names.CharText.color, names.Background.color));
        names.ActivateL1();
        names.ActivateL1();
        // Two L1 steps go c, a, b, and name, text colour and background colour always come from
        // the same index.
        Assert.Equal(("b", Color.green, Color.black), (names.CharText.text, names.CharText.color, names.Background.color));
    }

    [Fact]
    public void SwitchCharImageCyclesTheSelectedAndNextImages()
    {
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var images = Add<SwitchCharImage>();
        images.CharacterList = sprites;
        images.CharacterImageSelected = Add<Image>();
        images.CharacterImageNext = Add<Image>();
        Steps(1);
        Assert.Same(sprites[1], images.CharacterImageNext.sprite);
        images.InvokeNegative();
        // Negative from index 0 wraps the selected image to sprites[2], while Next shows
        // sprites[1].
        Assert.Equal(new[] { sprites[2], sprites[1] }, new[] { images.CharacterImageSelected.sprite, images.CharacterImageNext.sprite });
        images.InvokePositive();
        images.InvokePositive();
        // Two positive steps go 2, 0, 1, leaving Selected on sprites[1] and Next on sprites[2].
        Assert.Equal(new[] { sprites[1], sprites[2] }, new[] { images.CharacterImageSelected.sprite, images.CharacterImageNext.sprite });
    }

    [Fact]
    public void SwitchUpDownSlidesTheCurrentItemOutAndTheNextIn()
    {
        var items = Enumerable.Range(0, 3).Select(i => (RectTransform)new GameObject("item" + i, typeof(RectTransform)).transform).ToArray();
        foreach (var item in items) (item.sizeDelta, item.position) = (new Vector2(100, 100), new Vector3(0, 5, 0));
        var switcher = Add<SwitchUpDown>();
        switcher.ObjectsToSwitch = items;
        switcher.MiddlePos = (RectTransform)new GameObject("middle", typeof(RectTransform)).transform;
        switcher.Distance = 1;
        Steps(1);
        switcher.ActivateL1();
        Steps(1, 0.5f);
        // Half a second in, the incoming item 1 is at y 50, halfway down from one item height (100
        // × Distance 1) above the middle.
        Near(new Vector3(0, 50, 0), items[1].position);
        Steps(2, 0.5f);
        Near(new Vector3(0, -100, 0), items[0].position);
        // After a full second the outgoing item 0 has dropped 100 below the middle and item 1 has
        // arrived.
        Near(Vector3.zero, items[1].position);
        switcher.ActivateR1();
        switcher.ActivateR1();
        // Right after two R1 calls, with no step between them, item 0, the target of the first
        // call, is already at the middle.
        Near(Vector3.zero, items[0].position);
        Steps(3, 0.5f);
        // Item 2, the target of the second call, reaches the middle within 1.5 s.
        Near(Vector3.zero, items[2].position);
    }

    [Fact]
    public void OpenCharSettingsTogglesInfoAndSelect()
    {
        var open = Add<OpenCharSettings>();
        open.CharInfo = new GameObject("info");
        open.CharSelect = new GameObject("select");
        Steps(1);
        open.Activate();
        Assert.Equal((false, true), (open.CharInfo.activeSelf, open.CharSelect.activeSelf));
        open.Activate();
        // Each Activate swaps which of info and select is shown; after the first step, before any
        // call, info is the one shown.
        Assert.Equal((true, false), (open.CharInfo.activeSelf, open.CharSelect.activeSelf));
    }

    [Fact]
    public void SetOutfitShowsOnlyTheNamedClass()
    {
        var outfits = Add<OutfitManager>();
        foreach (var n in new[] { "Mage", "Knight" })
            outfits.Classes.Add(new OutfitManager.ClassName { Name = n, ClassObject = new GameObject(n) });
        outfits.SetOutfit("Knight");
        // Only the entry whose Name matches is activated, and every other class object is hidden.
        Assert.Equal(new[] { false, true }, outfits.Classes.Select(c => c.ClassObject.activeSelf));
    }

    [Fact]
    public void CharHudColoursEveryImageAndSetsNameHpAndAp()
    {
        var hud = Add<CharHUDManager>();
        hud.HUDColor = Add<ChangeColorPlayerHUD>();
        hud.HUDColor.ListOfComponents = new[] { Add<Image>(), Add<Image>() };
        hud.HUDColor.PlayerColor = Color.red;
        (hud.PlayerName, hud.HpSlider, hud.ApSlider) = (Add<Text>(), Add<Slider>(), Add<Slider>());
        Steps(1);
        // The first step applies PlayerColor to every image in ListOfComponents.
        Assert.All(hud.HUDColor.ListOfComponents, i => Assert.Equal(Color.red, i.color));
        hud.SetColor(Color.green);
        hud.SetName("Ann");
        hud.SetHP(30);
        hud.SetAP(7);
        Steps(1);
        Assert.All(hud.HUDColor.ListOfComponents, i => Assert.Equal(Color.green, i.color));
        // By the next step the new colour reaches every image, the name reaches the text, and HP
        // and AP become the slider values 30 and 7.
        Assert.Equal(("Ann", 30f, 7f), (hud.PlayerName.text, hud.HpSlider.value, hud.ApSlider.value));
    }
}
