/*
 * Walks an enemy along the waypoints in Road, picking a directional clip for each segment, and
 * ends it in one of two ways. At zero health it credits coins, experience and possibly a skill
 * card or diamonds. This check runs in LateUpdate, after all damage this frame. Reaching the final
 * waypoint instead subtracts HurtValue from End.EndObj.Health. Spawn sets Road after Instantiate
 * and before Start, which already reads Road[0] and Road[1].
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// Needs at least two points, since the walk starts toward index 1.
    /// </summary>
    internal Vector2[] Road;
    /// <summary>
    /// 敌人的速度
    /// </summary>
    public float Speed;

    /// <summary>
    /// 敌人触碰驿站后造成的伤害值，扣除城池生命值
    /// </summary>
    public int HurtValue;
    /// <summary>
    /// 是否Boss
    /// </summary>
    public bool Boss;
    /// <summary>
    /// 敌人朝路径前后左右行走的动画
    /// </summary>
    public String[] MoveAni;

    /// <summary>
    /// 敌人出现的音效
    /// </summary>
    public AudioClip EnemySpawn;
    /// <summary>
    /// 敌人到达终点的音效
    /// </summary>
    public AudioClip EnemyEnd;
    /// <summary>
    /// 敌人死亡的音效
    /// </summary>
    public AudioClip[] EnemyDie;

    #endregion

    #region 私有变量

    private Hurtable HurtableComponent;

    private tk2dSpriteAnimator Animator;
    #endregion

    #region 组件回调

    /// <summary>
    /// Index of the waypoint being approached; the segment in progress runs from CurrentPoint - 1
    /// to CurrentPoint.
    /// </summary>
    internal int CurrentPoint = 1;
    /// <summary>
    /// Mirrors the animator horizontally when leftward walking reuses the rightward clip.
    /// </summary>
    private Vector3 LeftDirection = new Vector3(-1, 1, 1);

    void Start()
    {
        GameObject SpawnObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.SpawnEffect);
        SpawnObj.transform.parent = transform;
        SpawnObj.transform.localPosition = new Vector3(0, 0, SpawnObj.transform.localPosition.z);

        HurtableComponent = GetComponent<Hurtable>();

        // Must be found before SetRotation, which plays clips on it.
        Animator = transform.FindChild("Animator").GetComponent<tk2dSpriteAnimator>();
        SetRotation(Road[0], Road[1]);

        if (Global.GlobalObj.Effect)
        {
            AudioSource.PlayClipAtPoint(EnemySpawn, Vector3.zero);
        }
    }

    void Update()
    {
        // Exact float equality works here because MoveTowards returns the target itself once it is
        // within one step.
        if (transform.position.x == Road[CurrentPoint].x)
        {
            if (transform.position.y == Road[CurrentPoint].y)
            {
                if (CurrentPoint == Road.Length - 1)
                {
                    // A path whose last point equals its first loops back toward index 1
                    // indefinitely. Otherwise the enemy damages End and is removed without reward,
                    // returning before it moves again.
                    if (Road[CurrentPoint] == Road[0])
                    {
                        CurrentPoint = 1;
                    }
                    else
                    {
                        End.EndObj.Health -= HurtValue;
                        DestroyEnemy(false);
                        return;
                    }
                }
                else
                {
                    CurrentPoint++;
                }

            }
        }
        //被减速
        float currentSpeed= Speed;
        // Only the first child tagged SpeedDownDebuff applies, so slows do not stack. For example,
        // Speed 2 with coefficient 0.25 gives 1.5 units per second.
        for(int i=0;i<transform.childCount;++i)
        {
            GameObject debuffObj = transform.GetChild(i).gameObject;
            if (debuffObj.tag != "SpeedDownDebuff")
            {
                continue;
            }
            SpeedDownDebuff speedDown = debuffObj.GetComponent<SpeedDownDebuff>();
            currentSpeed = Speed * (1 - speedDown.SpeedDownCoefficient);
            break;
        }


        transform.position = Vector3.MoveTowards(transform.position, new Vector3(Road[CurrentPoint].x, Road[CurrentPoint].y, transform.position.z), Time.deltaTime * currentSpeed);
        SetRotation(Road[CurrentPoint - 1], Road[CurrentPoint]);
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so damage dealt anywhere this frame is seen before
        // the check.
        if (HurtableComponent.CurrentHealth <= 0)
        {
            DestroyEnemy(true);
        }
    }

    /// <summary>
    /// When income is true it pays rewards and plays a death clip; when false it plays only the
    /// goal sound. Both paths spawn the death effect and destroy the object.
    /// </summary>
    private void DestroyEnemy(bool income)
    {
        if (income)
        {
            GameObject SpawnObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.IncomePrefab);
            SpawnObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            Income Income = SpawnObj.GetComponent<Income>();
            Income.Coin = HurtableComponent.Coin;

            GameCtrl.GameCtrlObj.Coins += HurtableComponent.Coin;
            Global.GlobalObj.GetCoin += HurtableComponent.Coin;

            // Only the level coin count is capped; GetCoin is a running tally.
            if (GameCtrl.GameCtrlObj.Coins > Define.MaxCoins)
            {
                GameCtrl.GameCtrlObj.Coins = Define.MaxCoins;
            }

            Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] += HurtableComponent.EXP;
            if (Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] > Define.MaxEXP)
            {
                Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] = Define.MaxEXP;
            }

            // One roll from 0 to 999 picks at most one bonus: 0-4 first skill card, 5-9 second,
            // 10-14 one diamond, 15-18 two, 19-21 three, 22-23 four, 24 five. Rolls of 25 and up
            // give nothing, so 2.5% of kills get a bonus.
            int SkillProb = UnityEngine.Random.Range(0, 1000);
            if (SkillProb < 5)
            {
                Income.Skill = 1;
                // Skill types run two per avatar, so avatar index a maps to types 2a and 2a+1.
                Income.Type = (EIncomeSkillType)((int)Global.GlobalObj.SelectedAvatar * 2);
                // Counts are kept per avatar, then per first or second skill, and capped at
                // Define.MaxSkills.
                Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][0]++;
                if (Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][0] > Define.MaxSkills)
                {
                    Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][0] = Define.MaxSkills;
                }
            }
            else if (SkillProb < 10)
            {
                Income.Skill = 1;
                Income.Type = (EIncomeSkillType)((int)Global.GlobalObj.SelectedAvatar * 2 + 1);
                Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][1]++;
                if (Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][1] > Define.MaxSkills)
                {
                    Global.GlobalObj.SkillNumber[(int)Global.GlobalObj.SelectedAvatar][1] = Define.MaxSkills;
                }
            }
            else if (SkillProb < 15)
            {
                Income.Diamond++;
                Global.GlobalObj.Diamonds++;
                if (Global.GlobalObj.Diamonds > Define.MaxDiamonds)
                {
                    Global.GlobalObj.Diamonds = Define.MaxDiamonds;
                }
                Global.GlobalObj.GetDiamond++;
            }
            else if (SkillProb < 19)
            {
                Income.Diamond += 2;
                Global.GlobalObj.Diamonds += 2;
                if (Global.GlobalObj.Diamonds > Define.MaxDiamonds)
                {
                    Global.GlobalObj.Diamonds = Define.MaxDiamonds;
                }
                Global.GlobalObj.GetDiamond += 2;
            }
            else if (SkillProb < 22)
            {
                Income.Diamond += 3;
                Global.GlobalObj.Diamonds += 3;
                if (Global.GlobalObj.Diamonds > Define.MaxDiamonds)
                {
                    Global.GlobalObj.Diamonds = Define.MaxDiamonds;
                }
                Global.GlobalObj.GetDiamond += 3;
            }
            else if (SkillProb < 24)
            {
                Income.Diamond += 4;
                Global.GlobalObj.Diamonds += 4;
                if (Global.GlobalObj.Diamonds > Define.MaxDiamonds)
                {
                    Global.GlobalObj.Diamonds = Define.MaxDiamonds;
                }
                Global.GlobalObj.GetDiamond += 4;
            }
            else if (SkillProb < 25)
            {
                Income.Diamond += 5;
                Global.GlobalObj.Diamonds += 5;
                if (Global.GlobalObj.Diamonds > Define.MaxDiamonds)
                {
                    Global.GlobalObj.Diamonds = Define.MaxDiamonds;
                }
                Global.GlobalObj.GetDiamond += 5;
            }

            Global.GlobalObj.KillEnemy++;
            if (Boss)
            {
                Global.GlobalObj.KillBoss++;
            }

            if (Global.GlobalObj.Effect)
            {
                // Range with int arguments excludes the upper bound, so any index into EnemyDie
                // can be picked.
                int Index = UnityEngine.Random.Range(0, EnemyDie.Length);
                AudioSource.PlayClipAtPoint(EnemyDie[Index], Vector3.zero);
            }
        }
        else
        {
            if (Global.GlobalObj.Effect)
            {
                AudioSource.PlayClipAtPoint(EnemyEnd, Vector3.zero);
            }
        }

        GameObject DieEffectObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.DieEffect);
        DieEffectObj.transform.position = transform.position;

        Destroy(gameObject);
    }

    /// <summary>
    /// Within 45 degrees of up gives clip 0 and beyond 135 gives clip 2. Otherwise the sign of the
    /// cross product's z splits left (1) from right (3). Example: (0,0) to (-1,0) is 90 degrees
    /// with z = 1, so clip 1.
    /// </summary>
    private void SetRotation(Vector2 start, Vector2 end)
    {
        Vector3 up = Vector3.up;
        Vector3 walkDirection = end - start;

        float angle = Vector2.Angle(up, walkDirection);

        byte index;
        if (angle < 45)
        {
            index = 0;
        }
        else if (angle > 135)
        {
            index = 2;
        }
        else if (Vector3.Cross(up, walkDirection).z > 0)
        {
            index = 1;
        }
        else
        {
            index = 3;
        }

        Animator.Play(MoveAni[index]);
        // Resetting the scale in every other case keeps an earlier mirror from persisting.
        if (index == 1 && MoveAni[1] == MoveAni[3])
        {
            Animator.transform.localScale = LeftDirection;
        }
        else
        {
            Animator.transform.localScale = Vector3.one;
        }
    }

    #endregion


}
