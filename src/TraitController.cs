using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls trait icons in game HUD and allows to see additional information about 
/// trait when clicking on it.
/// </summary>
public class TraitController : BaseBehaviour {
    /// <summary>
    /// Image UI element with icon that represent controllers trait.
    /// </summary>
    [SerializeField]
    Image icon;

    /// <summary>
    /// Selection overlay.
    /// </summary>
    [SerializeField]
    GameObject selectionOverlay;

    /// <summary>
    /// Reference to trait.
    /// </summary>
    Trait trait;

    /// <summary>
    /// Character avatar that has trait.
    /// </summary>
    CharacterAvatar avatar;

    /// <summary>
    /// Icon that should be presented on the trait icon.
    /// </summary>
    public Sprite Icon {
        get {
            return icon.sprite;
        }
        set {
            icon.sprite = value;
        }
    }

    /// <summary>
    /// Character avatar that has trait.
    /// </summary>
    public CharacterAvatar Avatar {
        get {
            return avatar;
        }
        // Setting the avatar also reads its character's trait and shows that trait's icon. OnClick
        // uses both, so this must be set before any click.
        set {
            avatar = value;
            trait = avatar.Character.Trait;
            icon.sprite = trait.Icon;
        }
    }

    protected override void OnAwake() {
        base.OnAwake();
        // Any skill selection or skill click hides this trait's overlay.
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    /// <summary>
    /// Mirrors the listeners added in OnAwake, so the static messenger no longer calls this object
    /// once it is destroyed.
    /// </summary>
    protected override void OnWillDestroy() {
        base.OnWillDestroy();
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_CLICKED, OnSkillSelected);
    }

    /// <summary>
    /// Sets off selection overlay.
    /// </summary>
    void OnSkillSelected(SkillControllableBehaviour skill) {
        selectionOverlay.SetActive(false);
    }


    /// <summary>
    /// Reacts on UI click, broadcasts skill click message, toggles the trait description dialog.
    /// </summary>
    public void OnClick() {
        // Broadcasting with a null skill hides the overlay on every trait, this one included,
        // before the dialog toggle sets this trait's overlay state.
        Messenger<SkillControllableBehaviour>.Broadcast(ClientGameActions.SKILL_CLICKED, null);
        avatar.CharacterUI.DescriptionDialog.Toggle(trait, selectionOverlay);
    }
}
