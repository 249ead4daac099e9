using System;
using System.IO;
using Xunit;

public class WikiTests : SceneTest
{
    /// <summary>
    /// The wiki generator prints one {{Character block per character of the container, with the
    /// texts of its skills (Fia's meteor among them).
    /// </summary>
    [Fact]
    public void TheWikiGeneratorPrintsEveryCharacter()
    {
        var container = Characters.Build();
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            MenuScene.RunWikiGenerator();
        }
        finally
        {
            Console.SetOut(console);
        }
        var wiki = output.ToString();
        Assert.DoesNotContain("Exception", wiki);
        Assert.Equal(container.characters.Length, wiki.Split("{{Character").Length - 1);
        foreach (var name in new[] { "Nyx", "Chase", "Fia", "Galen", "Ogg" })
            Assert.Contains("|name=" + name + "\n", wiki);
        Assert.Contains("Fia summons a meteor that will land on target field after 1 turn.", wiki);
    }
}
