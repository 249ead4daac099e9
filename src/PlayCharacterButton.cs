/*
 * Character button for team selection. It reports clicks through the OnClicked event and shows
 * whether it is the highlighted slot by tinting its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayCharacterButton : CharacterButton<CharacterInfo>
{
    public delegate void ClickDelegate(CharacterInfo character);
    public event ClickDelegate OnClicked;

    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    public void OnClick()
    {
        if (OnClicked != null)
        {
            OnClicked(Character);
        }
    }

    public void SetSelected(bool selected)
    {
        // Selected shows full white; unselected is dimmed to 80% grey.
        GetComponent<Image>().color = selected ? Color.white : new Color(.8f, .8f, .8f);
    }
}
