/*
 * Checks the achievement, heart and save rules directly on Global and AchievementGroup, without
 * clicking through a scene. Each test starts from World.Fresh, sets the counters it needs, calls
 * SyncGlobal, Tick, UseHeart, Save or Reset, and then reads the result back.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>The first commit's rules that need no scene: achievement tiers, hearts and the save.</summary>
public class RuleTests
{
    /// <summary>
    /// Gives a fresh world and its BuildTower group; the group only picks up later changes to
    /// Global after SyncGlobal.
    /// </summary>
    static AchievementGroup BuildTower()
    {
        World.Fresh();
        return Achievement.AchievementRule.Find(g => g.Name == "BuildTower");
    }

    [Fact]
    public void AchievementProgressCountsFromThePreviousTier()
    {
        AchievementGroup g = BuildTower();
        // Half of the first tier's requirement gives 50 percent and nothing to claim.
        Global.GlobalObj.BuildTower = g.AchievementLevel[0].Requirement / 2;
        g.SyncGlobal();
        Assert.Equal(false, g.MayGetReward);
        Assert.Equal(50, g.Percent);

        Global.GlobalObj.MayGetAchievementLevel["BuildTower"] = 1;
        int low = g.AchievementLevel[0].Requirement, high = g.AchievementLevel[1].Requirement;
        // On tier 1, progress counts from tier 0's requirement. With low 10 and high 50, a count
        // of 20 is 10 into a gap of 40, so 25 percent. The expected value repeats that sum with
        // the same integer division and byte cast.
        Global.GlobalObj.BuildTower = low + (high - low) / 4;
        g.SyncGlobal();
        Assert.Equal((byte)(100f * ((high - low) / 4) / (high - low)), g.Percent);
    }

    [Fact]
    public void AClaimPaysDiamondsAndMovesTheTierOn()
    {
        AchievementGroup g = BuildTower();
        // Reaching tier 1's requirement while the group is still on tier 0: the claim pays tier
        // 0's reward. After SyncGlobal the group is on tier 1 and still claimable, because tier 1
        // is met too.
        Global.GlobalObj.BuildTower = g.AchievementLevel[1].Requirement;
        g.SyncGlobal();
        Assert.Equal(true, g.MayGetReward);
        g.GetReward();
        Assert.Equal(Define.InitialDiamonds + g.AchievementLevel[0].Reward, Global.GlobalObj.Diamonds);
        g.SyncGlobal();
        Assert.Equal(1, g.CurrentLevel);
        Assert.Equal(true, g.MayGetReward);
    }

    [Fact]
    public void AllTiersClaimedShowsTheLastTierFull()
    {
        AchievementGroup g = BuildTower();
        // Past the last tier MayGetReward is null rather than false, CurrentLevel stays on the
        // last index, and the bar is full.
        Global.GlobalObj.MayGetAchievementLevel["BuildTower"] = g.AchievementLevel.Count;
        g.SyncGlobal();
        Assert.Null(g.MayGetReward);
        Assert.Equal(g.AchievementLevel.Count - 1, g.CurrentLevel);
        Assert.Equal(100, g.Percent);
    }

    [Fact]
    public void HeartsRefillWithTimeAndKeepThePartInterval()
    {
        World.Fresh();
        Global.GlobalObj.Hearts = 2;
        // 2.5 intervals add 2 hearts but move LastGetHeartTime on by only 2 intervals, so half an
        // interval is kept toward the next heart. The 2 s margin covers the test's own running
        // time.
        Global.GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromSeconds(Define.RecoverHeartIntervalSeconds * 2.5);
        Global.Tick();
        Assert.Equal(4, Global.GlobalObj.Hearts);
        double left = (DateTime.Now - Global.GlobalObj.LastGetHeartTime).TotalSeconds;
        Assert.InRange(left, Define.RecoverHeartIntervalSeconds * 0.5 - 2, Define.RecoverHeartIntervalSeconds * 0.5 + 2);

        // Nine intervals would give far more hearts than allowed, and the count stops at
        // InitialHearts.
        Global.GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromSeconds(Define.RecoverHeartIntervalSeconds * 9);
        Global.Tick();
        Assert.Equal(Define.InitialHearts, Global.GlobalObj.Hearts);
    }

    [Fact]
    public void FullHeartsBankNoTimeAndASpentHeartStartsTheTimer()
    {
        World.Fresh();
        // At full hearts Tick banks no time and restarts the timer at now.
        Global.GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromHours(5);
        Global.Tick();
        Assert.True((DateTime.Now - Global.GlobalObj.LastGetHeartTime).TotalSeconds < 2);

        Global.GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromHours(5);
        // Spending a heart starts the timer from now; spending with 0 hearts leaves 0.
        Global.UseHeart();
        Assert.Equal(Define.InitialHearts - 1, Global.GlobalObj.Hearts);
        Assert.True((DateTime.Now - Global.GlobalObj.LastGetHeartTime).TotalSeconds < 2);
        Global.GlobalObj.Hearts = 0;
        Global.UseHeart();
        Assert.Equal(0, Global.GlobalObj.Hearts);
    }

    [Fact]
    public void TheSavedGameReadsBackAndResetKeepsTheSound()
    {
        World.Fresh();
        Global.GlobalObj.Diamonds = 321;
        Global.GlobalObj.LevelSaveDataDict[3] = new LevelSaveData { Award = LevelAward.Gold };
        Global.GlobalObj.TowerExhibit.Add("CannaName");
        Global.GlobalObj.Music = false;
        Global.Save();
        PlayerPrefs.Folder = PlayerPrefs.Folder;
        // The save is read straight from PlayerPrefs with Json.NET, so the award dictionary and
        // the exhibit list are shown to round-trip.
        Global back = JsonConvert.DeserializeObject<Global>(PlayerPrefs.GetString("Save"));
        Assert.Equal(321, back.Diamonds);
        Assert.Equal(LevelAward.Gold, back.LevelSaveDataDict[3].Award);
        Assert.Contains("CannaName", back.TowerExhibit);

        // Reset restores the starting diamonds but keeps Music false; Music is then set back to
        // true for the tests that follow.
        Global.Reset();
        Assert.Equal(Define.InitialDiamonds, Global.GlobalObj.Diamonds);
        Assert.False(Global.GlobalObj.Music);
        Global.GlobalObj.Music = true;
    }
}
