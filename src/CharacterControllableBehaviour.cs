/*
 * Turns a drag that starts on a character into orders for that character. While the pointer
 * crosses fields, OnTargetChanged builds a queue of adjacent movement steps, and RepaintFields
 * shades the fields that are still reachable or attackable and outlines the range of the selected
 * skill. On release, the Controller calls OnDragResolution, which runs SendCommands as a
 * coroutine: it performs the queued steps one at a time, then attacks the target or moves onto it.
 * Clicking the character without dragging toggles its skill menu, and Messenger events close the
 * other menus. The skill fields stay null until WaitForSkills has seen both skills on the
 * character, so every other method needs that to have happened first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System;

public class CharacterControllableBehaviour : MouseOverControllableBehaviour {
    /// <summary>
    /// Set once by WaitForSkills and not refreshed afterwards.
    /// </summary>
    Skill movementSkill;
    /// <summary>
    /// Kept equal to the character's current attack skill by Update.
    /// </summary>
    Skill attackSkill;
    CharacterData character;
    /// <summary>
    /// Path the character will walk: First is the next step and Last is where the path ends. It is
    /// cleared whenever the chain breaks, and clearing it also stops a running SendCommands.
    /// </summary>
    LinkedList<Field> movementFields;

    public CharacterSkillsController skillMenu;

    /// <summary>
    /// The Controller checks this every frame and drops the drag as soon as it becomes false.
    /// </summary>
    public override bool CanBeDragged {
        get { return character.hasAuthority && character.CanAct; }
    }

    public CharacterData Character {
        get { return character; }
        set { character = value; }
    }

    /// <summary>
    /// Counts the steps the player's resources can pay for, truncated toward zero; for example, 7
    /// resources at a cost of 2 per step gives 3 steps.
    /// </summary>
    int MaxQueueSize {
        get { return (int)(PlayerOnline.Instance.Resources / movementSkill.Cost); }
    }

    /// <summary>
    /// The next step starts where the queued path ends, or on the character's own field if nothing
    /// is queued.
    /// </summary>
    Field SourceField {
        get { return movementFields.Last != null ? movementFields.Last.Value : character.Field; }
    }

    /// <summary>
    /// This is the skill whose range gets outlined: the icon selected in the open menu, otherwise
    /// the attack.
    /// </summary>
    Skill SelectedSkill {
        get {
            return skillMenu.gameObject.activeSelf && skillMenu.SelectedSkillIcon != null ? skillMenu.SelectedSkillIcon.Skill : attackSkill;
        }
    }

    /// <summary>
    /// A field resolves to itself and an avatar resolves to its character's field; any other
    /// object, or null, gives null.
    /// </summary>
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
        return IsTargetValid(GetTargetField(target));
    }

    /// <summary>
    /// Set on pointer down when another drag source is active, which means this character is that
    /// drag's target, so releasing on it must not toggle the menu.
    /// </summary>
    bool isSkillTarget;

    public override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);
        isSkillTarget = Controller.Instance.DragSource != null && Controller.Instance.DragSource != this;
    }

    public override void OnPointerUp(PointerEventData eventData) {
        base.OnPointerUp(eventData);
        if (isSkillTarget) {
            return;
        }

        // The menu toggles only if the pointer is released over this same object.
        if (eventData.pointerCurrentRaycast.gameObject == gameObject) {
            skillMenu.gameObject.SetActive(!skillMenu.gameObject.activeSelf);
            // Other characters close their menus on this event, while this character ignores its
            // own broadcast.
            Messenger<CharacterSkillsController>.Broadcast(ClientGameActions.SKILL_MENU_OPENED, skillMenu);
        }
    }

    /// <summary>
    /// A target is valid when either movement or attack can be performed on it from SourceField.
    /// </summary>
    bool IsTargetValid(Field target, Field sourceField = null) {
        if (sourceField == null) {
            sourceField = SourceField;
        }

        return movementSkill.CanPerform(target, SourceField) || attackSkill.CanPerform(target, SourceField);
    }

    /// <summary>
    /// A coroutine lets each queued step wait across frames until its movement has finished.
    /// </summary>
    public override void OnDragResolution(GameObject target) {
        StartCoroutine(SendCommands(target));
    }

    IEnumerator SendCommands(GameObject target) {
        RepaintFields(target, false);

        // The target holds an enemy but the attack can't be cast, so the player sees why and the
        // whole path is dropped without moving. Reasons other than cooldown and cost show no tip.
        if (GetTargetField(target) != null && GetTargetField(target).Character != null && GetTargetField(target).Character.OwnerPlayer != Character.OwnerPlayer && !attackSkill.IsCastable()) {
            switch (attackSkill.GetNotCastableReason()) {
                case Skill.NotCastableReason.COOLDOWN:
                    TipTextController.Instance.Show("This character cannot attack any more this turn"); break;
                case Skill.NotCastableReason.COST:
                    TipTextController.Instance.Show("You need at least " + attackSkill.Cost + " mana to attack"); break;
            }
            movementFields.Clear();
            yield break;
        }

        while (movementFields.Count > 0) {
            // Health is captured before each step so that damage taken during the step can be
            // detected.
            float hp = Character.Health.CurrentValue;
            movementSkill.Perform(movementFields.First.Value);
            // Clearing the queue elsewhere also ends the wait, and the commands with it.
            while (movementFields.Count > 0 && movementSkill != null && !movementSkill.PerformFinished) {
                yield return null;
            }

            if (Character == null) {
                Debug.Log("Character died!");
                movementFields.Clear();
                yield break;
            }
            // Losses of up to 1 are tolerated: with 10 health, dropping to 9 continues, while
            // dropping to 8.5 aborts the path.
            if (Character.Health.CurrentValue < hp - 1) {
                Debug.Log("Character took damage while moving!");
                movementFields.Clear();
                yield break;
            }
            // An empty queue here means the path was cleared while the step was running.
            if (movementFields.Count == 0) {
                yield break;
            }
            // If the character didn't end up on the expected field, the remaining steps no longer
            // start from the right place, so they are dropped.
            if (Character.Field != movementFields.First.Value) {
                Debug.Log("Character went to " + Character.Field + " INSTEAD OF " + movementFields.First.Value); 
                movementFields.Clear();
                yield break;
            }
            // The step is confirmed, so it leaves the queue and the next one becomes First.
            movementFields.RemoveFirst();
        }

        if (target == null) {
            yield break;
        }

        Field targetField = GetTargetField(target);

        if (targetField != null) {
            // With the queue empty, SourceField is the character's own field. Attack is preferred,
            // and movement is the fallback.
            if (attackSkill.CanPerform(targetField, SourceField)) {
                attackSkill.Perform(targetField);
            } else {
                movementSkill.Perform(targetField);
            }
        }
    }

    /// <summary>
    /// For this class, the orders are sent by OnDragResolution instead.
    /// </summary>
    public override void PerformAction(GameObject target) {
    }

    /// <summary>
    /// First erases the shading drawn for the current state. Then it trims the path when the
    /// pointer returns to a field already in it, and appends the field just left. For example,
    /// dragging from the character over B and then onto C queues B; on release the character steps
    /// to B and then moves to or attacks C.
    /// </summary>
    public override void OnTargetChanged(GameObject oldTarget, GameObject newTarget) {
        RepaintFields(newTarget, false);

        if (newTarget != null) {
            Field newField = GetTargetField(newTarget);

            if (movementFields.Contains(newField)) {
                // Cuts the path back to just before the revisited field.
                while (movementFields.Last.Value != newField) {
                    movementFields.RemoveLast();
                }
                // The revisited field itself is removed too, and it is appended again once the
                // pointer leaves it.
                movementFields.RemoveLast();
            }

            // Returning to the character's own field cancels the whole path.
            if (newField == character.Field) {
                movementFields.Clear();
            }

            // An attackable field discards the path, so the attack is made from where the
            // character stands.
            if (attackSkill.CanPerform(newField)) {
                movementFields.Clear();
            }
        }

        if (oldTarget != null) {
            Field oldField = GetTargetField(oldTarget);
            if (oldField != null && movementSkill.CanPerform(oldField, SourceField) && movementFields.Count < MaxQueueSize) {
                // Only a field adjacent to the path end is appended, so the path stays contiguous;
                // if the pointer skips a field, nothing is added.
                if (movementFields.Last == null || movementFields.Last.Value.Neighbours.Contains(oldField)) {
                    movementFields.AddLast(oldField);
                }
            }
        }

        RepaintFields(newTarget, true);
    }

    /// <summary>
    /// With selected false, every field touched goes back to white and loses its range borders.
    /// With selected true, fields the remaining steps can reach or the attack can hit turn light
    /// grey, the target turns grey if valid or red if not, and the queued path turns grey.
    /// </summary>
    void RepaintFields(GameObject target, bool selected) {
        Field targetField = GetTargetField(target);
        Field sourceField = null;
        int leftFieldsToMove = 0;

        if (targetField != null) {
            sourceField = targetField;
            if (movementSkill.CanPerform(targetField, SourceField)) {
                // A target that is itself a movement step uses one step. For example, MaxQueueSize
                // 3 with 1 step queued leaves 1 more step beyond the target.
                leftFieldsToMove = MaxQueueSize - movementFields.Count - 1;
            }
        } else if (movementFields.Last != null) {
            sourceField = movementFields.Last.Value;
            leftFieldsToMove = MaxQueueSize - movementFields.Count;
        }

        if (sourceField == null) {
            sourceField = character.Field;
        }
        BFS bfs = sourceField.BFS;

        foreach (var field in bfs.AllFields) {
            // Because && binds tighter than ||, a field turns light grey only when selected is
            // true and it is either attackable or within leftFieldsToMove by the movement skill's
            // distance measure.
            field.GetComponent<SpriteRenderer>().color = !attackSkill.CanPerform(field) && bfs.Distance(field, movementSkill.DistanceMeasureMethod) > leftFieldsToMove || !selected ? Color.white : new Color(0.75f, 0.75f,  0.75f);
            foreach (Direction direction in Enum.GetValues(typeof(Direction))) {
                // A border is drawn on each side where the neighbour is missing or out of range,
                // so the indicators outline the edge of the selected skill's range.
                if ((selected && SelectedSkill.InRange(field, sourceField)) && ((field[direction] == null || !SelectedSkill.InRange(field[direction], sourceField)))) {
                    field.ShowRangeIndicator(direction);
                } else {
                    field.HideRangeIndicator(direction);
                }
            }
        }

        // This runs after the loop, so the target's colour overrides the shading from the BFS
        // pass.
        if (targetField != null && IsTargetValid(targetField)) {
            targetField.GetComponent<SpriteRenderer>().color = selected ? Color.grey : Color.white;
        } else if (targetField != null) {
            targetField.GetComponent<SpriteRenderer>().color = selected ? Color.red : Color.white;
        }

        foreach (Field field in movementFields) {
            field.GetComponent<SpriteRenderer>().color = selected ? Color.grey : Color.white;
        }
    }

    protected override void OnAwake() {
        base.OnAwake();
        // The queue has to exist before any pointer or target callback reaches this component.
        movementFields = new LinkedList<Field>();
        StartCoroutine(WaitForSkills());

        // Both listeners are removed again in OnWillDestroy.
        Messenger<CharacterSkillsController>.AddListener(ClientGameActions.SKILL_MENU_OPENED, CloseSkillMenu);
        Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, CloseSkillMenu);
    }

    protected override void OnWillDestroy() {
        base.OnWillDestroy();

        Messenger<CharacterSkillsController>.RemoveListener(ClientGameActions.SKILL_MENU_OPENED, CloseSkillMenu);
        Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, CloseSkillMenu);
    }

    /// <summary>
    /// Selecting any skill icon closes this character's menu.
    /// </summary>
    void CloseSkillMenu(SkillControllableBehaviour skill) {
        CloseSkillMenu();
    }

    /// <summary>
    /// A menu opened by another character closes this one, but this character's own broadcast is
    /// ignored so the toggle it just made is not undone.
    /// </summary>
    void CloseSkillMenu(CharacterSkillsController skillMenu) {
        if (skillMenu == this.skillMenu) {
            return;
        }

        CloseSkillMenu();
    }

    void CloseSkillMenu() {
        skillMenu.gameObject.SetActive(false);
    }

    IEnumerator WaitForSkills() {
        // Polls once per frame until the character is assigned and has both skills.
        while (character == null || character.MovementSkill == null || character.AttackSkill == null) {
            yield return null;
        }

        movementSkill = character.MovementSkill;
        attackSkill = character.AttackSkill;
    }

    protected virtual void Update() {
        if (character != null && character.AttackSkill != attackSkill) {
            attackSkill = character.AttackSkill;
        }
    }
}
