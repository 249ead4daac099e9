/*
 * On start, writes one wiki template to the console for each character in CharacterContainer and
 * for each extra character set in the inspector. GenerateWiki fills a Character template with data
 * from the attack skill, Health, the trait and up to two skills. GetWikiMarkupFromRichText then
 * turns Unity rich-text colour tags into HTML spans before the text is logged.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class WikiGenerator : BaseBehaviour
{
	[SerializeField] private CharacterData[] additionalCharacters;

	protected override void OnStart()
	{
		base.OnStart();
		foreach (CharacterData character in CharacterContainer.Instance.characters)
		{
			Debug.Log(GetWikiMarkupFromRichText(GenerateWiki(character)));
		}
		foreach (CharacterData character in additionalCharacters)
		{
			Debug.Log(GetWikiMarkupFromRichText(GenerateWiki(character)));
		}
	}

	/// <summary>
	/// In a format string each {{ prints one brace, so {{{{ and }}}} print the template's {{ and
	/// }}. A range of 0 prints as self cast. A missing Skill1Prefab or Skill2Prefab leaves all six
	/// of that skill's fields empty. The conditionals group to the right, so the range test runs
	/// only when the prefab exists. The cost field is always empty.
	/// </summary>
	private string GenerateWiki(CharacterData character)
	{
		// Script to generate wiki shit
		string wikiString = String.Format(@"{{{{Character
  |name={0}
  |icon={1}.png
  |damage={2}
  |damage_type={3}
  |range={4}
  |hp={5}
  |cost={6}
  |release={7}
  |trait_name={8}
  |trait_icon={9}.png
  |trait_desc={10}
  |skill1name={11}
  |skill1icon={12}.png
  |skill1desc={13}
  |skill1range={14}
  |skill1cost={15}
  |skill1cooldown={16}
  |skill2name={17}
  |skill2icon={18}.png
  |skill2desc={19}
  |skill2range={20}
  |skill2cost={21}
  |skill2cooldown={22}
}}}}
",
  character.Name, // name				0
  character.Name.ToLower(), // icon			1
  character.attackSkillPrefab.GetComponent<AttackSkill>().BaseDamage, // damage		2
  TextConstants.Damage(character.attackSkillPrefab.GetComponent<AttackSkill>().DamageType == DamageType.MAGICAL ? "Magical" : "Physical", character.attackSkillPrefab.GetComponent<AttackSkill>().DamageType),
  (character.attackSkillPrefab.GetComponent<AttackSkill>().GetRange == 0 ? "Self cast" : character.attackSkillPrefab.GetComponent<AttackSkill>().GetRange.ToString()), // range  4
  character.GetComponent<Health>().BaseValue, // hp	5
  string.Empty, // cost	6
  "30-06-2017", // release	7
  character.TraitPrefab.GetComponent<Trait>().Name, // Trait_name	8
  character.TraitPrefab.GetComponent<Trait>().Icon.name, // Trait_icon 9
  character.TraitPrefab.GetComponent<Trait>().Description, // Trait_desc 10
  character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().Name, // skill1name 11
  character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().Icon.name, // skill1icon 12
  character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().Description, // skill1desc 13
  character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().GetRange == 0 ? "Self Cast" : character.Skill1Prefab.GetComponent<Skill>().GetRange.ToString(), // skill1range 14
	character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().Cost.ToString(), // skill1cost 15
  character.Skill1Prefab == null ? string.Empty : character.Skill1Prefab.GetComponent<Skill>().Cooldown.ToString(), // skill1cooldown 16
  character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().Name,// skill2name 17
  character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().Icon.name,// skill2icon 18
  character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().Description,// skill2desc 19
  character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().GetRange == 0 ? "Self Cast" : character.Skill2Prefab.GetComponent<Skill>().GetRange.ToString(),// skill2range 20
	character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().Cost.ToString(), // skill2cost 21
	character.Skill2Prefab == null ? string.Empty : character.Skill2Prefab.GetComponent<Skill>().Cooldown.ToString() // skill2cooldown 22
	);
		return wikiString;
	}

	private string GetWikiMarkupFromRichText(string text)
	{
		// Captures exactly the seven characters after color=, such as #ff0000, and consumes
		// anything else up to the closing >, which drops a trailing alpha pair.
		string pattern = @"<color=(.......)[^>]*";
		Regex r = new Regex(pattern);
		// The > that is left behind closes the new span tag; e.g. <color=#ff0000ff>Fire</color>
		// becomes <span style="color:#ff0000">Fire</span>.
		return r.Replace(text, "<span style=\"color:$1\"").Replace("</color>", "</span>");
	}
}
