using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UtilExtend;
using Xunit;

public class StringButtonTests
{
    private readonly Sprite spUncheck = new Sprite { name = "uncheck" };
    private readonly Sprite spChecked = new Sprite { name = "checked" };

    private static Sprite[] sprites(params string[] names)
    {
        return System.Array.ConvertAll(names, name => new Sprite { name = name });
    }

    /// <summary>A string button laid out as its scene has it, woken and started.</summary>
    private StringButton build()
    {
        CCStaveSpriteSet spriteSet = new GameObject("spriteSet").AddComponent<CCStaveSpriteSet>();
        spriteSet.tunerSprites = sprites("E", "F");
        spriteSet.chordNameSprites = sprites("b", "#");
        spriteSet.transparent = new Sprite { name = "transparent" };

        GameObject root = new GameObject("StringButton");
        GameObject bgImg = PanelTests.add<Image>(root, "bgImg").gameObject;
        PanelTests.add<Image>(bgImg, "SelectedFlagImg").gameObject.SetActive(false);
        PanelTests.add<Image>(root, "name");
        PanelTests.add<Image>(PanelTests.add<Image>(root, "name1").gameObject, "Image");
        StringButton button = root.AddComponent<StringButton>();
        button.spUncheck = spUncheck;
        button.spChecked = spChecked;
        button.setSpriteSet(spriteSet);
        root.SendMessage("Start");
        return button;
    }

    private static Image image(StringButton button, string name)
    {
        return GameObjectPanelExtend.getChildByName(button.gameObject, name).GetComponent<Image>();
    }

    private static void click(StringButton button)
    {
        EventTriggerListener.Get(button.gameObject).OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void StringButtonShowsItsNameTogglesOnClickAndShowsTheSelection()
    {
        StringButton button = build();
        List<string> calls = new List<string>();
        button.index = 3;
        button.clickImpl = (index, check) => calls.Add(index + " " + check);

        button.setStringName("E");
        Assert.Equal("E", image(button, "name").sprite.name);
        Assert.True(image(button, "name").gameObject.activeSelf);
        Assert.False(image(button, "name1").gameObject.activeSelf);

        click(button);
        Assert.True(button.isCheck);
        Assert.Same(spChecked, image(button, "bgImg").sprite);
        Assert.Equal(Color.black, image(button, "name").color);

        click(button);
        Assert.Equal(new[] { "3 True", "3 False" }, calls);
        Assert.Same(spUncheck, image(button, "bgImg").sprite);
        Assert.Equal(new Color(0x7E / 255f, 0xCF / 255f, 0xF4 / 255f, 1f), image(button, "name").color);

        button.setSelect(true);
        Assert.True(button.getIsSelected());
        Assert.True(image(button, "SelectedFlagImg").gameObject.activeSelf);
    }

    [Fact]
    public void StringNameWithAnAccidentalShowsTheLetterWithAFlatOrSharpAndAnEmptyNameIsTransparent()
    {
        StringButton button = build();

        button.setStringName("Eb");
        Assert.Equal("E", image(button, "name1").sprite.name);
        Assert.Equal("b", image(button, "Image").sprite.name);
        Assert.True(image(button, "name1").gameObject.activeSelf);
        Assert.False(image(button, "name").gameObject.activeSelf);

        button.setStringName("F#");
        Assert.Equal("F", image(button, "name1").sprite.name);
        Assert.Equal("#", image(button, "Image").sprite.name);

        button.setStringName("");
        Assert.Equal("transparent", image(button, "name").sprite.name);
    }

    [Fact]
    public void DisabledStringButtonIsDimmedAndIgnoresClicks()
    {
        StringButton button = build();
        bool called = false;
        button.clickImpl = (index, check) => called = true;

        button.setEnable(false);
        click(button);
        Assert.False(button.isCheck);
        Assert.False(called);
        Assert.Equal(0.4f, image(button, "Image").color.a);
        Assert.Equal(0.4f, image(button, "SelectedFlagImg").color.a);

        button.setEnable(true);
        Assert.Equal(1f, image(button, "Image").color.a);
        click(button);
        Assert.True(button.isCheck);
    }
}
