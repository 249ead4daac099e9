/*
 * A clickable skill icon in a character's UI that can also become a Controller drag source. Every
 * frame, Update takes Skill1 or Skill2 from the avatar's character according to SkillID and draws
 * the cooldown overlay. A first click shows the skill's description and marks the icon as clicked.
 * A second click starts a drag if the skill is castable, or hides the description and explains why
 * it can't be cast. The SKILL_SELECTED and SKILL_CLICKED broadcasts unclick every other icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class SkillControllableBehaviour : ControllableBehaviour {
    [SerializeField]
    Image icon;
    [SerializeField]
    Image overlay;
    [SerializeField]
    Text cooldownText;
    [SerializeField]
    GameObject selectionOverlay;

    Skill skill;
    bool isClicked = false;

    public int SkillID { get; set; }
    public CharacterAvatar Avatar { get; set; }

    /// <summary>
    /// The selection overlay follows every assignment, but OnSelected runs only when the value
    /// actually changes.
    /// </summary>
    public bool IsClicked {
        get { return isClicked; }
        private set {
            bool previousValue = IsClicked;
            isClicked = value;
            selectionOverlay.SetActive(isClicked);
            if (previousValue != isClicked) {
                OnSelected(isClicked);
            }
        }
    }

    /// <summary>
    /// A null skill makes the icon fully transparent.
    /// </summary>
    public Skill Skill {
        get { return skill; }
        private set {
            skill = value;
            if (skill == null) {
                icon.color = new Color(0f, 0f, 0f, 0f);
            } else {
                icon.color = Color.white;
            }
            icon.sprite = skill != null ? skill.Icon : null;
        }
    }

    /// <summary>
    /// Dragging also waits until the skill's previous perform has finished.
    /// </summary>
    public override bool CanBeDragged {
        get {
            return Skill != null && Skill.hasAuthority && Skill.Caster.CanAct && Skill.IsCastable() && skill.PerformFinished;
        }
    }

    Field GetTargetField(GameObject target) {
        if (target == null) {
            return null;
        }

        Field targetField = target.GetComponent<Field>();
        if (targetField == null && target.GetComponent<CharacterAvatar>() != null) {
            targetField = target.GetComponent<CharacterAvatar>().Character.Field;
        }

        return targetField;
    }

    public override bool IsTargetValid(GameObject target) {
        return Skill.CanPerform(GetTargetField(target));
    }

    /// <summary>
    /// The Controller calls this only after IsTargetValid has returned true for the same target.
    /// </summary>
    public override void PerformAction(GameObject target) {
        Skill.Perform(GetTargetField(target).GetComponent<Field>());
    }

    /// <summary>
    /// Starts a search from the caster's field. When selected, it greys the fields the skill can be
    /// performed on and draws borders on the outer edges of the skill's range.
    /// </summary>
    protected override void OnSelected(bool selected) {
        base.OnSelected(selected);

        BFS bfs = new BFS(Skill.Caster.Field);

        foreach (var field in bfs.AllFields) {
            field.GetComponent<SpriteRenderer>().color = selected && Skill.CanPerform(field) ? Color.grey : Color.white;

            if (Skill.InRange(field)) {
                foreach (Direction direction in Enum.GetValues(typeof(Direction))) {
                    if (field[direction] == null || !Skill.InRange(field[direction])) {
                        if (selected) {
                            field.ShowRangeIndicator(direction);
                        } else {
                            field.HideRangeIndicator(direction);
                        }
                    }
                }
            }
        }
    }

    protected override void OnAwake() {
        base.OnAwake();
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    /// <summary>
    /// Redraws the highlight if the icon is re-enabled while it is still clicked.
    /// </summary>
    protected override void OnEnabled() {
        base.OnEnabled();
        if (IsClicked) {
            OnSelected(IsClicked);
        }
    }

    protected virtual void Update() {
        Skill newSkill = null;
        // A SkillID other than 1 or 2 leaves Skill null.
        if (SkillID == 1) {
            newSkill = Avatar.Character.Skill1;
        }
        if (SkillID == 2) {
            newSkill = Avatar.Character.Skill2;
        }

        if (newSkill != Skill) {
            Skill = newSkill;
        }

        if (skill == null) {
            cooldownText.text = string.Empty;
            overlay.fillAmount = 0;
        } else if (skill.CooldownLeft > 0) {
            cooldownText.text = skill.CooldownLeft.ToString();
            // The overlay shows the share of the cooldown left; for example, 1 turn left of 3
            // fills a third of it.
            overlay.fillAmount = ((float)skill.CooldownLeft / skill.Cooldown);
        } else if (!skill.IsCastable()) {
            cooldownText.text = string.Empty;
            overlay.fillAmount = 1;
        } else {
            cooldownText.text = string.Empty;
            overlay.fillAmount = 0;
        }
    }

    protected override void OnWillDestroy() {
        base.OnWillDestroy();
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    void OnSkillSelected(SkillControllableBehaviour skill) {
        // The icon ignores its own broadcasts and unclicks only when another icon is clicked or
        // selected.
        if (skill == this) {
            return;
        }

        IsClicked = false;
    }

    public void OnClick() {
        if (isClicked) {
            // Unclicking first clears the highlight through OnSelected(false). SetDragSource then
            // selects the icon as the drag source, so the highlight drawn for the drag is not
            // erased.
            IsClicked = false;
            if (CanBeDragged) {
                Controller.Instance.SetDragSource(this);
                // Other listeners react to this broadcast: every other icon unclicks and character
                // skill menus close.
                Messenger<SkillControllableBehaviour>.Broadcast(ClientGameActions.SKILL_SELECTED, this);
            } else {
                Avatar.CharacterUI.DescriptionDialog.Hide();
                Messenger<SkillControllableBehaviour>.Broadcast(ClientGameActions.SKILL_CLICKED, this);

                // NONE means the skill is castable. Only cooldown and cost have tips.
                if (Skill != null && Skill.GetNotCastableReason() != Skill.NotCastableReason.NONE) {
                    switch (Skill.GetNotCastableReason()) {
                        case Skill.NotCastableReason.COOLDOWN:
                            TipTextController.Instance.Show("This ability isn't ready yet."); break;
                        case Skill.NotCastableReason.COST:
                            TipTextController.Instance.Show("You need more mana to use this ability."); break;
                    }
                }
            }
        } else if (Skill != null) {
            // The broadcast goes out before this icon is marked, so every other icon unclicks
            // first.
            Messenger<SkillControllableBehaviour>.Broadcast(ClientGameActions.SKILL_CLICKED, this);
            Avatar.CharacterUI.DescriptionDialog.Show(skill);
            IsClicked = true;
        }
    }
}
