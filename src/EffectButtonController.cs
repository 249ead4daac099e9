/*
 * Shows one effect as an icon button with its remaining duration. On click it opens that effect's
 * description in the target avatar's dialog, and any skill-selected or skill-clicked broadcast
 * clears its selection overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectButtonController : BaseBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Text durationText;
    [SerializeField] private GameObject selectionOverlay;

    private Effect effect;

    public Effect Effect
    {
        get { return effect; }
        set
        {
            effect = value;
            icon.sprite = effect.Icon;
            // Effects with no duration-decrement events show no number; the text is green for
            // positive effects and red otherwise.
            durationText.text = effect.DurationDecrementEvents.Count > 0 ? effect.DurationLeft.ToString() : "";
            durationText.color = effect.IsPositive ? Color.green : Color.red;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    protected override void OnWillDestroy()
    {
        base.OnWillDestroy();

        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    private void OnSkillSelected(SkillControllableBehaviour skill)
    {
        selectionOverlay.SetActive(false);
    }

    public void OnClick()
    {
        // Broadcasting a click with no skill clears the overlay on every listening effect button,
        // this one included, before the dialog toggles with this button's overlay.
        Messenger<SkillControllableBehaviour>.Broadcast(ClientGameActions.SKILL_CLICKED, null);

        effect.TargetAvatar.CharacterUI.DescriptionDialog.Toggle(effect, selectionOverlay);
    }
}
