using System;
using UnityEngine;
using UnityEngine.UI;
using UtilExtend;

/// <summary>
/// What Unity's scene would load: each panel's GameObjects with the children and components that its
/// code looks up and its inspector fields set, woken and started. Sprites are blank placeholders with
/// names only. The tests build through it too.
/// </summary>
public static class Scene
{
    /// <summary>A child GameObject of parent with a T on it.</summary>
    public static T add<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    public static HongBaoPanel hongBaoPanel(string hbDesc, string hbAmount)
    {
        GameObject root = new GameObject("HongBaoPanel");
        HongBaoPanel panel = root.AddComponent<HongBaoPanel>();
        panel.closeBtn = add<Button>(root, "closeBtn");
        panel.openBtn = add<Button>(root, "openBtn");
        panel.goBtn = add<Button>(root, "goBtn");
        panel.nameText = add<Text>(root, "nameText");
        panel.amountText = add<Text>(root, "amountText");
        panel.anim = add<Animator>(root, "anim");
        panel.anim.enabled = false;
        panel.closeBtn.gameObject.SetActive(false);
        panel.hbDesc = hbDesc;
        panel.hbAmount = hbAmount;
        root.SendMessage("Start");
        return panel;
    }

    private static Sprite[] sprites(params string[] names)
    {
        return Array.ConvertAll(names, name => new Sprite { name = name });
    }

    public static StringButton stringButton()
    {
        CCStaveSpriteSet spriteSet = new GameObject("spriteSet").AddComponent<CCStaveSpriteSet>();
        spriteSet.tunerSprites = sprites("A", "B", "C", "D", "E", "F", "G");
        spriteSet.chordNameSprites = sprites("b", "#");
        spriteSet.transparent = new Sprite { name = "transparent" };

        GameObject root = new GameObject("StringButton");
        GameObject bgImg = add<Image>(root, "bgImg").gameObject;
        add<Image>(bgImg, "SelectedFlagImg").gameObject.SetActive(false);
        add<Image>(root, "name");
        add<Image>(add<Image>(root, "name1").gameObject, "Image");
        StringButton button = root.AddComponent<StringButton>();
        button.spUncheck = new Sprite { name = "uncheck" };
        button.spChecked = new Sprite { name = "checked" };
        button.setSpriteSet(spriteSet);
        root.SendMessage("Start");
        return button;
    }

    /// <summary>The Image on the string button's child of that name.</summary>
    public static Image image(StringButton button, string name)
    {
        return GameObjectPanelExtend.getChildByName(button.gameObject, name).GetComponent<Image>();
    }
}
