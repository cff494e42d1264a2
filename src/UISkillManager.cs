/*
 * Builds the in-game skill bar from the inspector-assigned skills array. Start sorts the buttons
 * into per-type fields and a five-slot torpedo array and hides the lock, auto, multiple and rage
 * buttons, then a coroutine pops the first four array entries back in. Every click returns through
 * onSkillClicked, which calls the three delegates from OnInit, so OnInit must run before the first
 * click. Outside code pushes status through the Set methods and counts through OnTorpedoUpdate and
 * OnSkillUpdate, both read from GameCenter.NowUser.
 */
using UnityEngine;
using System.Collections;

public class UISkillManager : MonoBehaviour {
  public UISkill[] skills;

  public GameObject allTorpedo;

  private UISkill skillLock;
  private UISkill skillAuto;
  private UISkill skillMutiple;
  private UISkill skillRage;
  /// <summary>
  /// Torpedo buttons by level: slot 0 holds Level1 through slot 4 holding Level5, the same mapping
  /// torpedoUpdate and skillUpdate use.
  /// </summary>
  private UISkill[] skillTorpedoList;


  private SkillControlOnTriggerTorpedoDelegate _triggerTorpedo;
  private SkillControlOnTriggerSkill _triggerSkill;
  private SkillControlOnTriggerSkill _cancelSkill;

  /// <summary>
  /// Torpedo type kept from the last accepted torpedo click; fired again when the multiple button
  /// is clicked while OnSelected.
  /// </summary>
  private TorpedoType selectTorpedo;

  private void Start() {
    GameCenter.RegistUISkillManager(this);
    skillTorpedoList = new UISkill[5];
    foreach (UISkill skill in skills) {
      skill.OnInit(onSkillClicked);
      switch (skill.skilltype) {
        case SkillType.Lock:
          skillLock = skill;
          skill.gameObject.SetActive(false);
          break;
        case SkillType.Auto:
          skillAuto = skill;
          skill.gameObject.SetActive(false);
          break;
        case SkillType.Mutiple:
          skillMutiple = skill;
          skill.gameObject.SetActive(false);
          break;
        case SkillType.Torpedo:
          // paramsList[0] is a 1-based level, so "1" lands in slot 0 and "5" in slot 4; a
          // non-numeric value makes int.Parse throw, and a value outside 1–5 throws on the array
          // store.
          int index = int.Parse(skill.paramsList[0]) - 1;
          skillTorpedoList[index] = skill;
          break;
        case SkillType.Rage:
          skillRage = skill;
          skill.gameObject.SetActive(false);
          break;
        default:
          break;
      }
    }
    closeTorpedo();
    StartCoroutine("showSkill");
  }

  /// <summary>
  /// Reveals skills[0] to skills[3] by array position, not by type: the first after 0.3 s plus 0.1
  /// s, then one every 0.1 s, each scaling up from a tenth of its size.
  /// </summary>
  private IEnumerator showSkill() {
    yield return new WaitForSeconds(0.3f);
    for (int i = 0; i < 4; i++) {
      yield return new WaitForSeconds(0.1f);
      skills[i].gameObject.SetActive(true);
      iTween.ScaleFrom(skills[i].gameObject,
                       iTween.Hash("scale", Vector3.one / 10f,
                                   "time", 0.3f,
                                   "easetype", iTween.EaseType.easeOutBack));
    }

  }


  private void Update() {

  }


  private void onSkillClicked(SkillType type, params object[] list) {
    // list[0] carries the button's status as an int; torpedo clicks also pass a label in list[1]
    // and a TorpedoType as an int in list[2].
    SkillStatus ss = (SkillStatus)(int)list[0];
    switch (type) {
      case SkillType.Lock:
        // Lock, Auto and Rage share one pattern: a click while Enabled triggers the skill, a click
        // while OnSelected cancels it, and any other status is ignored.
        if (ss == SkillStatus.Enabled) {
          _triggerSkill.Invoke(SkillType.Lock);
        } else if (ss == SkillStatus.OnSelected) {
          _cancelSkill.Invoke(SkillType.Lock);
        }
        break;
      case SkillType.Auto:
        if (ss == SkillStatus.Enabled) {
          _triggerSkill.Invoke(SkillType.Auto);
        } else if (ss == SkillStatus.OnSelected) {
          _cancelSkill.Invoke(SkillType.Auto);
        }
        break;
      case SkillType.Mutiple:
        if (ss == SkillStatus.Enabled) {
          // While Enabled, the multiple button only opens or closes the torpedo panel.
          if (!allTorpedo.activeSelf) {
            showTorpedo();
          } else {
            closeTorpedo();
          }
        }
        // While OnSelected, the button returns to Enabled and selectTorpedo is fired once more
        // through the delegate.
        if (ss == SkillStatus.OnSelected) {
          skillMutiple.SetState(SkillStatus.Enabled, true, "torpedo");
          _triggerTorpedo(selectTorpedo);
        }
        break;
      case SkillType.Torpedo:
        // The delegate runs before the status check, so it is called on every torpedo click. Only
        // when it returns true and the button was Enabled does the multiple button take the label
        // plus "p", the panel close and the choice get stored.
        if (_triggerTorpedo((TorpedoType)(int)list[2])) {
          if (ss == SkillStatus.Enabled) {
            skillMutiple.SetState(SkillStatus.OnSelected,true, list[1] + "p");
            closeTorpedo();
            selectTorpedo = (TorpedoType)(int)list[2];
          }
        }
        break;
      case SkillType.Rage:
        if (ss == SkillStatus.Enabled) {
          _triggerSkill.Invoke(SkillType.Rage);
        } else if (ss == SkillStatus.OnSelected) {
          _cancelSkill.Invoke(SkillType.Rage);
        }
        break;
      default:
        break;
    }
  }


  public void OnInit(SkillControlOnTriggerTorpedoDelegate triggerTorpedo, SkillControlOnTriggerSkill triggerSkill, SkillControlOnTriggerSkill cancelSkill) {
    _triggerTorpedo = triggerTorpedo;
    _triggerSkill = triggerSkill;
    _cancelSkill = cancelSkill;
  }

  /// <summary>
  /// OnCooldown is the only status that passes a duration, read from GameCenter.NowFireStatus at
  /// call time; SetAuto and SetRage follow the same rule.
  /// </summary>
  public void SetLock(SkillStatus ss, bool needReset = true) {
    switch (ss) {
      case SkillStatus.OnCooldown:
        skillLock.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.lockDuration);
        break;
      default:
        skillLock.SetState(ss, needReset);
        break;
    }
  }

  public void SetAuto(SkillStatus ss, bool needReset = true) {
    switch (ss) {
      case SkillStatus.OnCooldown:
        skillAuto.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.autoDuration);
        break;
      default:
        skillAuto.SetState(ss, needReset);
        break;
    }
  }

  public void SetTorpedo(SkillStatus ss) {
    // One status goes to the multiple button and to all five torpedo slots, so every slot must
    // have been filled in Start.
    skillMutiple.SetState(ss);
    foreach (UISkill skill in skillTorpedoList) {
      skill.SetState(ss);
    }
  }

  public void SetRage(SkillStatus ss, bool needReset = true) {
    switch (ss) {
      case SkillStatus.OnCooldown:
        skillRage.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.rageDuration);
        // Rage plays a sound only when it enters cooldown.
        SoundManager.getInstance().PlayRageSound();
        break;
      default:
        skillRage.SetState(ss, needReset);
        break;
    }
  }

  public void OnTorpedoUpdate() {
    // Counts refresh only while the panel is visible; showTorpedo refreshes on opening, so a
    // hidden panel catches up then.
    if (allTorpedo.activeSelf) {
      torpedoUpdate();
    }
  }

  public void OnSkillUpdate() {
    skillUpdate();
  }

  private void torpedoUpdate() {
    TorpedoWithCount[] twcs = GameCenter.NowUser.GetAllTorpedoCount();
    for (int i = 0; i < twcs.Length; i++) {
      switch (twcs[i].type) {
        case TorpedoType.Level1:
          skillTorpedoList[0].OnSetCount(twcs[i].count);
          break;
        case TorpedoType.Level2:
          skillTorpedoList[1].OnSetCount(twcs[i].count);
          break;
        case TorpedoType.Level3:
          skillTorpedoList[2].OnSetCount(twcs[i].count);
          break;
        case TorpedoType.Level4:
          skillTorpedoList[3].OnSetCount(twcs[i].count);
          break;
        case TorpedoType.Level5:
          skillTorpedoList[4].OnSetCount(twcs[i].count);
          break;
        default:
          break;
      }
    }
  }

  private void skillUpdate() {
    TorpedoWithCount[] torpedoCounts;
    // Reads torpedo and skill counts in one call; the torpedo part repeats torpedoUpdate's mapping
    // but runs whether or not the panel is open.
    SkillWithCount[] skillCounts = GameCenter.NowUser.GetAllSkillCount(out torpedoCounts);


    for (int i = 0; i < torpedoCounts.Length; i++) {
      switch (torpedoCounts[i].type) {
        case TorpedoType.Level1:
          skillTorpedoList[0].OnSetCount(torpedoCounts[i].count);
          break;
        case TorpedoType.Level2:
          skillTorpedoList[1].OnSetCount(torpedoCounts[i].count);
          break;
        case TorpedoType.Level3:
          skillTorpedoList[2].OnSetCount(torpedoCounts[i].count);
          break;
        case TorpedoType.Level4:
          skillTorpedoList[3].OnSetCount(torpedoCounts[i].count);
          break;
        case TorpedoType.Level5:
          skillTorpedoList[4].OnSetCount(torpedoCounts[i].count);
          break;
        default:
          break;
      }
    }

    for (int i = 0; i < skillCounts.Length; i++) {
      // Only lock, auto and rage show counts; any other skill type in the result is ignored.
      switch (skillCounts[i].type) {
        case SkillType.Lock:
          skillLock.OnSetCount(skillCounts[i].count);
          break;
        case SkillType.Auto:
          skillAuto.OnSetCount(skillCounts[i].count);
          break;
        case SkillType.Rage:
          skillRage.OnSetCount(skillCounts[i].count);
          break;
      }
    }
  }

  private void showTorpedo() {
    allTorpedo.SetActive(true);
    torpedoUpdate();
  }

  private void closeTorpedo() {
    allTorpedo.SetActive(false);
  }


}
