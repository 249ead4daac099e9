/*
 * Runs a scripted, guided sequence over four named characters, tracked by the integer step. Update
 * picks an entry step from the turn number and the player's resources, then moves step forward or
 * back as skill panels open and close. OnSkillSelected and OnSkillPerform, hooked in OnAwake and
 * unhooked in OnWillDestroy, react to the player's choices. Every change of step goes through
 * HandleStep, which places the tap pointer and the sliding hand, shows speech through
 * MordaController and locks or unlocks the end-turn button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkeletonsModeController : BaseBehaviour {
  [SerializeField]
  private GameObject handTapPrefab;
  [SerializeField]
  private GameObject handPrefab;
  [SerializeField]
  private Sprite nyx;
  [SerializeField]
  private Sprite chase;
  [SerializeField]
  private Sprite fia;
  [SerializeField]
  private Sprite galen;
  /// <summary>
  /// -1 means no step has been chosen yet. Steps 0–2 guide Nyx's first skill, 3–7 Chase's move and
  /// second skill, 8–10 Galen's second skill on Fia, and 11–15 Fia's move and second skill.
  /// </summary>
  private int step;
  private CharacterData nyxC;
  private CharacterData chaseC;
  private CharacterData fiaC;
  private CharacterData galenC;

  private GameObject handTap;
  private GameObject hand;
  /// <summary>
  /// Start and end points for the sliding hand; Update animates it only while exactly two are
  /// stored.
  /// </summary>
  private List<Vector2> positions;

  protected override void OnAwake() {
    base.OnAwake();

    Messenger<SkillControllableBehaviour>.AddListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
    Skill.OnWillPerform += OnSkillPerform;
    positions = new List<Vector2>();
    step = -1;

    hand = Instantiate(handPrefab);
    handTap = Instantiate(handTapPrefab);
    hand.SetActive(false);
    handTap.SetActive(false);
  }

  protected override void OnStart() { 
    base.OnStart();

    TurnHandler.Instance.enabled = false;
  }

  protected override void OnWillDestroy() {
    base.OnWillDestroy();

    Messenger<SkillControllableBehaviour>.RemoveListener(ClientGameActions.SKILL_SELECTED, OnSkillSelected);
    Skill.OnWillPerform -= OnSkillPerform;
  }

  protected virtual void Update() {
    // Nothing runs until the player and turn handler exist and the turn number is at least 0.
    if (PlayerOnline.Instance == null || TurnHandler.Instance == null || TurnHandler.Instance.Turn < 0) {
      return;
    }

    // On turn 0, resources above 90 start at Nyx, above 70 at Chase's move, above 50 at Chase's
    // skill, and otherwise at the end-turn prompt; for example, 80 gives step 3. Turn 2 uses 100,
    // 60 and 40 the same way. On any other turn step stays -1, so this block repeats every frame
    // and HandleStep matches no case.
    if (step == -1) {
      if (TurnHandler.Instance.Turn == 0) {
        if (PlayerOnline.Instance.Resources > 90) {
          step = 0;
          MordaController.Instance.Show(nyx, "I am surrounded! Good thing I can turn invisible!");
        } else if (PlayerOnline.Instance.Resources > 70) {
          step = 3;
        } else if (PlayerOnline.Instance.Resources > 50) {
          step = 4;
        } else {
          step = 7;
        }
      } else if (TurnHandler.Instance.Turn == 2) {
        if (PlayerOnline.Instance.Resources > 100) {
          step = 8;
        } else if (PlayerOnline.Instance.Resources > 60) {
          step = 11;
        } else if (PlayerOnline.Instance.Resources > 40) {
          step = 12;
        } else {
          step = 15;
        }
      }
      // Looked up by GameObject name, so objects named Nyx, Chase, Fia and Galen with
      // CharacterData must already exist in the scene.
      nyxC = GameObject.Find("Nyx").GetComponent<CharacterData>();
      chaseC = GameObject.Find("Chase").GetComponent<CharacterData>();
      fiaC = GameObject.Find("Fia").GetComponent<CharacterData>();
      galenC = GameObject.Find("Galen").GetComponent<CharacterData>();
      HandleStep();
    }



    if (TurnHandler.Instance.Turn == 1 || TurnHandler.Instance.Turn == 3) {
      EndTurnButtonController.Instance.HideHand();
    }

    // Ending turn 0 at step 7 carries into step 8 on turn 2, skipping the resource check because
    // step is no longer -1.
    if (TurnHandler.Instance.Turn == 2 && step == 7) {
      MordaController.Instance.Show(fia, "So many of them... I have a plan! Galen, shield me!");
      step = 8;
      HandleStep();
    }

    // The hand eases toward the second point; once within 0.01 units it is shown and jumps back to
    // the first point, so it first becomes visible after one pass.
    if (positions.Count == 2) {
      hand.transform.position = Vector2.Lerp(hand.transform.position, positions[1], Time.deltaTime * 2);
      if (Vector2.Distance(hand.transform.position, positions[1]) < 0.01) {
        hand.SetActive(true);
        hand.transform.position = positions[0];
      }
    } else {
      hand.SetActive(false);
    }

    // Pairs 0/1, 4/5, 8/9 and 12/13 follow the character's skill panel: opening it moves forward a
    // step, and closing it moves back.
    if (step == 0 && nyxC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
      step++;
      HandleStep();
    }
    if (step == 1 && !nyxC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
      step--;
      HandleStep();
    }

    if (step == 4) {
      handTap.SetActive(true);
      handTap.transform.position = chaseC.Avatar.transform.position;
      if (chaseC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
        step++;
        HandleStep();
      }
    }
    if (step == 5) {
      if (!chaseC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
        step--;
        HandleStep();
      } else {
        handTap.SetActive(true);
        handTap.transform.position = chaseC.Avatar.CharacterUI.SkillUI.Skill2Icon.transform.position + new Vector3(-1, -1, 0);
      }
    }

    if (step == 8 && galenC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
      step++;
      HandleStep();
    }
    if (step == 9 && !galenC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
      step--;
      HandleStep();
    }

    if (step == 12) {
      handTap.SetActive(true);
      handTap.transform.position = fiaC.Avatar.transform.position;
      if (fiaC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
        step++;
        HandleStep();
      }
    }
    if (step == 13) {
      if (!fiaC.Avatar.CharacterUI.SkillUI.gameObject.activeSelf) {
        step--;
        HandleStep();
      } else {
        handTap.SetActive(true);
        handTap.transform.position = fiaC.Avatar.CharacterUI.SkillUI.Skill2Icon.transform.position + new Vector3(-1, -1, 0);
      }
    }
  }

  /// <summary>
  /// Each call first locks the end-turn button; only steps 7 and 15 unlock it, after showing the
  /// end-turn hand.
  /// </summary>
  private void HandleStep() {
    Debug.Log("Handle step " + step);
    EndTurnButtonController.Instance.IsDisabled = true;
    switch (step) {
      case 0:
        handTap.transform.position = nyxC.Avatar.transform.position;
        handTap.SetActive(true);
        break;
      case 1:
        handTap.SetActive(true);
        handTap.transform.position = nyxC.Avatar.CharacterUI.SkillUI.Skill1Icon.transform.position + new Vector3(1, -1, 0);
        break;
      case 2:
        handTap.SetActive(true);
        handTap.transform.position = nyxC.Avatar.transform.position;
        break;
      case 3:
        MordaController.Instance.Show(chase, "Nyx is safe! Now let me deal with the ones attacking me!");
        handTap.SetActive(false);
        // The path runs from Chase's avatar to the field north-west of Chase, the move
        // OnSkillPerform expects at step 3.
        hand.transform.position = chaseC.transform.position;
        positions.Add(chaseC.Avatar.transform.position);
        positions.Add(chaseC.Field[Direction.NW].transform.position);
        break;
      case 4:
        positions.Clear();
        break;
      case 5:
        // select chase 2
        break;
      case 6:
        handTap.SetActive(true);
        // Two fields south-east of Chase, the target OnSkillPerform checks at step 6.
        handTap.transform.position = chaseC.Field[Direction.SE][Direction.SE].transform.position;
        MordaController.Instance.Show(chase, "Now its time for them to burn!");
        break;
      case 7:
        MordaController.Instance.Show(chase, "They will die in flames! We don't have much more mana though, let's end the turn!");
        handTap.SetActive(false);
        EndTurnButtonController.Instance.ShowHand();
        EndTurnButtonController.Instance.IsDisabled = false;
        break;

      case 8:
        handTap.SetActive(true);
        handTap.transform.position = galenC.Avatar.transform.position;
        break;
      case 9:
        handTap.SetActive(true);
        handTap.transform.position = galenC.Avatar.CharacterUI.SkillUI.Skill2Icon.transform.position + new Vector3(-1, -1, 0);
        break;

      case 10:
        handTap.SetActive(true);
        handTap.transform.position = fiaC.Avatar.transform.position;
        break;
      case 11:
        handTap.SetActive(false);
        // Unlike step 3, the hand is not first placed on Fia; the easing in Update carries it from
        // wherever it is.
        positions.Add(fiaC.Avatar.transform.position);
        positions.Add(fiaC.Field[Direction.NW].transform.position);
        break;
      case 12:
        positions.Clear();
        break;
      case 13:
        // select Fia 2
        break;
      case 14:
        handTap.SetActive(true);
        handTap.transform.position = fiaC.Avatar.transform.position;
        break;
      case 15:
        MordaController.Instance.Show(galen, "Ah, she summons a meteor that will hit her and the skeletons, but my shield will protect her!");
        handTap.SetActive(false);
        EndTurnButtonController.Instance.ShowHand();
        EndTurnButtonController.Instance.IsDisabled = false;
        break;
    }
  }

  /// <summary>
  /// Only the skill-choice steps react. The expected icon moves one step forward. Any other icon
  /// first runs HandleStep for the tap step and then still increments, so step ends back where it
  /// was, for example 5 → 4 → 5.
  /// </summary>
  private void OnSkillSelected(SkillControllableBehaviour scb) {
    switch (step) {
      case 1:
        if (scb != nyxC.Avatar.CharacterUI.SkillUI.Skill1Icon) {
          step = 0;
          HandleStep();
        }
        step++;
        HandleStep();
        break;
      case 5:
        if (scb != chaseC.Avatar.CharacterUI.SkillUI.Skill2Icon) {
          step = 4;
          HandleStep();
        }
        step++;
        HandleStep();
        break;
      case 9:
        if (scb != galenC.Avatar.CharacterUI.SkillUI.Skill2Icon) {
          step = 8;
          HandleStep();
        }
        step++;
        HandleStep();
        break;
      case 13:
        if (scb != fiaC.Avatar.CharacterUI.SkillUI.Skill2Icon) {
          step = 12;
          HandleStep();
        }
        step++;
        HandleStep();
        break;
    }
  }

  /// <summary>
  /// On a wrong skill, targeting steps rewind to their tap step (2→0, 6→4, 10→8, 14→12). Movement
  /// steps 3 and 11 just return false and keep waiting.
  /// </summary>
  private bool OnSkillPerform(Skill skill, Field target) {
    switch (step) {
      case 2:
        if (skill == nyxC.Skill1) {
          step++;
          HandleStep();
          return true;
        }
        step = 0;
        HandleStep();
        return false;
      case 3:
        if (skill == chaseC.MovementSkill && target == chaseC.Field[Direction.NW]) {
          step++;
          HandleStep();
          return true;
        }
        return false;
      case 6:
        if (skill == chaseC.Skill2 && target == chaseC.Field[Direction.SE][Direction.SE]) {
          step++;
          HandleStep();
          return true;
        }
        step = 4;
        HandleStep();
        return false;

      case 10:
        if (skill == galenC.Skill2 && target == fiaC.Field) {
          step++;
          HandleStep();
          return true;
        }
        step = 8;
        HandleStep();
        return false;
      case 11:
        if (skill == fiaC.MovementSkill && target == fiaC.Field[Direction.NW]) {
          step++;
          HandleStep();
          return true;
        }
        return false;
      case 14:
        if (skill == fiaC.Skill2 && target == fiaC.Field) {
          step++;
          HandleStep();
          return true;
        }
        step = 12;
        HandleStep();
        return false;
      // Outside the guided steps every skill returns false.
      default:
        return false;
    }
  }
}
