/*
 * Defines tiered achievements whose progress is read from the global save object and paid out in
 * diamonds. Each subclass constructor sets a Name, an Icon and an ascending list of
 * AchievementUnit tiers, and seeds Global.GlobalObj.MayGetAchievementLevel[Name] with 0 when the
 * key is missing. GetGlobalNumber supplies the cumulative counter that the tiers measure.
 * SyncGlobal must run before the state is read or GetReward is called: it combines the counter
 * with the stored level to set CurrentLevel, MayGetReward and Percent. GetReward pays the current
 * tier, advances the stored level and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Level i of a group is AchievementLevel[i]; the persisted level counts how many tiers have
/// already been claimed.
/// </summary>
public abstract class AchievementGroup
{
    /// <summary>
    /// Used as the key into Global.GlobalObj.MayGetAchievementLevel, so it must be unique among
    /// groups and stay stable across saves.
    /// </summary>
    public string Name;
    public string Icon;
    /// <summary>
    /// Set only by SyncGlobal, from the stored level, clamped to the last tier index.
    /// </summary>
    public int CurrentLevel;
    /// <summary>
    /// SyncGlobal sets null once every tier has been claimed, true when the current tier's
    /// requirement is met, and false otherwise.
    /// </summary>
    public bool? MayGetReward; //可以为空。当前勋章不可达成时为空，可以达成时为true
    /// <summary>
    /// Runs from 0 to 100 and measures progress from the previous tier's requirement to the current
    /// one.
    /// </summary>
    public byte Percent;
    public List<AchievementUnit> AchievementLevel = new List<AchievementUnit>();

    /// <summary>
    /// Returns the cumulative counter compared against each tier's Requirement.
    /// </summary>
    public abstract int GetGlobalNumber();

    public void SyncGlobal()
    {
        // The counter is read before the level lookup, so both reflect the global state at the
        // same moment.
        int CurrentNumber = GetGlobalNumber();

        // The indexer throws if the key is absent; the subclass constructors add it, so
        // construction must come first.
        this.CurrentLevel = Global.GlobalObj.MayGetAchievementLevel[Name];

        // Once the stored level reaches Count, every tier is claimed. Example: five tiers and
        // stored level 5 give CurrentLevel 4, null and 100, so the last tier's sprites are still
        // shown.
        if (CurrentLevel >= AchievementLevel.Count)
        {
            CurrentLevel = AchievementLevel.Count - 1;
            MayGetReward = null;
            Percent = 100;
            return;
        }

        // Meeting the requirement marks the tier claimable even if the counter is far past it;
        // later tiers are reached only by claiming this one first.
        if (AchievementLevel[CurrentLevel].Requirement <= CurrentNumber)
        {
            MayGetReward = true;
            Percent = 100;
        }
        else
        {
            MayGetReward = false;

            if (CurrentLevel == 0)
            {
                // Level 0 measures from zero. Example: a requirement of 10 with a counter of 7
                // gives 100 * 7 / 10 = 70.
                Percent = (byte)(100f * CurrentNumber / AchievementLevel[CurrentLevel].Requirement);
            }
            else
            {
                // Later levels measure from the previous requirement, so requirements must
                // strictly increase to keep the divisor positive. Example: tiers 10 and 50, level
                // 1, counter 30 give 100 * (30 - 10) / (50 - 10) = 50.
                Percent = (byte)(100f * (CurrentNumber - AchievementLevel[CurrentLevel - 1].Requirement) / (AchievementLevel[CurrentLevel].Requirement - AchievementLevel[CurrentLevel - 1].Requirement));
            }
        }

    }

    /// <summary>
    /// Uses CurrentLevel from the last SyncGlobal and does not test MayGetReward itself. Callers
    /// should only invoke it when that was true; the dialog shows the enabled claim button only in
    /// that case.
    /// </summary>
    public void GetReward()
    {
        // Example: at SellTower level 0 this adds 5 diamonds.
        Global.GlobalObj.Diamonds += AchievementLevel[CurrentLevel].Reward;
        // Advancing the stored level is what unlocks the next tier; the in-memory CurrentLevel
        // stays stale until the next SyncGlobal.
        Global.GlobalObj.MayGetAchievementLevel[Name]++;
        // Persists both the diamonds and the new level together.
        Global.Save();
    }

}

/// <summary>
/// One tier: a counter threshold, a diamond reward, and the sprite names the dialog sets for the
/// border, name and text.
/// </summary>
public class AchievementUnit
{
    /// <summary>
    /// Cumulative value GetGlobalNumber must reach; within a group each tier's value must exceed
    /// the one before it.
    /// </summary>
    public int Requirement;
    /// <summary>
    /// Diamonds added by GetReward; the dialog draws it with two digits.
    /// </summary>
    public int Reward;

    public string Border;
    public string Name;
    public string Text;
}

public class AchievementSellTower : AchievementGroup
{
    /// <summary>
    /// Seeding 0 only when the key is absent keeps saved progress, and guarantees SyncGlobal's
    /// lookup finds the key.
    /// </summary>
    public AchievementSellTower()
    {
        this.Name = "SellTower";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        // Each unit is added to the list before its fields are set; the list holds the same
        // object, so the later assignments still apply. Add order is level order.
        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称1_124.28_0.0";
        AchievementUnitObj.Text = "成就内容1_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称2_124.28_0.0";
        AchievementUnitObj.Text = "成就内容2_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称3_124.28_0.0";
        AchievementUnitObj.Text = "成就内容3_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 300;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称4_124.28_0.0";
        AchievementUnitObj.Text = "成就内容4_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Last of five tiers; claiming it moves the stored level to 5, which SyncGlobal treats as
        // fully claimed.
        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称5_124.28_0.0";
        AchievementUnitObj.Text = "成就内容5_179.20_0-0";
    }

    /// <summary>
    /// SellTower tiers are measured against this counter.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.SellTower;
    }
}

public class AchievementBuildTower : AchievementGroup
{
    /// <summary>
    /// Same pattern as the other groups: a unique Name key, the seeded level, then five ascending
    /// tiers.
    /// </summary>
    public AchievementBuildTower()
    {
        this.Name = "BuildTower";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称6_124.28_0.0";
        AchievementUnitObj.Text = "成就内容6_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称7_124.28_0.0";
        AchievementUnitObj.Text = "成就内容7_179.20_0-0";

        // Example: at level 2 with a counter of 75, Percent is 100 * (75 - 50) / (100 - 50) = 50.
        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称8_124.28_0.0";
        AchievementUnitObj.Text = "成就内容8_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 300;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称9_124.28_0.0";
        AchievementUnitObj.Text = "成就内容9_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称10_124.28_0.0";
        AchievementUnitObj.Text = "成就内容10_179.20_0-0-";
    }

    /// <summary>
    /// BuildTower's tiers are checked against this counter.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.BuildTower;
    }

}

public class AchievementLevelupTower : AchievementGroup
{
    /// <summary>
    /// Five tiers with the same thresholds and rewards as BuildTower, but tracked under its own key
    /// and counter.
    /// </summary>
    public AchievementLevelupTower()
    {
        this.Name = "LevelupTower";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称11_124.28_0.0";
        AchievementUnitObj.Text = "成就内容11_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称12_124.28_0.0";
        AchievementUnitObj.Text = "成就内容12_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称13_124.28_0.0";
        AchievementUnitObj.Text = "成就内容13_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 300;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称14_124.28_0.0";
        AchievementUnitObj.Text = "成就内容14_179.20_0-0-";

        // Claiming this tier pays 50 and sets the stored level to 5, equal to the tier count,
        // after which both claim buttons are hidden.
        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称15_124.28_0.0";
        AchievementUnitObj.Text = "成就内容15_179.20_0-0-";
    }

    /// <summary>
    /// Counter for LevelupTower.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.LevelupTower;
    }

}

public class AchievementKillEnemy : AchievementGroup
{
    /// <summary>
    /// The longest group, with nine tiers; its thresholds grow by roughly 5x or 2x per tier.
    /// </summary>
    public AchievementKillEnemy()
    {
        this.Name = "KillEnemy";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 3;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称16_124.28_0.0";
        AchievementUnitObj.Text = "成就内容16_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 500;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称17_124.28_0.0";
        AchievementUnitObj.Text = "成就内容17_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称18_124.28_0.0";
        AchievementUnitObj.Text = "成就内容18_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 5000;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称19_124.28_0.0";
        AchievementUnitObj.Text = "成就内容19_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10000;
        AchievementUnitObj.Reward = 30;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称20_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容20_179.20_0-0-";

		AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50000;
        AchievementUnitObj.Reward = 45;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称21_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容21_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100000;
        AchievementUnitObj.Reward = 60;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称22_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容22_179.20_0-0-";

        // Example: at level 8 with a counter of 300000, Percent is 100 * (300000 - 100000) /
        // (500000 - 100000) = 50. The reward of 90 is the largest and still fits the two-digit
        // display.
        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 500000;
        AchievementUnitObj.Reward = 90;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称23_124.28_0.0";
        AchievementUnitObj.Text = "成就内容23_179.20_0-0-";
    }

    /// <summary>
    /// KillEnemy's count is read here.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.KillEnemy;
    }

}

public class AchievementKillBoss : AchievementGroup
{
    /// <summary>
    /// Only four tiers, so the last tier index is 3 and a stored level of 4 or more means fully
    /// claimed.
    /// </summary>
    public AchievementKillBoss()
    {
        this.Name = "KillBoss";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10; 
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称24_124.28_0.0";
        AchievementUnitObj.Text = "成就内容24_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100; 
        AchievementUnitObj.Reward = 20;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称25_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容25_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000; 
        AchievementUnitObj.Reward = 30;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称26_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容26_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Final KillBoss tier; Percent for a counter of 3000 at level 3 is 100 * (3000 - 1000) /
        // (5000 - 1000) = 50.
        AchievementUnitObj.Requirement = 5000; 
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称27_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容27_179.20_0-0-";
    }

    /// <summary>
    /// Source of the KillBoss progress count.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.KillBoss;
    }

}

public class AchievementKillCulture : AchievementGroup
{
    /// <summary>
    /// Five tiers matching SellTower's thresholds and rewards, stored under the KillCulture key.
    /// </summary>
    public AchievementKillCulture()
    {
        this.Name = "KillCulture";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称28_124.28_0.0";
        AchievementUnitObj.Text = "成就内容28_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称29_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容29_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称30_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容30_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 300;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称31_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容31_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Final tier; once it is claimed, SyncGlobal pins Percent at 100.
        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称32_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容32_179.20_0-0-";
    }

    /// <summary>
    /// KillCulture count used by SyncGlobal.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.KillCulture;
    }

}

public class AchievementGetCoin : AchievementGroup
{
    /// <summary>
    /// Five tiers with thresholds from 10000 to 1000000.
    /// </summary>
    public AchievementGetCoin()
    {
        this.Name = "GetCoin";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Example: at level 0 with a counter of 2500, Percent is 100 * 2500 / 10000 = 25.
        AchievementUnitObj.Requirement = 10000;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称33_124.28_0.0";
        AchievementUnitObj.Text = "成就内容33_179.39_0-0"; 

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50000;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称34_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容34_179.39_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100000;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称35_124.28_0.0";
        AchievementUnitObj.Text = "成就内容35_179.39_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 500000;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称36_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容36_179.39_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称37_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容37_179.39_0-0";
    }

    /// <summary>
    /// GetCoin count compared to the thresholds above.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.GetCoin;
    }

}

public class AchievementGetDiamond : AchievementGroup
{
    /// <summary>
    /// Five tiers from 1000 to 100000, under the GetDiamond key.
    /// </summary>
    public AchievementGetDiamond()
    {
        this.Name = "GetDiamond";
        this.Icon = "任务和成就通用图标关于钻石勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 1000;
        AchievementUnitObj.Reward = 5;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称38_124.28_0.0";
        AchievementUnitObj.Text = "成就内容38_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 5000;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称39_124.28_0.0";
        AchievementUnitObj.Text = "成就内容39_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10000;
        AchievementUnitObj.Reward = 15;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称40_124.28_0.0";
        AchievementUnitObj.Text = "成就内容40_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Example: at level 3 with a counter of 30000, Percent is 100 * (30000 - 10000) / (50000 -
        // 10000) = 50.
        AchievementUnitObj.Requirement = 50000;
        AchievementUnitObj.Reward = 25;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称41_124.28_0.0";
        AchievementUnitObj.Text = "成就内容41_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100000;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称42_124.28_0.0";
        AchievementUnitObj.Text = "成就内容42_179.20_0-0-";
    }

    /// <summary>
    /// Returns GetDiamond for the threshold checks.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.GetDiamond;
    }

}

public class AchievementGetGoldRabbitAward : AchievementGroup
{
    /// <summary>
    /// Uses its own icon rather than the one shared by the groups above; four tiers follow.
    /// </summary>
    public AchievementGetGoldRabbitAward()
    {
        this.Name = "GetGoldRabbitAward";
        this.Icon = "任务和成就通用图标关于金兔子勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称43_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容43_179.20_0-0-";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Example: at level 1 with a counter of 20, Percent is 100 * (20 - 10) / (30 - 10) = 50.
        AchievementUnitObj.Requirement = 30;
        AchievementUnitObj.Reward = 20;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称44_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容44_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 30;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称45_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容45_179.20_0-0 "; 

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称46_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容46_179.39_0-0";
    }

    /// <summary>
    /// GetGoldRabbitAward count for these tiers.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.GetGoldRabbitAward;
    }

}

public class AchievementGetCleanCultureAward : AchievementGroup
{
    /// <summary>
    /// Four tiers with the same thresholds and rewards as the gold rabbit group, but a separate
    /// icon and key.
    /// </summary>
    public AchievementGetCleanCultureAward()
    {
        this.Name = "GetCleanCultureAward";
        this.Icon = "任务和成就通用图标关于清除勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38";
        AchievementUnitObj.Name = "成就名称47_124.28_0.0";
        AchievementUnitObj.Text = "成就内容47_179.39_0-0"; 

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 30;
        AchievementUnitObj.Reward = 20;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称48_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容48_179.39_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 30;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称49_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容49_179.39_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Example: at level 3 with a counter of 75, Percent is 100 * (75 - 50) / (100 - 50) = 50.
        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称50_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容50_179.39_0-0";
    }

    /// <summary>
    /// GetCleanCultureAward count for these tiers.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.GetCleanCultureAward;
    }

}

public class AchievementGetColorDiamondAward : AchievementGroup
{
    /// <summary>
    /// The last group added to AchievementRule, so among groups in the same claimable state it is
    /// drawn last. Four tiers follow.
    /// </summary>
    public AchievementGetColorDiamondAward()
    {
        this.Name = "GetColorDiamondAward";
        this.Icon = "任务和成就通用图标关于彩钻勋章_72.72_36-36";

        //为当前的任务添加新的等级
        if (!Global.GlobalObj.MayGetAchievementLevel.ContainsKey(Name))
        {
            Global.GlobalObj.MayGetAchievementLevel[Name] = 0;
        }

        AchievementUnit AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 10;
        AchievementUnitObj.Reward = 10;
        AchievementUnitObj.Border = "成就等级绿色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称51_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容51_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 30;
        AchievementUnitObj.Reward = 20;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称52_124.28_0.0";
        AchievementUnitObj.Text = "成就内容52_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        AchievementUnitObj.Requirement = 50;
        AchievementUnitObj.Reward = 30;
        AchievementUnitObj.Border = "成就等级蓝色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称53_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容53_179.20_0-0";

        AchievementUnitObj = new AchievementUnit();
        AchievementLevel.Add(AchievementUnitObj);

        // Claiming this pays 50 diamonds and marks the group fully claimed on the next SyncGlobal.
        AchievementUnitObj.Requirement = 100;
        AchievementUnitObj.Reward = 50;
        AchievementUnitObj.Border = "成就等级金色_76.76_38-38"; 
        AchievementUnitObj.Name = "成就名称54_124.28_0.0"; 
        AchievementUnitObj.Text = "成就内容54_179.20_0-0";
    }

    /// <summary>
    /// GetColorDiamondAward count for these tiers.
    /// </summary>
    public override int GetGlobalNumber()
    {
        return Global.GlobalObj.GetColorDiamondAward;
    }

}
