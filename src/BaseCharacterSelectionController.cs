/*
 * Lets the player build a team. On enable it fills a grid with one clickable cell for each
 * available character, loads the saved team into the fixed slot buttons and highlights slot 0.
 * Clicking a grid cell puts that character into the highlighted slot and moves the highlight on.
 * If another slot already holds that character, the two slots swap. OnConfirm writes the team to
 * PlayerPrefs and PlayerInfo.SelectedTeam, then lets a subclass act on it through OnConfirmImpl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseCharacterSelectionController : BaseBehaviour
{
    [SerializeField] private GameObject characterCellPrefab;
    [SerializeField] private GameObject characterGridContent;
    [SerializeField] private PlayCharacterButton[] selectedCharacters;
    /// <summary>
    /// Returns a new list copy each time it is read, so callers cannot resize or replace the slot
    /// array through it.
    /// </summary>
    protected List<PlayCharacterButton> SelectedCharacters { get { return new List<PlayCharacterButton>(selectedCharacters); } }
    /// <summary>
    /// Setting the slot also repaints every slot button, so only the button at the new index shows
    /// as selected.
    /// </summary>
    public int SelectedSlot
    {
        get { return selectedSlot; }
        set
        {
            selectedSlot = value;
            for (int i = 0; i < selectedCharacters.Length; i++)
            {
                selectedCharacters[i].SetSelected(i == selectedSlot);
            }
        }
    }

    private int selectedSlot;

    /// <summary>
    /// The grid is rebuilt and the team reloaded each time this object is enabled, so changes to
    /// availability or saved prefs show up on the next opening.
    /// </summary>
    protected override void OnEnabled()
    {
        base.OnEnabled();

        GenerateGrid();

        PrepopulateSelectedTeam();
        
        SelectedSlot = 0;
    }

    private void GenerateGrid()
    {
        // Unity defers Destroy to the end of the frame, so removing old cells while walking the
        // children does not disturb the loop.
        foreach (Transform c in characterGridContent.transform)
        {
            Destroy(c.gameObject);
        }

        for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
        {
            if (!PlayerInfo.Instance.IsCharacterAvailable(i))
            {
                continue;
            }

            // Each cell subscribes this controller to its click event. Cells for disabled or
            // locked characters are never created.
            var newCell = Instantiate(characterCellPrefab, characterGridContent.transform, false).GetComponent<PlayCharacterButton>();
            newCell.Character = new CharacterInfo(i);
            newCell.OnClicked += Cell_OnClicked;
        }
    }

    private void PrepopulateSelectedTeam()
    {
        for (int i = 0; i < selectedCharacters.Length; i++)
        {
            // A slot with no saved entry defaults to the character id equal to its index.
            var characterId = PlayerPrefs.GetInt(PlayerPrefsKeys.TeamMember(i), i);
            selectedCharacters[i].Character = new CharacterInfo(characterId);
        }

        for (int i = 0; i < selectedCharacters.Length; i++)
        {
            // An unavailable id, or one held by more than one slot, is replaced. Example: saved
            // [3, 3, 5] replaces slot 0 with the lowest available id not in the team; slot 1 then
            // holds the only 3 and keeps it.
            if (!PlayerInfo.Instance.IsCharacterAvailable(selectedCharacters[i].Character.Id) || selectedCharacters.Count(c => c.Character.Id == selectedCharacters[i].Character.Id) > 1)
            {
                selectedCharacters[i].Character = GetFirstAvailableCharacterNotInTeam();
            }
        }
    }

    /// <summary>
    /// Scans ids in ascending order and returns the first one that is available and not held by any
    /// slot.
    /// </summary>
    private CharacterInfo GetFirstAvailableCharacterNotInTeam()
    {
        for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
        {
            if (!PlayerInfo.Instance.IsCharacterAvailable(i))
            {
                continue;
            }

            if (selectedCharacters.Any(c => c.Character.Id == i))
            {
                continue;
            }

            return new CharacterInfo(i);
        }

        // Thrown when every available character is already in the team.
        throw new Exception("NO Available characters");
    }

    private void Cell_OnClicked(CharacterInfo character)
    {
        // Clicking the character already in the highlighted slot opens its details instead. A cost
        // of 0 hides the buy button there.
        if (selectedCharacters[SelectedSlot].Character.Id == character.Id)
        {
            CharacterDetailsController.Instance.Character = new ShopCharacterInfo(character.Id, 0);
            CharacterDetailsController.Instance.Show();
            return;
        }

        // If the clicked character sits in another slot, that slot takes the highlighted slot's
        // old character, so no id appears twice.
        foreach (var c in selectedCharacters)
        {
            if (c.Character.Id == character.Id)
            {
                c.Character = selectedCharacters[SelectedSlot].Character;
                break;
            }
        }

        selectedCharacters[SelectedSlot].Character = character;
        // Wraps around: with three slots, slot 2 moves on to slot 0.
        SelectedSlot = (SelectedSlot + 1) % selectedCharacters.Length;
    }

    public void OnConfirm()
    {
        for (int i = 0; i < SelectedCharacters.Count; i++)
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.TeamMember(i), SelectedCharacters[i].Character.Id);
        }

        // PlayerInfo's list follows slot order, matching the indices used for the PlayerPrefs keys
        // above.
        PlayerInfo.Instance.SelectedTeam = SelectedCharacters.Select(c => c.Character.Id).ToList();

        OnConfirmImpl();
    }

    protected abstract void OnConfirmImpl();
}
