/*
 * Base for buttons that show a character as a stack of sprite images. Assigning Character clears
 * the icon root, adds one image for each of the character's sprites, then calls the OnCharacterSet
 * hook for subclass styling.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CharacterButton<T> : BaseBehaviour  where T : CharacterInfo
{
    [SerializeField] private GameObject iconRoot;
    [SerializeField] private GameObject imagePrefab;

    /// <summary>
    /// Looked up on every read, so it reflects whatever images are currently under the icon root.
    /// </summary>
    protected Image[] Images { get { return iconRoot.GetComponentsInChildren<Image>(); } }
    public int Cost { get; set; }
    private T character;
    public T Character
    {
        get { return character; }
        set
        {
            character = value;
            foreach (var image in Images)
            {
                Destroy(image.gameObject);
            }

            foreach (var s in character.Sprites)
            {

                var newImage = Instantiate(imagePrefab, iconRoot.transform, false).GetComponent<Image>();
                newImage.sprite = s;
            }

            OnCharacterSet();
        }
    }

    protected virtual void OnCharacterSet()
    {
    }
}
