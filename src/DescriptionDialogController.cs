/*
 * Drives a description panel that shows a skill, a trait, an effect or plain text, and remembers
 * the described item on screen in current. Skills and text are opened with Show. Traits and
 * effects go through Toggle, which closes the panel when the same item is shown again and also
 * switches an overlay the caller supplies. Any skill selection announced through the messenger
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionDialogController : BaseBehaviour 
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Text costText;
    [SerializeField]
    private Text cooldownText;
    [SerializeField]
    private GameObject footer;

    /// <summary>
    /// The item last shown by Show(Skill) or Toggle; Toggle compares it by reference to choose
    /// between closing and opening, and Show(string) leaves it unchanged.
    /// </summary>
    private IHasDescription current;

    public IHasDescription Current {
        get {
            return current;
        }
    }

    public bool IsShown
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // Subscribed here and removed in OnWillDestroy, so the handler stops being called once the
        // dialog is destroyed.
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
    }

    protected override void OnWillDestroy()
    {
        base.OnWillDestroy();
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
    }

    public void Show(Skill skill)
    {
        gameObject.SetActive(true);
        footer.SetActive(true);
        titleText.gameObject.SetActive(true);
        titleText.color = Color.green;
        titleText.text = skill.Name;
        descriptionText.text = skill.Description;
        costText.text = "Cost: " + skill.Cost;
        cooldownText.text = "Cooldown: " + skill.Cooldown;
        current = skill;
    }

    public void Show(string text)
    {
        gameObject.SetActive(true);
        footer.SetActive(false);
        titleText.gameObject.SetActive(false);
        descriptionText.text = text;
    }

    public void Toggle(Trait trait, GameObject overlay)
    {
        // Closes only when the panel is active and already showing this very trait; Hide
        // deactivates the panel without clearing current, so toggling the same trait after Hide
        // opens it again.
        if (gameObject.activeSelf && trait == current)
        {
            gameObject.SetActive(false);
            overlay.SetActive(false);
            current = null;
        }
        else
        {
            gameObject.SetActive(true);
            footer.SetActive(false);
            overlay.SetActive(true);
            titleText.gameObject.SetActive(true);
            titleText.color = Color.green;
            titleText.text = trait.Name;
            descriptionText.text = trait.Description;
            current = trait;
        }
    }

    public void Toggle(Effect effect, GameObject overlay)
    {
        if (gameObject.activeSelf && effect == current)
        {
            gameObject.SetActive(false);
            overlay.SetActive(false);
            current = null;
        }
        else
        {
            gameObject.SetActive(true);
            footer.SetActive(false);
            overlay.SetActive(true);
            titleText.gameObject.SetActive(true);
            // Positive effects get a green title, all others a red one.
            titleText.color = effect.IsPositive ? Color.green : Color.red;
            titleText.text = effect.Name;
            descriptionText.text = effect.Description;
            current = effect;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnSkillSelected(SkillControllableBehaviour skill)
    {
        Hide();
    }
}
