/*
 * Drives the start screen, the stage map and their dialogs through World's helpers, then checks
 * the result in the scene tree, in the Global save state and in the last call recorded by
 * UnionSDK. Each test starts from Fresh and sets the Global values it needs before it loads the
 * scene they should shape. It then clicks, drags or waits and asserts. Dialogs are found under
 * their "(Clone)" paths because they are instantiated copies. The short Waits between a click and
 * the next lookup let instantiation and the end-of-frame Destroy take effect.
 * BuyThe300DiamondOffer is the purchase path shared by the two shop tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

/// <summary>What the start screen and the map do, one test each, then their fault paths.</summary>
public class MenuTests : IDisposable
{
    /// <summary>No script threw while the test ran.</summary>
    public void Dispose() { Assert.Empty(Host.Errors); }

    [Fact]
    public void StartLeadsThroughLoadingToTheMap()
    {
        Fresh("Start");
        // On the default platform the account-switch button stays hidden; the Android test is the
        // one that uses it.
        Assert.False(Find("/Background/SwitchAccount").activeSelf);
        var seen = new System.Collections.Generic.List<string>();
        // The SceneLoaded hook is wrapped rather than replaced, so the earlier handler still runs
        // for each load, and the finally puts it back so the recorder cannot outlive this test.
        Action<string> was = Host.SceneLoaded;
        Host.SceneLoaded = s => { seen.Add(s); was(s); };
        try { Click("/Background/Start"); } finally { Host.SceneLoaded = was; }
        // One click is expected to pass through the Loading scene to the Map, in that order.
        Assert.Equal(new[] { "Loading", "Map" }, seen);
    }

    [Fact]
    public void AndroidStartSignsInSwitchesAccountAndShowsTheDevice()
    {
        Fresh();
        // The platform is set before Load, so the Start scene is built as on Android; the 0.2 s
        // wait leaves time for the sign-in call.
        Application.platform = RuntimePlatform.Android;
        Load("Start");
        Wait(0.2f);
        Assert.Equal("doLogin", UnionSDK.LastCall);
        Assert.Null(Find("/PaymentDialog(Clone)"));
        // Last picks the newest UnionSDKCallBack root, as more than one can be present; its text
        // must be the device identifier in upper case.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier.ToUpper(), Host.Roots.Last(r => r.name == "UnionSDKCallBack").GetComponent<GUIText>().text);

        // A switch of account is expected to be followed, after the same 0.2 s, by a new sign-in,
        // again with no payment dialog.
        Click("/Background/SwitchAccount");
        Assert.Equal("doSwitchAccount", UnionSDK.LastCall);
        Wait(0.2f);
        Assert.Equal("doLogin", UnionSDK.LastCall);
        Assert.Null(Find("/PaymentDialog(Clone)"));
        Click("/Background/ShowUserCenter");
        Assert.Equal("doShowUserCenter", UnionSDK.LastCall);
        Click("/Background/ShowAppBBS");
        Assert.Equal("doShowAppBBS", UnionSDK.LastCall);
    }

    [Fact]
    public void TheMapShowsSavedStagesTheNextLockedOneAndScrollsWithinBounds()
    {
        Fresh();
        // Stage 1 is saved with a gold award and stage 2 with all three missions done. That leaves
        // stage 3 as the next stage, shown but unplayed with its road hidden, and stage 4 locked.
        Global.GlobalObj.LevelSaveDataDict[1] = new LevelSaveData { Award = LevelAward.Gold };
        Global.GlobalObj.LevelSaveDataDict[2] = new LevelSaveData { MissionStatus = new[] { true, true, true } };
        Load("Map");
        Assert.Equal(Define.LevelAwardGoldSprite, Sprite("/GameMap/LevelButton/1/ButtonGraphic"));
        Assert.False(Find("/GameMap/LevelButton/1/ButtonGraphic/MissionComplete").activeSelf);
        Assert.True(Find("/GameMap/LevelButton/2/ButtonGraphic/MissionComplete").activeSelf);
        Assert.True(Find("/GameMap/Road/2").activeSelf);
        Assert.Equal(Define.LevelModeDestoryCultureSprite, Sprite("/GameMap/LevelButton/3/ButtonGraphic"));
        Assert.False(Find("/GameMap/Road/3").activeSelf);
        Assert.False(Find("/GameMap/LevelButton/4").activeSelf);

        // Traced from the map at x 0: the drag from 900 to 600 shifts it by -300. The drag of
        // +1100 would give 800 and is clamped back to 0. Two drags of -1200 push past the far edge
        // and stop at ScreenX - 2560. A final +900 drag leaves it 900 inside that edge.
        Do("drag 900 100 600 100");
        Assert.Equal(-300, Find("/GameMap").transform.position.x, 1);
        Do("drag 100 100 1200 100");
        Assert.Equal(0, Find("/GameMap").transform.position.x, 1);
        Do("drag 1200 100 0 100");
        Do("drag 1200 100 0 100");
        Assert.Equal(Define.ScreenX - 2560, Find("/GameMap").transform.position.x, 1);
        Do("drag 100 400 1000 400");
        Assert.Equal(Define.ScreenX - 2560 + 900, Find("/GameMap").transform.position.x, 1);
    }

    [Fact]
    public void TheDailyRewardStreakMovesOnAndTheClaimPaysThenCloses()
    {
        Fresh();
        // Yesterday as the last claim date, with a two-day streak, puts today on pad 3 and shows
        // pad 2 as already taken.
        Global.GlobalObj.DailyRewardLastDate = DateTime.Now.Date.AddDays(-1);
        Global.GlobalObj.DailyRewardDays = 2;
        Load("Map");
        const string dialog = "/DailyRewardDialog(Clone)/DailyReward(Clone)";
        Assert.True(Find(dialog + "/Pad3/Selected").activeSelf);
        Assert.True(Find(dialog + "/Pad2/Already").activeSelf);
        Click(dialog + "/Get");
        // The third day pays one card of skill SkillNumber[0][1]. After the claim pad 3 shows as
        // taken, and the dialog closes by itself within 2.1 s.
        Assert.Equal(Define.InitialSkills + 1, Global.GlobalObj.SkillNumber[0][1]);
        Assert.True(Find(dialog + "/Pad3/Already").activeSelf);
        Wait(2.1f);
        Assert.Null(Find("/DailyRewardDialog(Clone)"));
    }

    [Fact]
    public void AMissedDayRestartsTheStreakWithDiamonds()
    {
        Fresh();
        // Three days since the last claim break a streak of 5. The claim then resets
        // DailyRewardDays to 0 and pays 10 diamonds.
        Global.GlobalObj.DailyRewardLastDate = DateTime.Now.Date.AddDays(-3);
        Global.GlobalObj.DailyRewardDays = 5;
        Load("Map");
        Click("/DailyRewardDialog(Clone)/DailyReward(Clone)/Get");
        Assert.Equal(0, Global.GlobalObj.DailyRewardDays);
        Assert.Equal(Define.InitialDiamonds + 10, Global.GlobalObj.Diamonds);
    }

    [Fact]
    public void TheHeartBarCountsDownAndTheExchangeTradesDiamondsForHearts()
    {
        Fresh();
        // Three hearts with the last refill 61 s ago: the bar shows 3, the minute counter reads 08
        // and the full mark stays hidden.
        Global.GlobalObj.Hearts = 3;
        Global.GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromSeconds(61);
        Load("Map");
        Assert.Equal("3", Number("/HeartBar/HeartLogo", "HeartNumber"));
        Assert.Equal("08", Number("/HeartBar/Timer", "MinuteNumber"));
        Assert.False(Find("/HeartBar/Full").activeSelf);

        Click("/HeartBar/Add");
        Wait(0.1f);
        const string dialog = "/ExchangeHeartDialog(Clone)/ExchangeHeart(Clone)";
        // One Add on the heart pad selects 1 heart, and the exchange turns 20 diamonds into it,
        // taking the count from 3 to 4.
        Click(dialog + "/HeartPad/Add");
        Assert.Equal("1", Number(dialog + "/HeartPad", "HeartNumber"));
        Click(dialog + "/Exchange");
        Assert.Equal(4, Global.GlobalObj.Hearts);
        Assert.Equal(Define.InitialDiamonds - 20, Global.GlobalObj.Diamonds);
    }

    [Fact]
    public void AnExchangePastTheHeartCapBuysOnlyUpToIt()
    {
        Fresh();
        Global.GlobalObj.Hearts = 4;
        Load("Map");
        Click("/HeartBar/Add");
        Wait(0.1f);
        const string dialog = "/ExchangeHeartDialog(Clone)/ExchangeHeart(Clone)";
        // Starting at 4, three Adds ask for 3 more hearts. The exchange stops at MaxHearts and
        // charges 20 diamonds, the price of the single heart in the previous test, so only the
        // hearts up to the cap are paid for. After a frame the bar shows the full mark.
        for (int i = 0; i < 3; i++) Click(dialog + "/HeartPad/Add");
        Click(dialog + "/Exchange");
        Assert.Equal(Define.MaxHearts, Global.GlobalObj.Hearts);
        Assert.Equal(Define.InitialDiamonds - 20, Global.GlobalObj.Diamonds);
        Wait(0.1f);
        Assert.True(Find("/HeartBar/Full").activeSelf);
    }

    [Fact]
    public void EnteringAStageSpendsAHeartThenLoadsIt()
    {
        Fresh("Map");
        // The heart is spent as soon as the button is clicked and the spending dialog is shown;
        // the stage scene "1" follows only after 1.5 s.
        Click("/GameMap/LevelButton/1");
        Assert.Equal(Define.InitialHearts - 1, Global.GlobalObj.Hearts);
        Assert.NotNull(Find("/ExpendHeartDialog(Clone)"));
        Wait(1.5f);
        Assert.Equal("1", Scene);
    }

    [Fact]
    public void EnteringWithNoHeartOpensTheExchange()
    {
        Fresh();
        Global.GlobalObj.Hearts = 0;
        Load("Map");
        // With no hearts the same click opens the exchange instead, and the scene stays the map.
        Click("/GameMap/LevelButton/1");
        Wait(0.1f);
        Assert.NotNull(Find("/ExchangeHeartDialog(Clone)"));
        Assert.Equal("Map", Scene);
    }

    [Fact]
    public void AchievementsListClaimableFirstAndAClaimPaysAndMovesTheTier()
    {
        Fresh();
        // KillBoss at 1000 makes the KillBoss group claimable. It is listed in slot 0 at 100
        // percent, while slot 1 has nothing to claim, and RightButton shows that a second page
        // exists.
        Global.GlobalObj.KillBoss = 1000;
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/Achievement");
        Wait(0.1f);
        const string dialog = "/AchievementDialog(Clone)/Achievement(Clone)";
        Assert.True(Find(dialog + "/Achievement0/GetButton").activeSelf);
        Assert.False(Find(dialog + "/Achievement1/GetButton").activeSelf);
        Assert.Equal("100", Number(dialog + "/Achievement0/EXPPad", "PercentNumber"));
        Assert.True(Find(dialog + "/RightButton").activeSelf);
        // The expected reward is read from the group's own first tier, so the test does not fix
        // its amount.
        AchievementGroup boss = Achievement.AchievementRule.Find(g => g.Name == "KillBoss");
        Click(dialog + "/Achievement0/GetButton");
        Assert.Equal(Define.InitialDiamonds + boss.AchievementLevel[0].Reward, Global.GlobalObj.Diamonds);
        // The claim moves the group on to tier 1. On the second page LeftButton appears and slot 5
        // is hidden, so that page holds fewer groups than the first.
        Assert.Equal(1, Global.GlobalObj.MayGetAchievementLevel["KillBoss"]);
        Click(dialog + "/RightButton");
        Assert.True(Find(dialog + "/LeftButton").activeSelf);
        Assert.False(Find(dialog + "/Achievement5").activeSelf);
    }

    [Fact]
    public void TheGoldRabbitsFourthTierShowsItsOwnNameAndText()
    {
        Fresh();
        // The gold rabbit group is set on its fourth tier, index 3, and slot 0 must show that
        // tier's own name and text sprites, whose names begin with the prefixes asserted below.
        Global.GlobalObj.GetGoldRabbitAward = 100;
        Global.GlobalObj.MayGetAchievementLevel["GetGoldRabbitAward"] = 3;
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/Achievement");
        Wait(0.1f);
        const string slot = "/AchievementDialog(Clone)/Achievement(Clone)/Achievement0";
        Assert.StartsWith("成就名称46_", Sprite(slot + "/Name"));
        Assert.StartsWith("成就内容46_", Sprite(slot + "/Text"));
    }

    [Fact]
    public void ClaimingTheLastTierLeavesNothingToClaim()
    {
        Fresh();
        AchievementGroup boss = Achievement.AchievementRule.Find(g => g.Name == "KillBoss");
        Global.GlobalObj.KillBoss = 100000;
        // With the level set one below Count, the last tier is the one left to claim. After the
        // claim the level equals Count, one past the last index, and the pay is the last tier's
        // reward.
        Global.GlobalObj.MayGetAchievementLevel["KillBoss"] = boss.AchievementLevel.Count - 1;
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/Achievement");
        Wait(0.1f);
        const string dialog = "/AchievementDialog(Clone)/Achievement(Clone)";
        Click(dialog + "/Achievement0/GetButton");
        Assert.Equal(boss.AchievementLevel.Count, Global.GlobalObj.MayGetAchievementLevel["KillBoss"]);
        Assert.Equal(Define.InitialDiamonds + boss.AchievementLevel.Last().Reward, Global.GlobalObj.Diamonds);
        // The slot is taken from the group's index in UseList, the order the dialog slots follow.
        // With nothing left to claim, neither the claim button nor its disabled form is shown.
        int slot = Achievement.UseList.IndexOf(boss);
        Assert.False(Find(dialog + "/Achievement" + slot + "/GetButton").activeSelf);
        Assert.False(Find(dialog + "/Achievement" + slot + "/GetButtonDisabled").activeSelf);
    }

    [Fact]
    public void TheHeroPadShowsAHeroAndPlaySelectsIt()
    {
        Fresh();
        // CaiDao, index 1, with 350 experience must show level 03, attack 20, and 50 of 300
        // experience toward the next level.
        Global.GlobalObj.AvatarEXP[1] = 350;
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/AvatarPad");
        Wait(0.1f);
        const string dialog = "/AvatarPadDialog(Clone)/AvatarPad(Clone)";
        // The pad opens on the rabbit hero's page, and DogButton switches it to CaiDao.
        Assert.Equal(Define.AvatarPadRabbitName, Sprite(dialog + "/Content/Name"));
        Click(dialog + "/DogButton");
        Assert.Equal(Define.AvatarPadDogName, Sprite(dialog + "/Content/Name"));
        Assert.Equal("03", Number(dialog + "/Content", "LevelNumber"));
        Assert.Equal("20", Number(dialog + "/Content", "AttackNumber"));
        Assert.Equal("50", Number(dialog + "/Content/EXPPad", "CurrentEXPNumber"));
        Assert.Equal("300", Number(dialog + "/Content/EXPPad", "MaxEXPNumber"));
        // Play stores the choice and saves at once; the JSON in PlayerPrefs holds the enum as the
        // number 1.
        Click(dialog + "/Play");
        Assert.Equal(EAvatar.CaiDao, Global.GlobalObj.SelectedAvatar);
        Assert.Contains("\"SelectedAvatar\":1", PlayerPrefs.GetString("Save"));
        // Upgrade only opens the please-wait dialog.
        Click(dialog + "/Upgrade");
        Assert.NotNull(Find("/PleaseWaitDialog(Clone)"));
    }

    [Fact]
    public void HelpPagesAndTheGalleryOfIntroducedTowers()
    {
        Fresh();
        // The first eight names of Prefabs.TowerNames, each with "Name" added, mark those towers
        // as introduced, which fills the gallery.
        foreach (string t in Prefabs.TowerNames.Take(8)) Global.GlobalObj.TowerExhibit.Add(t + "Name");
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/Help");
        Wait(0.1f);
        const string dialog = "/HelpDialog(Clone)/Help(Clone)";
        // Help has two pages: one RightButton shows page 1 and hides the button.
        Assert.True(Find(dialog + "/Help/Page/Page0").activeSelf);
        Click(dialog + "/Help/RightButton");
        Assert.True(Find(dialog + "/Help/Page/Page1").activeSelf);
        Assert.False(Find(dialog + "/Help/RightButton").activeSelf);
        Click(dialog + "/Help/EnemySelect");
        Assert.True(Find(dialog + "/Enemy").activeSelf);
        Click(dialog + "/Enemy/TowerSelect");
        Assert.Equal("CannaThumbnail", Sprite(dialog + "/Tower/Bar/Pad0/Logo"));
        Assert.Equal("CannaName", Sprite(dialog + "/Tower/Name"));
        // Two RightButton clicks reach the last gallery page, where the button hides and pad 0
        // shows CrystalBall; pad 5 on that page selects RPG and shows its Selected mark.
        Click(dialog + "/Tower/Bar/RightButton");
        Click(dialog + "/Tower/Bar/RightButton");
        Assert.False(Find(dialog + "/Tower/Bar/RightButton").activeSelf);
        Assert.Equal("CrystalBallThumbnail", Sprite(dialog + "/Tower/Bar/Pad0/Logo"));
        Click(dialog + "/Tower/Bar/Pad5");
        Assert.Equal("RPGName", Sprite(dialog + "/Tower/Name"));
        Assert.True(Find(dialog + "/Tower/Bar/Pad5/Selected").activeSelf);
    }

    /// <summary>
    /// Opens the shop from the drop-down and takes offer 1, which must ask the SDK to pay
    /// "1Diamond" at 30; the waits then let the payment dialog close. Whether diamonds arrive
    /// depends on UnionSDK.Pays, which the caller sets.
    /// </summary>
    static void BuyThe300DiamondOffer()
    {
        Load("Map");
        Click("/DropDown");
        Click("/DropDown/Bar/BuyDiamond");
        Wait(0.1f);
        Click("/BuyDiamondDialog(Clone)/BuyDiamond(Clone)/Pad1/Exchange");
        Wait(0.1f);
        Assert.Equal("doPay 1Diamond 30", UnionSDK.LastCall);
        Wait(2.5f);
        Assert.Null(Find("/PaymentDialog(Clone)"));
        Wait(0.1f);
    }

    [Fact]
    public void TheShopsUnpaidPurchaseAddsNoDiamonds()
    {
        Fresh();
        BuyThe300DiamondOffer();
        // This test leaves Pays unset and expects the diamonds to stay at their initial count.
        Assert.Equal(Define.InitialDiamonds, Global.GlobalObj.Diamonds);
    }

    [Fact]
    public void APaidPurchaseAddsItsDiamonds()
    {
        Fresh();
        UnionSDK.Pays = true;
        BuyThe300DiamondOffer();
        // A paid offer adds 300 diamonds, both in Global and in the dialog's diamond bar.
        Assert.Equal(Define.InitialDiamonds + 300, Global.GlobalObj.Diamonds);
        Assert.Equal(Define.InitialDiamonds + 300, int.Parse(Number("/BuyDiamondDialog(Clone)/BuyDiamond(Clone)/DiamondBar", "DiamondNumber")));
    }

    [Fact]
    public void APaymentWithNoAnswerInTimeIsCanceled()
    {
        Fresh();
        UnionSDK.Pays = true;
        Load("Map");
        // With the callback objects destroyed, no SDK answer can reach the game. Destroy only
        // queues them, and the runtime removes them at the end of a frame.
        foreach (GameObject sdk in Host.Roots.Where(r => r.name == "UnionSDKCallBack")) UnityEngine.Object.Destroy(sdk);
        Click("/DropDown");
        Click("/DropDown/Bar/BuyDiamond");
        Wait(0.1f);
        Click("/BuyDiamondDialog(Clone)/BuyDiamond(Clone)/Pad0/Exchange");
        // One second before PaymentWaitTotalSeconds the dialog still shows the paying text. 1.1 s
        // later it shows the failed text, and 2.1 s after that it closes with no diamonds added.
        Wait(Define.PaymentWaitTotalSeconds - 1);
        Assert.Equal(Define.Paying, Sprite("/PaymentDialog(Clone)/Payment(Clone)/Text"));
        Wait(1.1f);
        Assert.Equal(Define.PayFailed, Sprite("/PaymentDialog(Clone)/Payment(Clone)/Text"));
        Wait(2.1f);
        Assert.Null(Find("/PaymentDialog(Clone)"));
        Assert.Equal(Define.InitialDiamonds, Global.GlobalObj.Diamonds);
    }

    [Fact]
    public void TheMusicFollowsItsSetting()
    {
        Fresh("Map");
        // The music on GlobalPrefab must follow Global.Music within one short wait.
        Assert.True(Get<AudioSource>("/GlobalPrefab").isPlaying);
        Global.GlobalObj.Music = false;
        Wait(0.05f);
        Assert.False(Get<AudioSource>("/GlobalPrefab").isPlaying);
        // Music is set back to true because Global.Reset keeps the sound setting, as RuleTests
        // checks, so a false value could outlive this test.
        Global.GlobalObj.Music = true;
    }
}
