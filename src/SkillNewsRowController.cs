/*
 * News row showing a skill's icon and name, plus an optional description.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillNewsRowController : BaseNewsController
{
	[SerializeField] private Image icon;
	[SerializeField] private Text skillName;
	[SerializeField] private Text description;

	public override void OnNewsResponseSet()
	{
		icon.sprite = NewsResponse.Skill.Icon;
		skillName.text = NewsResponse.Skill.Name;

		// A null description hides its text object instead of showing an empty line.
		description.gameObject.SetActive(NewsResponse.Description != null);
		description.text = NewsResponse.Description;
	}
}
