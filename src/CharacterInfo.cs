/*
 * Snapshots one character's entry from CharacterContainer by index. The trait, both skills, name,
 * description and avatar sprites are read once in the constructor and then exposed read-only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterInfo
{
    private IHasDescription trait;
    private IHasDescription skill1, skill2;
    private string charName;
    private string description;
    private List<Sprite> sprites;
    private int id;

    public CharacterInfo(int id)
    {
        // The id is used directly as an index, so it must be a valid position in the characters
        // collection.
        var data = CharacterContainer.Instance.characters[id];
        trait = data.TraitPrefab;
        skill1 = data.Skill1Prefab;
        skill2 = data.Skill2Prefab;
        this.id = id;
        charName = data.Name;
        description = data.Description;
        // Copies the sprite of each renderer on the avatar prefab into a new list, in the prefab's
        // order.
        sprites = new List<Sprite>(data.AvatarPrefab.Sprites.Select(sr => sr.sprite));
    }

    public IHasDescription Trait
    {
        get { return trait; }
    }

    public IHasDescription Skill1
    {
        get { return skill1; }
    }

    public IHasDescription Skill2
    {
        get { return skill2; }
    }

    public string Name
    {
        get { return charName; }
    }

    public string Description
    {
        get { return description; }
    }

    public List<Sprite> Sprites
    {
        get { return sprites; }
    }

    public int Id
    {
        get { return id; }
    }
}
