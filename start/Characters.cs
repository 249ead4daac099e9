// The characters of CharacterContainer, as plain data in the game's own classes.
using UnityEngine;

public static class Characters
{
    public static CharacterContainer Build()
    {
        return Wiring.Add<CharacterContainer>(new GameObject("CharacterContainer"), ("characters", new CharacterData[0]));
    }
}
