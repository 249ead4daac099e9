/*
 * Keeps a single scene-wide holder of the character data array, reachable through a static
 * accessor, and reports every index of that array as a set of character ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterContainer : BaseBehaviour
{
    private static CharacterContainer instance;

    public CharacterData[] characters;

    public static CharacterContainer Instance => CharacterContainer.instance;

    protected override void OnAwake()
    {
        base.OnAwake();

        // A later copy destroys its own game object, so the first instance stays the one the
        // accessor returns.
        if (CharacterContainer.instance != null)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        CharacterContainer.instance = this;
    }

    public HashSet<int> All
    {
        get
        {
            var ids = new HashSet<int>();

            for (int i = 0; i < this.characters.Length; ++i)
            {
                ids.Add(i);
            }

            return ids;
        }
    }
}
