/*
 * News row that shows one character icon for each id in the response's CharacterIdList, added to a
 * horizontal layout in list order.
 */
using UnityEngine;

public class CharacterListNewsRowController : BaseNewsController
{
    [SerializeField] private NewsCharacterIcon iconPrefab;
    [SerializeField] private UnityEngine.UI.HorizontalLayoutGroup iconContainer;

    public override void OnNewsResponseSet()
    {
        foreach (var characterId in NewsResponse.CharacterIdList)
        {
            var newCharacter = Instantiate(iconPrefab, iconContainer.transform);
            newCharacter.Character = new CharacterInfo(characterId);
        }
    }
}
