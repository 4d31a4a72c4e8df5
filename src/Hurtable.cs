/*
 * Tracks health for anything damageable and sizes its health bar in proportion to that health. The
 * bar is hidden Define.BloodBarStaySeconds after the last hit. Hurt lowers health, reshows the bar
 * and spawns a hit effect. Enemy and Culture poll CurrentHealth to detect death.
 */
using UnityEngine;

public class Hurtable : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// 被攻击者被杀死获得的金钱
    /// </summary>
    public int Coin;
    /// <summary>
    /// 被攻击者被杀死后获得的经验
    /// </summary>
    public int EXP;

    /// <summary>
    /// 被攻击者最大的生命值
    /// </summary>
    public int MaxHealth;
    /// <summary>
    /// 设置当前生命值
    /// </summary>
    internal float CurrentHealth;
    #endregion

    #region 私有变量

    /// <summary>
    /// 血条
    /// </summary>
    private GameObject BloodBar;
    /// <summary>
    /// 血
    /// </summary>
    private tk2dSlicedSprite BloodSprite;
    /// <summary>
    /// 血条长度
    /// </summary>
    private int BloodLength;
    /// <summary>
    /// 血条黑边的长度
    /// </summary>
    private int BorderLength;

    private float CurrentBloodBarStaySeconds;
    #endregion

    #region 组件回调

    void Start()
    {
        CurrentHealth = MaxHealth;

        BloodBar = transform.FindChild("BloodBar").gameObject;

        BloodSprite = BloodBar.transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
        BloodLength = (int)BloodSprite.dimensions.x;
        // Border width in units is the sprite's bounds width times its left border fraction; it is
        // kept at both ends so the caps never shrink.
        BorderLength = (int)(BloodSprite.CurrentSprite.GetBounds().size.x * BloodSprite.borderLeft);
    }

    void Update()
    {
        // Only the middle part scales with health. With BloodLength 100 and BorderLength 5, half
        // health gives 90 * 0.5 + 10 = 55.
        BloodSprite.dimensions = new Vector2((BloodLength - BorderLength * 2) * CurrentHealth / MaxHealth + BorderLength * 2, BloodSprite.dimensions.y);

        CurrentBloodBarStaySeconds += Time.deltaTime;
        if (CurrentBloodBarStaySeconds >= Define.BloodBarStaySeconds)
        {
            BloodBar.SetActive(false);

        }
    }

    public void Hurt(float value)
    {
        // Health is clamped at zero, so LastHealth - CurrentHealth is the damage actually applied.
        // In Time mode, only damage to enemies is taken from the level blood pool.
        float LastHealth = CurrentHealth;
        CurrentHealth -= value;
        if (CurrentHealth < 0)
        {
            CurrentHealth = 0;
        }

        if (GameCtrl.GameCtrlObj.LMode == LevelConfig.LevelMode.Time)
        {
            if (gameObject.GetComponent<Enemy>() != null)
            {
                LevelBlood.LevelBloodObj.CurrentBlood -= LastHealth - CurrentHealth;
            }
        }

        BloodBar.SetActive(true);
        CurrentBloodBarStaySeconds = 0;

        GameObject SpawnObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.EnemyHurtPrefab);
        SpawnObj.transform.parent = transform;
        SpawnObj.transform.localPosition = new Vector3(0, 0, SpawnObj.transform.localPosition.z);
    }

    #endregion

}
