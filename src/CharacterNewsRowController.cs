/*
 * News row showing one character's icon, built from CharacterId, and its name, taken from the
 * response's Character.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterNewsRowController : BaseNewsController
{
	[SerializeField] private NewsCharacterIcon icon;
	[SerializeField] private Text characterName;

	public override void OnNewsResponseSet()
	{
		icon.Character = new CharacterInfo(NewsResponse.CharacterId);
		characterName.text = NewsResponse.Character.Name;
	}
}
