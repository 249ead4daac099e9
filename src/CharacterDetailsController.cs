/*
 * Singleton dialog showing one character's sprites, trait and two skills, with a buy button.
 * Assigning Character fills every field and selects the trait entry. OnBuyClick either opens the
 * gold purchase dialog or sends a buy request. On success it deducts gold locally and unlocks the
 * character; on error it restores the buttons and shows an error window.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDetailsController : BaseDialog
{
    public static CharacterDetailsController Instance { get; private set; }

    [SerializeField] private Text characterName;
    [SerializeField] private GameObject characterImageRoot;
    [Space]
    [SerializeField] private Button buyButton;
    [SerializeField] private Text buyButtonText;
    [SerializeField] private GameObject ownedButtonText;
    [SerializeField] private GameObject notOwnedButtonText;
    [Space]
    [SerializeField] private GameObject loadingIndicator;
    [SerializeField] private Button xButton;
    [Space]
    [SerializeField] private Image traitIcon;
    [SerializeField] private Image traitIconBorder;
    [SerializeField] private Image skill1Icon;
    [SerializeField] private Image skill1IconBorder;
    [SerializeField] private Image skill2Icon;
    [SerializeField] private Image skill2IconBorder;
    [Space]
    [SerializeField] private Text skillname;
    [SerializeField] private Text skillDescription;
    [Space]
    [SerializeField] private GameObject imagePrefab;

    private ShopCharacterInfo character;

    /// <summary>
    /// Ownership is read from PlayerInfo here, so the buy button is interactable only for
    /// characters not yet unlocked. It is hidden completely when the cost is 0.
    /// </summary>
    public ShopCharacterInfo Character
    {
        get { return character; }
        set
        {
            character = value;

            foreach (Transform n in characterImageRoot.transform)
            {
                Destroy(n.gameObject);
            }
            foreach (var s in character.Sprites)
            {
                var newImage = Instantiate(imagePrefab, characterImageRoot.transform, false).GetComponent<Image>();
                newImage.sprite = s;
            }

            traitIcon.sprite = character.Trait.Icon;
            skill1Icon.sprite = character.Skill1.Icon;
            skill2Icon.sprite = character.Skill2.Icon;
            // Selects the trait entry by default, so the name and description fields always match
            // a fresh character.
            OnIconClick(0);

            characterName.text = character.Name;
            buyButtonText.text = character.Cost.ToString();
            buyButton.interactable = !PlayerInfo.Instance.IsCharacterUnlocked(Character.Id);
            ownedButtonText.SetActive(PlayerInfo.Instance.IsCharacterUnlocked(Character.Id));
            notOwnedButtonText.SetActive(!PlayerInfo.Instance.IsCharacterUnlocked(Character.Id));
            buyButton.gameObject.SetActive(character.Cost != 0);
        }
    }

    /// <summary>
    /// A second instance destroys itself, so Instance keeps pointing at the first one.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();

        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        loadingIndicator.SetActive(false);
    }

    /// <summary>
    /// Ids 0, 1 and 2 select the trait, skill 1 and skill 2. Any other id turns off all three
    /// borders and leaves the text unchanged.
    /// </summary>
    public void OnIconClick(int id)
    {
        traitIconBorder.enabled = id == 0;
        skill1IconBorder.enabled = id == 1;
        skill2IconBorder.enabled = id == 2;

        switch (id)
        {
            case 0:
                skillname.text = character.Trait.Name;
                skillDescription.text = character.Trait.Description;
                break;
            case 1:
                skillname.text = character.Skill1.Name;
                skillDescription.text = character.Skill1.Description;
                break;
            case 2:
                skillname.text = character.Skill2.Name;
                skillDescription.text = character.Skill2.Description;
                break;
        }
    }

    public void OnBuyClick()
    {
        // Gold is checked only on this side before the request is sent.
        if (PlayerInfo.Instance.Gold < character.Cost)
        {
            BuyMoneyController.Instance.Show();
            return;
        }

        // Both buttons are locked while the request is in flight, so the purchase cannot be sent
        // twice and the dialog cannot be closed mid-request.
        buyButton.interactable = false;
        xButton.interactable = false;
        loadingIndicator.SetActive(true);

        var request = new BuyCharacterRequest(PlayerInfo.Instance.SessionToken, Character.Id);
        request.Send(OnBuySuccess, OnBuyError);
    }

    private void OnBuySuccess(SimpleJSON.JSONNode data)
    {
        xButton.interactable = true;
        loadingIndicator.SetActive(false);
        notOwnedButtonText.SetActive(false);
        ownedButtonText.SetActive(true);

        // UnlockCharacter broadcasts CHARACTER_UNLOCKED, which shop buttons listen for to remove
        // their locked look.
        PlayerInfo.Instance.Gold -= character.Cost;
        PlayerInfo.Instance.UnlockCharacter(Character.Id);
    }

    private void OnBuyError(SimpleJSON.JSONNode data)
    {
        buyButton.interactable = true;
        xButton.interactable = true;
        loadingIndicator.SetActive(false);
        ErrorWindow.Instance.Show("Something broke :( We got the info and will fix it asap, promise!");
    }
}
