/*
 * A melee avatar that damages every in-range object lying within AttackAngle degrees of its
 * facing, and whose two skills spawn timed buff objects. Attack only resets Cooling and starts the
 * attack clip and sound; the hit is dealt in AttackingComplete, which then falls back to standby
 * through the base class.
 */
using UnityEngine;

public class CaiDao : Avatar {
  public int AttackAngle;

  protected override void Attack(GameObject target) {
    Status = AvatarStatus.Attacking;
    
    Cooling = 0;

    Animator.Play(AttackAniClip[Direction]);

    if (Global.GlobalObj.Effect) {
      AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
    }
  }

  /// <summary>
  /// Damage is the level's HurtValue times the ratio of the first child tagged DamageUpBuff, if
  /// any: 20 with a 1.5 ratio deals 30. Objects in the cone are not filtered by tag and each is
  /// expected to carry a Hurtable.
  /// </summary>
  protected override void AttackingComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip) {
    foreach (GameObject InRangeEnemy in InRangeTarget) {
      if (!InRangeEnemy) {
        continue;
      }
      
      Vector3 To = BaseDirection[Direction];
      Vector3 From = InRangeEnemy.transform.position - transform.position;
      From.z = 0;
      float angle = Vector2.Angle(To, From);
              
      if (angle < AttackAngle) {   
        Hurtable HurtableComponent = InRangeEnemy.GetComponent<Hurtable>();
        float hurt = HurtValue;
        // Attack up
        for (int i = 0; i < transform.childCount; i++) {
          Transform child = transform.GetChild(i);
          if (child.tag == "DamageUpBuff") {
            hurt *= child.GetComponent<DamageUpBuff>().DamageUpRatio;
            break;
          }
        }
        
        HurtableComponent.Hurt(hurt);
      }
    }
    
    base.AttackingComplete(animator, animationClip);
  }

  /// <summary>
  /// Spends one CaiDao use, spawns the skill prefab with its lifetime taken from SkillData at the
  /// current skill level, then starts the cooldown; Update re-enables the button once it reaches
  /// zero and uses remain.
  /// </summary>
  protected override void OnSkill1Clicked() {
    Global.GlobalObj.SkillNumber[(int)EAvatar.CaiDao][0]--;
    FastAttack Buff = ((GameObject)Instantiate(Skill[0])).GetComponent<FastAttack>();
    Buff.LiveTime = SkillData[SkillLevel].Skill1;
    SkillCoolingDown[0] = SkillCoolingDownTime[0];
    SkillButton[0].enabled = false;
  }

  protected override void OnSkill2Clicked() {
    Global.GlobalObj.SkillNumber[(int)EAvatar.CaiDao][1]--;
    DamageUp Buff = ((GameObject)Instantiate(Skill[1])).GetComponent<DamageUp>();
    Buff.LiveTime = SkillData[SkillLevel].Skill2;
    SkillCoolingDown[1] = SkillCoolingDownTime[1];
    SkillButton[1].enabled = false;
  }
}
