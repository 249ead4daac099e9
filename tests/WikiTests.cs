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

    /// <summary>
    /// Every id of the container (the ranked draft needs at least 12) gives a CharacterInfo, and
    /// every skill and trait of it reads its name and description.
    /// </summary>
    [Fact]
    public void EveryCharacterHasItsInfoAndTexts()
    {
        var container = Characters.Build();
        Assert.True(container.characters.Length >= 12);
        for (int id = 0; id < container.characters.Length; id++)
        {
            var info = new CharacterInfo(id);
            var data = container.characters[id];
            Assert.Equal(id, info.Id);
            foreach (var text in new IHasDescription[] { info.Trait, info.Skill1, info.Skill2, data.attackSkillPrefab.GetComponent<AttackSkill>() })
            {
                Assert.NotEmpty(text.Name);
                Assert.NotEmpty(text.Description);
            }
        }
    }
}
