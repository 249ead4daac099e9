// The menu scene, built in code as the Unity scene held it: only the objects and serialized
// fields the scripts use.
using UnityEngine;

public static class MenuScene
{
    public static void Build()
    {
        Characters.Build();
    }

    /// <summary>What the scene's start event did: the version check.</summary>
    public static void Start()
    {
    }

    /// <summary>Runs the WikiGenerator over every character, printing the wiki markup.</summary>
    public static void RunWikiGenerator()
    {
        Wiring.Add<WikiGenerator>(new GameObject("WikiGenerator"));
        Engine.Frame();
    }
}
