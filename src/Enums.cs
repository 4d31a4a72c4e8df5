using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary> 游戏英雄/角色 </summary>
public enum EAvatar
{
    /// <summary> 糖糖 </summary>
    TangTang = 0,
    /// <summary> 菜刀 </summary>
    CaiDao,
    /// <summary> 英雄个数 </summary>
    End,
}

/// <summary> 关卡奖励 </summary>
public enum LevelAward
{
    /// <summary> 铜 </summary>
    Copper = 0,
    /// <summary> 银 </summary>
    Silver,
    /// <summary> 金 </summary>
    Gold
}

/// <summary>
/// 每日签到奖励的类型
/// </summary>
[Serializable]
public enum DailyRewardType
{
    Diamond = 0,
    SupplyEnergy = 1,
    FastAttack = 2,
    StopEnemy = 3,
    DamageUp = 4,
    Unknown,
}

/// <summary>
/// 挂机游戏收益 技能类型
/// </summary>
enum EIncomeSkillType
{
    /// <summary>
    /// Numbers differ from DailyRewardType for the same names (StopEnemy is 1 here, 3 there), so
    /// map by name rather than by casting.
    /// </summary>
    SupplyEnergy = 0,
    StopEnemy = 1,
    FastAttack = 2,
    DamageUp = 3,
}
