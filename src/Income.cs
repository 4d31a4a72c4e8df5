/*
 * Floating reward popup that shows the coin amount and optionally a diamond count or a skill card
 * with its icon. It then rises UpLength units at Speed and destroys itself on arrival. The killer
 * sets its fields right after Instantiate, before Start reads them.
 */
using System;
using UnityEngine;
using Gameplay;

public class Income : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// 金钱
    /// </summary>
    internal int Coin;

    /// <summary>
    /// 钻石
    /// </summary>
    internal int Diamond;

    /// <summary>
    /// 技能卡
    /// </summary>
    internal int Skill;
    /// <summary>
    /// 技能卡的类型
    /// </summary>
    internal EIncomeSkillType Type;

    /// <summary>
    /// 向上长
    /// </summary>
    public int UpLength;

    /// <summary>
    /// 速度
    /// </summary>
    public float Speed;
    #endregion

    #region 组件回调
    private Vector3 Target;

    void Start()
    {
        Target = new Vector3(transform.position.x, transform.position.y + UpLength, transform.position.z);

        // One three-digit array is reused, first for the coin number and then refilled from the
        // Reward child's digits.
        tk2dSpriteAnimator[] Numbers = new tk2dSpriteAnimator[3];
        Util.GetNumberAnimator(Numbers, transform.FindChild("Coin"), "Number");
        Util.FillNumber(Numbers, Coin, Util.FillType.AlignRight);
        // Diamonds take priority and a skill card shows only when no diamond was given. The Reward
        // child stays hidden if neither was given.
        if (Diamond > 0)
        {
            Transform t = transform.FindChild("Reward");
            t.gameObject.SetActive(true);
            Util.GetNumberAnimator(Numbers, t, "Number");
            Util.FillNumber(Numbers, Diamond, Util.FillType.AlignRight);
        }
        else if (Skill > 0)
        {
            Transform t = transform.FindChild("Reward");
            t.gameObject.SetActive(true);
            Util.GetNumberAnimator(Numbers, t, "Number");
            Util.FillNumber(Numbers, Skill, Util.FillType.AlignRight);
            // Type selects the Reward sprite; any other value keeps the prefab's own sprite.
            switch (Type)
            {
                case EIncomeSkillType.SupplyEnergy:
                    t.GetComponent<tk2dSprite>().SetSprite(Define.IncomeSupplyEnergy);
                    break;
                case EIncomeSkillType.StopEnemy:
                    t.GetComponent<tk2dSprite>().SetSprite(Define.IncomeStopEnemy);
                    break;
                case EIncomeSkillType.FastAttack:
                    t.GetComponent<tk2dSprite>().SetSprite(Define.IncomeFastAttack);
                    break;
                case EIncomeSkillType.DamageUp:
                    t.GetComponent<tk2dSprite>().SetSprite(Define.IncomeDamageUp);
                    break;
            }

        }

    }
    void Update()
    {
        // Exact comparison works because MoveTowards returns the target itself once it is within
        // one step.
        if (transform.position == Target)
        {
            Destroy(gameObject);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
        }
    }

    #endregion


}
