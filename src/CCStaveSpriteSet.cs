using UnityEngine;

/// <summary>
/// The sprites of the stave and tuner texts, set in the inspector and found by their names.
/// </summary>
public class CCStaveSpriteSet : MonoBehaviour
{
    public Sprite[] tunerSprites;
    public Sprite[] chordNameSprites;
    public Sprite transparent;

    public Sprite getTunerSprite(string letter)
    {
        return findByName(tunerSprites, letter);
    }

    public Sprite getChordNameSprite(string name)
    {
        return findByName(chordNameSprites, name);
    }

    private static Sprite findByName(Sprite[] sprites, string name)
    {
        return System.Array.Find(sprites, sprite => sprite.name == name);
    }
}
