/*
 * Drives a player-controlled tower unit that can be relocated, picks the enemy nearest the end of
 * its road, turns to the closest of four facings and hands the actual attack to subclasses. Start
 * caches the four facing vectors and the clips for each facing, subscribes to animator events,
 * enters standby and then binds the two skill buttons in the bottom banner through InitLevel, so
 * those scene objects must exist before Start runs. Update counts down a timed move state that
 * suppresses aiming, ticks both skill cooldowns into their mask heights and refreshes button
 * availability and use counters from the shared save data. Subclasses override Attack, the
 * animation callbacks and the skill click handlers, and SyncExp maps experience to level, skill
 * level and damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Gameplay;

/// <summary>
/// Per-skill-level values indexed by SkillLevel; CaiDao reads them as the lifetimes of the buffs
/// its two skills spawn.
/// </summary>
[Serializable]
public class SkillNumeric {
  public float Skill1;
  public float Skill2;
}
  
public class Avatar : Tower {
  public float MoveTime;
  public String[] SkillSpriteName;
  public String AvatarHeadSpriteName;
  public GameObject[] Skill;
  public float[] SkillCoolingDownTime;
  public AvatarLevel[] LevelData;
  public SkillNumeric[] SkillData;

  internal enum AvatarStatus {
    Moving,
    StandingBy,
    Attacking,
    Dead,
  }

  /// <summary>
  /// Clip names per facing, indexed like BaseDirection: 0 up, 1 left, 2 down, 3 right, all relative
  /// to the transform's own axes.
  /// </summary>
  public string[] StandbyAni = new string[4];
  public string[] AttackAni = new string[4];
  protected tk2dSpriteAnimationClip[] StandbyAniClip = new tk2dSpriteAnimationClip[4];
  protected tk2dSpriteAnimationClip[] AttackAniClip = new tk2dSpriteAnimationClip[4];
  /// <summary>
  /// Index into BaseDirection and the clip arrays; 2 (down) is the starting facing and the one
  /// forced while moving.
  /// </summary>
  protected int Direction = 2;
  protected Vector3[] BaseDirection = new Vector3[4];
  protected float[] SkillCoolingDown = new float[2];
  protected tk2dSlicedSprite[] SkillCoolingDownMask = new tk2dSlicedSprite[2];
  protected tk2dUIItem[] SkillButton = new tk2dUIItem[2];
  /// <summary>
  /// Digit animators for each button's remaining-use counter; InitLevel gives each button two
  /// digits.
  /// </summary>
  private tk2dSpriteAnimator[][] SkillNumber = new tk2dSpriteAnimator[2][];
  private tk2dSprite Sprite;

  internal AvatarStatus Status;
  /// <summary>
  /// Seconds left in the Moving state; counted down only while Status is Moving.
  /// </summary>
  private float MovingTime;
  internal int Level;
  internal int SkillLevel;
  internal float HurtValue;

  public override void Start()
  {
    base.Start();

    BaseDirection[0] = transform.up;
    BaseDirection[1] = -transform.right;
    BaseDirection[2] = -transform.up;
    BaseDirection[3] = transform.right;

    for (int i = 0; i < 4; i++) {
      StandbyAniClip[i] = Animator.GetClipByName(StandbyAni[i]);
      AttackAniClip[i] = Animator.GetClipByName(AttackAni[i]);
    }
    
    Sprite = GetComponent<tk2dSprite>();
    
    Animator.AnimationCompleted += AttackingComplete;
    Animator.AnimationEventTriggered += AttackingTriggered;
    StandBy();

    InitLevel();
  }

  public override void Update() {
    base.Update();

    // While moving, everything below is skipped until the timer runs out; on the frame it expires
    // Recover returns to standby and the cooldown and button refresh run, but Aim waits for the
    // next frame.
    if (Status == AvatarStatus.Moving) {
      MovingTime -= Time.deltaTime;
      if (MovingTime <= 0) {
        Recover();
      } else {
        return;
      }
    } else if (Cooling >= 1) {
      Aim();
    }
    
    for (int i = 0; i < SkillCoolingDown.Length; i++) {
      if (SkillCoolingDown[i] > 0) {
        SkillCoolingDown[i] -= Time.deltaTime;
        if (SkillCoolingDown[i] <= 0) {
          SkillCoolingDown[i] = 0;
        }
        // The mask shrinks linearly with remaining time: a 10 s cooldown with 2.5 s left gives a
        // quarter of SkillCoolingDownMaskLength, and on the frame it reaches 0 the height becomes
        // 0 and stops updating.
        float height = Define.SkillCoolingDownMaskLength * (SkillCoolingDown[i] / SkillCoolingDownTime[i]);
        SkillCoolingDownMask[i].dimensions = new Vector2(Define.SkillCoolingDownMaskLength, height);
      }

      // Button state is left untouched while any modal dialog status is saved; otherwise a button
      // is usable only when its cooldown is over and the selected avatar still has uses of that
      // skill.
      if (ModalDialog.SavedDialogStatus.Count == 0) {
        if ((SkillCoolingDown[i] == 0) && (Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][i] > 0)) {
          SkillButton[i].enabled = true;
        } else {
          SkillButton[i].enabled = false;
        }
      }

      // Shows the remaining uses stored for the selected avatar and this slot in the two digit
      // animators.
      Util.FillNumber(SkillNumber[i], Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][i], Util.FillType.AlignRightFillZero);
    }
  }

  /// <summary>
  /// Finds the root object LevelButtomBanner and wires both skill buttons the same way: click
  /// handler, counter digits under RedPoint, cooldown mask, and the button and head sprites; any
  /// missing child ends in a null reference.
  /// </summary>
  private void InitLevel() {
    Transform Buttom = transform.Find("/LevelButtomBanner");

	Transform OneButtonTransform = Buttom.Find("Skill1");
    SkillButton[0] = OneButtonTransform.GetComponent<tk2dUIItem>();
    SkillButton[0].OnClick += OnSkill1Clicked;
    SkillNumber[0] = new tk2dSpriteAnimator[2];
    Util.GetNumberAnimator(SkillNumber[0], OneButtonTransform.FindChild("RedPoint"), "SkillNumber");
    SkillCoolingDownMask[0] = OneButtonTransform.transform.FindChild("CoolingDown").GetComponent<tk2dSlicedSprite>();
    // The variable is reassigned to the ButtonGraphic child here, so the RedPoint and CoolingDown
    // lookups on the button itself have to come before it.
    OneButtonTransform = OneButtonTransform.FindChild("ButtonGraphic");
    OneButtonTransform.GetComponent<tk2dSprite>().SetSprite(SkillSpriteName[0]);

    Transform TwoButtonTransform = Buttom.FindChild("Skill2");
    SkillButton[1] = TwoButtonTransform.GetComponent<tk2dUIItem>();
    SkillButton[1].OnClick += OnSkill2Clicked;
    SkillNumber[1] = new tk2dSpriteAnimator[2];
    Util.GetNumberAnimator(SkillNumber[1], TwoButtonTransform.FindChild("RedPoint"), "SkillNumber");
    SkillCoolingDownMask[1] = TwoButtonTransform.transform.FindChild("CoolingDown").GetComponent<tk2dSlicedSprite>();
    TwoButtonTransform = TwoButtonTransform.FindChild("ButtonGraphic");
    TwoButtonTransform.GetComponent<tk2dSprite>().SetSprite(SkillSpriteName[1]);

    Transform Avatar = Buttom.FindChild("Avatar");
    Avatar.GetComponent<tk2dSprite>().SetSprite(AvatarHeadSpriteName);
  }

  /// <summary>
  /// Teleports at once: the die effect plays at the old spot, the first Range-tagged child is moved
  /// to Define.RangeSpriteZ, and the animator stops on a half-transparent first down-facing standby
  /// frame; only x and y of pos are used and the current z is kept. Recover undoes this after
  /// MoveTime seconds.
  /// </summary>
  public void MoveTo(Vector2 pos) {
    (Instantiate(GlobalPrefab.GlobalPrefabObj.DieEffect) as GameObject).transform.position = transform.position;

    Direction = 2;
    
    Status = AvatarStatus.Moving;
    MovingTime = MoveTime;
    for (int i = 0; i < transform.childCount; i++) {
	  Transform child = transform.GetChild(i);
	  if (child.tag == "Range") {
        child.transform.localPosition = new Vector3(child.transform.localPosition.x, child.transform.localPosition.y, Define.RangeSpriteZ);
        break;
      }
    }
    Animator.Stop();
    Sprite.SetSprite(StandbyAniClip[2].frames[0].spriteId);
    Sprite.color = new Color(1, 1, 1, 0.5f);
    Vector3 NewPos = pos;
    NewPos.z = gameObject.transform.position.z;
    gameObject.transform.position = NewPos;
  }

  /// <summary>
  /// Plays the spawn effect at the new position and restores full opacity before standing by again.
  /// </summary>
  private void Recover() {
    (Instantiate(GlobalPrefab.GlobalPrefabObj.SpawnEffect) as GameObject).transform.position = transform.position; 

    Sprite.color = Color.white;
    StandBy();
  }
    
  private void StandBy() {
    Status = AvatarStatus.StandingBy;
    Animator.Play(StandbyAniClip[Direction]);
  }

  protected virtual void Attack(GameObject target) {
  }

  /// <summary>
  /// Keeps TargetHurtable if it is still in range and not destroyed; otherwise picks the
  /// Enemy-tagged object with the shortest remaining road, its distance to its current road point
  /// plus each later segment, each truncated to int. Example: 1.7 to the point and segments of 3.9
  /// and 2.2 give 1 + 3 + 2 = 6.
  /// </summary>
  private void Aim() {
    GameObject target = null;

    if (InRangeTarget.Contains(TargetHurtable) && TargetHurtable) {
      target = TargetHurtable;
    } else { 
      int distance = int.MaxValue;
      foreach (GameObject InRangeEnemy in InRangeTarget) {
        // Destroyed Unity objects compare as false and are skipped.
        if (!InRangeEnemy) {
          continue;
        }
        if (InRangeEnemy.tag != "Enemy") {
          continue;
        }
        Enemy TargetEnemyComponent = InRangeEnemy.GetComponent<Enemy>();
        int EnemyDistance = (int)Vector2.Distance(TargetEnemyComponent.transform.position, new Vector2(TargetEnemyComponent.Road[TargetEnemyComponent.CurrentPoint].x, TargetEnemyComponent.Road[TargetEnemyComponent.CurrentPoint].y));
        for (int Index = TargetEnemyComponent.CurrentPoint; Index < TargetEnemyComponent.Road.Length - 1; Index++) {
          EnemyDistance += (int)Vector2.Distance(new Vector2(TargetEnemyComponent.Road[Index].x, TargetEnemyComponent.Road[Index].y), new Vector2(TargetEnemyComponent.Road[Index + 1].x, TargetEnemyComponent.Road[Index + 1].y));
        }
        if (EnemyDistance < distance) {
          distance = EnemyDistance;
          target = InRangeEnemy;
        }
      }
    }
    
    if (target != null) {
      Dictionary<int, float> AttackAngle = new Dictionary<int, float>();
      
      // Facing becomes the base direction with the smallest angle to the target in the xy plane; a
      // target offset (1, 3) is about 18 degrees from up and 72 from right, so index 0 wins.
      // OrderBy is stable, so ties go to the lower index.
      for (int i = 0; i < 4; i++) {
        Vector3 To = BaseDirection[i];
        Vector3 From = target.transform.position - transform.position;
        From.z = 0;
        AttackAngle[i] = Vector2.Angle(To, From);
      }
      Direction = AttackAngle.OrderBy(pair => pair.Value).Select(pair => pair.Key).First();
      
      Attack(target);
    }
  }

  /// <summary>
  /// Runs whenever any clip on the animator completes and returns to standby in the current facing.
  /// </summary>
  protected virtual void AttackingComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip) {
    StandBy();
  }

  protected virtual void AttackingTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip, int trigger) {
  }

  protected virtual void OnSkill1Clicked() {
  }

  protected virtual void OnSkill2Clicked() {
  }

  /// <summary>
  /// Scans from the highest level down and takes the first whose EXP threshold is reached, so
  /// LevelData must rise in EXP. Thresholds 0, 100, 300 with exp 150 give level 1; exp below every
  /// threshold leaves level, skill level and damage unchanged.
  /// </summary>
  public void SyncExp(int exp) {
    // Quick find
    for (int i = LevelData.Length - 1; i >= 0; i--) {
      if (exp >= LevelData[i].EXP) {
        Level = i;
        SkillLevel = LevelData[Level].SkillLevel;
        HurtValue = LevelData[Level].HurtValue;
        break;
      }
    }
  }
}
