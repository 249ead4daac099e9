/*
 * Holds the references to one character's UI widgets, such as health, damage, movement, skills and
 * separators. It also chooses which of two description dialogs to use, based on where the
 * character sits on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUI : BaseBehaviour
{
    [SerializeField] private CharacterSkillsController skillUI;
    [SerializeField] private RectTransform separators;
    [SerializeField] private Image healthSeparator;

    [SerializeField] private DescriptionDialogController left, right;

    [Space] [SerializeField] private Image damageBackground;
    [SerializeField] private Text damageText;

    [SerializeField] private Image movementBackground;
    [SerializeField] private Text movementText;

    [SerializeField] private Image healthBar;
    [SerializeField] private Text healthText;

    public Image HealthBar
    {
        get { return healthBar; }
    }

    public CharacterSkillsController SkillUI
    {
        get { return skillUI; }
    }

    public RectTransform Separators
    {
        get { return separators; }
    }

    public Image HealthSeparator
    {
        get { return healthSeparator; }
    }

    public DescriptionDialogController LeftDescription
    {
        get { return left; }
    }

    public DescriptionDialogController RightDescription
    {
        get { return right; }
    }

    public DescriptionDialogController DescriptionDialog
    {
        get
        {
            // Projects the character's world position to screen space. A character left of the
            // screen's center uses the right-hand dialog, and any other uses the left-hand one, so
            // the dialog opens on the opposite side. For example, on a 1920-pixel screen the
            // center is 960, so a character at x 700 gets the right dialog. The unused dialog is
            // hidden on every read, so merely reading this property closes it.
            if (Camera.main.WorldToScreenPoint(transform.position).x < Screen.width / 2)
            {
                LeftDescription.Hide();
                return RightDescription;
            }
            RightDescription.Hide();
            return LeftDescription;
        }
    }

    public Image DamageBackground
    {
        get { return damageBackground; }
    }

    public Text DamageText
    {
        get { return damageText; }
    }

    public Image MovementBackground
    {
        get { return movementBackground; }
    }

    public Text MovementText
    {
        get { return movementText; }
    }

    public Text HealthText
    {
        get { return healthText; }
    }
}
