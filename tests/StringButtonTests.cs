/*
 * xUnit tests build a StringButton with the statically imported Scene helpers, fire clicks through
 * its EventTriggerListener, and check named child images for sprite, color, alpha and active
 * state. They cover toggling, the callback, accidental names and enabling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Scene;

public class StringButtonTests
{
    /// <summary>
    /// Sends the click through the listener on the button's GameObject, the same path a pointer
    /// click takes, with empty event data.
    /// </summary>
    private static void click(StringButton button)
    {
        EventTriggerListener.Get(button.gameObject).OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void StringButtonShowsItsNameTogglesOnClickAndShowsTheSelection()
    {
        StringButton button = stringButton();
        List<string> calls = new List<string>();
        button.index = 3;
        // Each callback is logged as "index check", so the list records both the button's index
        // and its checked state for every click.
        button.clickImpl = (index, check) => calls.Add(index + " " + check);

        button.setStringName("E");
        Assert.Equal("E", image(button, "name").sprite.name);
        Assert.True(image(button, "name").gameObject.activeSelf);
        Assert.False(image(button, "name1").gameObject.activeSelf);

        click(button);
        Assert.True(button.isCheck);
        Assert.Equal("checked", image(button, "bgImg").sprite.name);
        Assert.Equal(Color.black, image(button, "name").color);

        // The second click unchecks the button, so the log holds both calls in click order.
        click(button);
        Assert.Equal(new[] { "3 True", "3 False" }, calls);
        Assert.Equal("uncheck", image(button, "bgImg").sprite.name);
        // The unchecked tint is hex 7E, CF, F4 at full alpha, each channel divided by 255 into
        // Unity's 0 to 1 range.
        Assert.Equal(new Color(0x7E / 255f, 0xCF / 255f, 0xF4 / 255f, 1f), image(button, "name").color);

        button.setSelect(true);
        Assert.True(button.getIsSelected());
        Assert.True(image(button, "SelectedFlagImg").gameObject.activeSelf);
    }

    [Fact]
    public void StringNameWithAnAccidentalShowsTheLetterWithAFlatOrSharpAndAnEmptyNameIsTransparent()
    {
        StringButton button = stringButton();

        // A letter plus an accidental is split: the letter goes to name1, the accidental to Image,
        // and name is hidden.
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
        StringButton button = stringButton();
        bool called = false;
        button.clickImpl = (index, check) => called = true;

        // A disabled button ignores the click and dims Image and SelectedFlagImg to alpha 0.4.
        // Enabling it restores alpha 1 and clicks work again.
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
