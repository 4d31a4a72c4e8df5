/*
 * Plays stages through World's helpers and checks towers, enemies, heroes, skills and the end of a
 * stage. Results are read from the scene tree, GameCtrl's coins and the Global counters. Stage
 * objects are found by tag or by name among Host.Roots, and Descendants walks child transforms to
 * find buffs, debuffs and marks. Build taps a ground cell and then clicks a construct button in
 * the build menu. StageWithoutHero removes the hero, so only the towers under test deal damage.
 * Until takes a condition and a limit in seconds, so long fights stop as soon as their outcome
 * shows.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static World;

/// <summary>What a stage does, one test each, then the fault paths that it rests on.</summary>
public class StageTests : IDisposable
{
    /// <summary>No script threw while the test ran.</summary>
    public void Dispose() { Assert.Empty(Host.Errors); }

    /// <summary>
    /// The hero is the first root tagged Avatar, and FirstEnemy the first root tagged Enemy; each
    /// gives null when there is none.
    /// </summary>
    static GameObject Hero { get { return Host.Roots.FirstOrDefault(r => r.tag == "Avatar"); } }
    static GameObject FirstEnemy { get { return Host.Roots.FirstOrDefault(r => r.tag == "Enemy"); } }

    /// <summary>
    /// Looks for an exact name on every root and on all of its descendants, for effects that may be
    /// parented anywhere.
    /// </summary>
    static bool Seen(string name)
    {
        return Host.Roots.Any(r => r.name == name || Descendants(r).Any(c => c.name == name));
    }

    /// <summary>
    /// Depth-first: each child is yielded before its own children.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> Descendants(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject c = go.transform.GetChild(i).gameObject;
            yield return c;
            foreach (GameObject d in Descendants(c)) yield return d;
        }
    }

    static void Build(string tower, float x = 400, float y = 440)
    {
        // The tap opens the build menu on the cell at (x, y); the tower name goes between
        // "Construct" and "(Clone)" in the button's path.
        Tap(x, y);
        Click("/SelectedGround(Clone)/New Game Object/Construct" + tower + "(Clone)");
    }

    /// <summary>A stage whose hero is gone, so only what the test adds fights.</summary>
    static void StageWithoutHero(int n)
    {
        Stage(n);
        // Destroy is only queued; the short wait runs a frame whose end removes the hero.
        UnityEngine.Object.Destroy(Hero);
        Wait(0.02f);
    }

    [Fact]
    public void AStageStartsWithTheSavedHeroItsIntroductionsThenTheStartDialog()
    {
        Fresh();
        // CaiDao is selected with 300 experience, so the hero must be the CaiDao clone at (280,
        // 280), with its private Level field, read by reflection, at 2.
        Global.GlobalObj.SelectedAvatar = EAvatar.CaiDao;
        Global.GlobalObj.AvatarEXP[1] = 300;
        Load("1");
        Assert.Equal("CaiDao(Clone)", Hero.name);
        Assert.Equal(new Vector3(280, 280, Define.AvatarZ), Hero.transform.position);
        Assert.Equal(2, typeof(Avatar).GetField("Level", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Hero.GetComponent<Avatar>()));
        Assert.Equal("CaiDaoHead", Sprite("/LevelButtomBanner/Avatar"));
        // The stage opens paused at timeScale 0 while the introductions show. Canna comes first
        // and is added to TowerExhibit, then Crossbow, whose name is saved once its dialog closes.
        // Only the start dialog's button sets timeScale to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("CannaName", Sprite("/TowerIntroduceDialog(Clone)/TowerIntroduce(Clone)/Name"));
        Assert.Contains("CannaName", Global.GlobalObj.TowerExhibit);
        Click("/TowerIntroduceDialog(Clone)/TowerIntroduce(Clone)/Close");
        Wait(0.1f);
        Assert.Equal("CrossbowName", Sprite("/TowerIntroduceDialog(Clone)/TowerIntroduce(Clone)/Name"));
        Click("/TowerIntroduceDialog(Clone)/TowerIntroduce(Clone)/Close");
        Wait(0.1f);
        Assert.Contains("CrossbowName", PlayerPrefs.GetString("Save"));
        Click("/StartTimerDialog(Clone)/StartTimer(Clone)/Start");
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(1, true, false, false)]
    [InlineData(2, false, true, true)]
    [InlineData(3, false, true, false)]
    public void TheBannersFollowTheMode(int n, bool waves, bool blood, bool countDown)
    {
        // Stage 1 shows waves only. Stage 2 shows the health banner and the countdown. Stage 3
        // shows the health banner without a countdown, and the camp logo appears only when there
        // is no countdown.
        Fresh();
        Stage(n);
        Assert.Equal(waves, Find("/LevelTopBanner/WaveBanner").activeSelf);
        Assert.Equal(blood, Find("/LevelTopBanner/BloodBanner").activeSelf);
        Assert.Equal(countDown, Find("/LevelButtomBanner/CountDown").activeSelf);
        if (blood) Assert.Equal(!countDown, Find("/LevelTopBanner/BloodBanner/LogoCamp").activeSelf);
    }

    [Fact]
    public void PauseSpeedAndTheStageMenu()
    {
        Fresh();
        Stage(1);
        // Pause sets 0. Pressing 1x while paused keeps 0, and Resume then runs at 2, so the button
        // switches the speed used on resume; 2x brings it back to 1.
        Click("/LevelTopBanner/Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("/LevelTopBanner/Pausing").activeSelf);
        Assert.False(Find("/LevelTopBanner/WaveBanner/Wave").activeSelf);
        Click("/LevelTopBanner/1x");
        Assert.Equal(0, Time.timeScale);
        Click("/LevelTopBanner/Resume");
        Assert.Equal(2, Time.timeScale);
        Click("/LevelTopBanner/2x");
        Assert.Equal(1, Time.timeScale);
        // The menu pauses too. Share opens the please-wait dialog on top, and Continue resumes at
        // 1.
        Click("/LevelTopBanner/Menu");
        Wait(0.1f);
        Assert.Equal(0, Time.timeScale);
        Click("/LevelMenuDialog(Clone)/LevelMenu(Clone)/Share");
        Wait(0.1f);
        Click("/PleaseWaitDialog(Clone)/PleaseWait(Clone)/Close");
        Wait(0.1f);
        Click("/LevelMenuDialog(Clone)/LevelMenu(Clone)/Continue");
        Assert.Equal(1, Time.timeScale);
        Click("/LevelTopBanner/Menu");
        Wait(0.1f);
        // Reset reloads stage 1 and spends a heart.
        Click("/LevelMenuDialog(Clone)/LevelMenu(Clone)/Reset");
        Assert.Equal("1", Scene);
        Assert.Equal(Define.InitialHearts - 1, Global.GlobalObj.Hearts);
        Begin();
        Click("/LevelTopBanner/Menu");
        Wait(0.1f);
        Click("/LevelMenuDialog(Clone)/LevelMenu(Clone)/ReturnToMap");
        Assert.Equal("Map", Scene);
    }

    [Fact]
    public void ARestartWithNoHeartLeftGoesToTheMapsExchange()
    {
        Fresh();
        Stage(1);
        // With hearts at 0 a reset cannot spend one, so it goes back to the map, which opens the
        // heart exchange after a frame.
        Global.GlobalObj.Hearts = 0;
        Click("/LevelTopBanner/Menu");
        Wait(0.1f);
        Click("/LevelMenuDialog(Clone)/LevelMenu(Clone)/Reset");
        Assert.Equal("Map", Scene);
        Wait(0.1f);
        Assert.NotNull(Find("/ExchangeHeartDialog(Clone)"));
    }

    [Fact]
    public void AGroundTapOpensTheBuildMenuAndABuildPaysAndPlacesTheTower()
    {
        Fresh();
        Stage(1);
        // A tap at (410, 450) puts the menu on the cell at (400, 440). Canna costs 100, and
        // tapping the Windmill button leaves the menu open. Building Canna takes the coins from
        // 300 to 200, places it on the cell at TowerZ and counts one BuildTower; the menu is gone
        // after the next frame.
        Tap(410, 450);
        Assert.Equal(new Vector2(400, 440), (Vector2)Find("/SelectedGround(Clone)").transform.position);
        Assert.Equal("100", Number("/SelectedGround(Clone)/New Game Object/ConstructCanna(Clone)", "CoinsNumber"));
        Vector3 button = Find("/SelectedGround(Clone)/New Game Object/ConstructWindmill(Clone)").transform.position;
        Tap(button.x, button.y);
        Assert.NotNull(Find("/SelectedGround(Clone)"));
        Click("/SelectedGround(Clone)/New Game Object/ConstructCanna(Clone)");
        Assert.Equal(200, Coins);
        Assert.Equal(new Vector3(400, 440, Define.TowerZ), Find("/Canna1(Clone)").transform.position);
        Assert.Equal(1, Global.GlobalObj.BuildTower);
        Wait(0.02f);
        Assert.Null(Find("/SelectedGround(Clone)"));

        // A tap at (300, 370) opens no menu, while one at (60, 300) shows the CanNotClick mark at
        // (80, 280).
        Tap(300, 370);
        Assert.Null(Find("/SelectedGround(Clone)"));
        Tap(60, 300);
        Assert.Equal(new Vector2(80, 280), (Vector2)Find("/CanNotClick(Clone)").transform.position);
    }

    [Fact]
    public void ABuildWithTooFewCoinsOpensTheTip()
    {
        Fresh();
        Stage(1);
        // 50 coins are below Canna's price of 100: the tip opens, the coins stay and no tower
        // appears.
        GameCtrl.GameCtrlObj.Coins = 50;
        Build("Canna");
        Wait(0.1f);
        Assert.NotNull(Find("/TipsBuyGoldDialog(Clone)"));
        Assert.Equal(50, Coins);
        Assert.Null(Find("/Canna1(Clone)"));
    }

    [Fact]
    public void TheTowerMenuUpgradesToTheNextLevelAndSells()
    {
        Fresh();
        Stage(1);
        Build("Canna");
        Tap(400, 440);
        // Canna1 upgrades for 150 and sells for 50. The upgrade replaces it with Canna2 at the
        // same place and leaves 200 - 150 = 50 coins. Canna2 shows no upgrade button, and selling
        // it pays 75, giving 125.
        Assert.Equal("150", Number("/TowerUI(Clone)/Upgrade", "CoinsNumber"));
        Assert.Equal("50", Number("/TowerUI(Clone)/Sell", "CoinsNumber"));
        Click("/TowerUI(Clone)/Upgrade");
        Wait(0.02f);
        Assert.Null(Find("/Canna1(Clone)"));
        Assert.Equal(new Vector3(400, 440, Define.TowerZ), Find("/Canna2(Clone)").transform.position);
        Assert.Equal(50, Coins);
        Assert.Equal(1, Global.GlobalObj.LevelupTower);
        Assert.Null(Find("/TowerUI(Clone)"));

        Tap(400, 440);
        Assert.False(Find("/TowerUI(Clone)/Upgrade").activeSelf);
        Click("/TowerUI(Clone)/Sell");
        Wait(0.02f);
        Assert.Equal(125, Coins);
        Assert.Equal(1, Global.GlobalObj.SellTower);
        Assert.Null(Find("/Canna2(Clone)"));
        Assert.Null(Find("/TowerUI(Clone)"));
    }

    [Fact]
    public void AnUpgradeWithTooFewCoinsOpensTheTipAndKeepsTheTower()
    {
        Fresh();
        Stage(1);
        Build("Canna");
        // 100 coins are below the upgrade price of 150, so the tip opens and Canna1 stays.
        GameCtrl.GameCtrlObj.Coins = 100;
        Tap(400, 440);
        Click("/TowerUI(Clone)/Upgrade");
        Wait(0.1f);
        Assert.NotNull(Find("/TipsBuyGoldDialog(Clone)"));
        Assert.NotNull(Find("/Canna1(Clone)"));
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void ATappedEnemyIsMarkedAndASecondTapClearsIt()
    {
        Fresh();
        StageWithoutHero(1);
        // Waiting until x is past 200 brings the enemy into the field. The tap is 3 px off its
        // centre and must still select it.
        Until(() => FirstEnemy != null && FirstEnemy.transform.position.x > 200, 5);
        GameObject enemy = FirstEnemy;
        Tap(enemy.transform.position.x + 3, enemy.transform.position.y);
        Assert.Contains("SelectedTag(Clone)", Descendants(enemy).Select(c => c.name));
        Tap(enemy.transform.position.x + 3, enemy.transform.position.y);
        // Seen checks the whole scene, so the mark must be gone everywhere, not moved elsewhere.
        Assert.False(Seen("SelectedTag(Clone)"));
    }

    [Fact]
    public void WavesSpawnByDelayAndIntervalWalkTheRoadAndCostHealthAtTheEnd()
    {
        Fresh();
        StageWithoutHero(1);
        // The first enemy spawns within 1.1 s and a second one about 2 s later. The first walks
        // down at x 640 with the EnemyDown clip, and reaching the end costs one health point,
        // shown as 9. A Boss must follow within 30 s.
        Wait(1.1f);
        Assert.Single(Host.Roots, r => r.tag == "Enemy");
        Wait(2);
        Assert.Equal(2, Host.Roots.Count(r => r.tag == "Enemy"));
        Until(() => FirstEnemy.transform.position.y < 300, 20);
        Assert.Equal(640, FirstEnemy.transform.position.x, 1);
        Assert.Equal("EnemyDown", Get<tk2dSpriteAnimator>("/Enemy(Clone)/Animator").CurrentClip.name);
        Until(() => End.EndObj.Health < 10, 20);
        Assert.Equal("9", Number("/EndHealth", "HealthNumber"));
        Until(() => Find("/Boss(Clone)") != null, 30);
    }

    [Theory]
    [InlineData("Canna", "CannaBullet(Clone)")]
    [InlineData("Crossbow", "BurnDebuff(Clone)")]
    [InlineData("CrystalBall", "Laser(Clone)")]
    [InlineData("Pharos", "PharosBullet(Clone)")]
    [InlineData("Popcorn", "PopcornSplash(Clone)")]
    [InlineData("Pumpkin", "PumpkinWave(Clone)")]
    [InlineData("MoonShadow", "SlowDebuff(Clone)")]
    [InlineData("RPG", "RPGBullet(Clone)")]
    [InlineData("Windmill", "SlowDebuff(Clone)")]
    public void EachTowerHurtsEnemiesWithItsAttack(string tower, string effect)
    {
        Fresh();
        StageWithoutHero(1);
        Build(tower);
        // For each tower the named effect must appear somewhere, and then the first enemy must die
        // or its blood bar must shrink below 40 wide.
        Until(() => FirstEnemy != null, 2);
        GameObject enemy = FirstEnemy;
        Until(() => Seen(effect), 12);
        Until(() => enemy == null || enemy.transform.Find("BloodBar/Blood").GetComponent<tk2dSlicedSprite>().dimensions.x < 40, 12);
    }

    [Fact]
    public void APumpkinPassesOverAnEnemyDestroyedInItsRange()
    {
        Fresh();
        StageWithoutHero(1);
        Build("Pumpkin", 480, 440);
        Pumpkin pumpkin = Get<Pumpkin>("/Pumpkin1(Clone)");
        // Cooling and InRangeTarget are private, so they are reached by reflection, and the set is
        // the live one that the range component keeps.
        FieldInfo cooling = typeof(Tower).GetField("Cooling", BindingFlags.Instance | BindingFlags.NonPublic);
        var inRange = (System.Collections.Generic.HashSet<GameObject>)typeof(FireRange).GetField("InRangeTarget", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Get<FireRange>("/Pumpkin1(Clone)/Tower/Range"));
        Func<GameObject, bool> near = t => Vector2.Distance(t.transform.position, pumpkin.transform.position) <= 120;
        // Waits for two targets within 120 of the pumpkin, then destroys one and runs a frame, so
        // that target is destroyed while it may still be in the set. Setting Cooling to 1 and
        // running one more frame must then bring Cooling to 0, with no script error for Dispose to
        // report.
        Until(() => inRange.Count(near) >= 2, 20);
        UnityEngine.Object.Destroy(inRange.First(near));
        Host.Frame();
        cooling.SetValue(pumpkin, 1f);
        Host.Frame();
        Assert.Equal(0f, cooling.GetValue(pumpkin));
    }

    [Fact]
    public void AKillPaysCoinsAndExperienceAndShowsTheIncome()
    {
        Fresh();
        Stage(1);
        // The default hero's TangTangBall makes the first kill, which pays 10 coins (300 to 310).
        // It also adds 10 to GetCoin and 5 experience to hero 0, and the income popup shows 10.
        Until(() => Seen("TangTangBall(Clone)"), 10);
        Until(() => Global.GlobalObj.KillEnemy == 1, 15);
        Wait(0.02f);
        Assert.Equal(310, Coins);
        Assert.Equal(10, Global.GlobalObj.GetCoin);
        Assert.Equal(5, Global.GlobalObj.AvatarEXP[0]);
        Assert.Equal("10", Number("/Income(Clone)/Coin", "Number"));
    }

    [Theory]
    [InlineData(0, 5)]
    [InlineData(10, 15)]
    public void ALuckyKillAlsoPaysASkillCardOrADiamond(int low, int high)
    {
        Fresh();
        Stage(1);
        // Finds the first seed whose first Random.Range(0, 1000) roll falls in [low, high), then
        // reseeds so that roll comes again. The test relies on the kill's reward draw being that
        // first roll.
        int seed = 0;
        for (; ; seed++)
        {
            UnityEngine.Random.seed = seed;
            int roll = UnityEngine.Random.Range(0, 1000);
            if (roll >= low && roll < high) break;
        }
        UnityEngine.Random.seed = seed;
        Until(() => Global.GlobalObj.KillEnemy == 1, 15);
        Wait(0.02f);
        Assert.True(Find("/Income(Clone)/Reward").activeSelf);
        Assert.Equal("1", Number("/Income(Clone)/Reward", "Number"));
        // A roll in [0, 5) pays a card of skill [0][0] and shows the supply-energy sprite. A roll
        // in [10, 15) pays a diamond and counts it in GetDiamond.
        if (low == 0)
        {
            Assert.Equal(Define.InitialSkills + 1, Global.GlobalObj.SkillNumber[0][0]);
            Assert.Equal(Define.IncomeSupplyEnergy, Sprite("/Income(Clone)/Reward"));
        }
        else
        {
            Assert.Equal(Define.InitialDiamonds + 1, Global.GlobalObj.Diamonds);
            Assert.Equal(1, Global.GlobalObj.GetDiamond);
        }
    }

    [Fact]
    public void CaiDaoStrikesAndADraggedHeroMovesToAFreeCell()
    {
        Fresh();
        Global.GlobalObj.SelectedAvatar = EAvatar.CaiDao;
        Stage(1);
        Until(() => Global.GlobalObj.KillEnemy == 1, 15);
        // CaiDao's kill adds 5 to its own experience, index 1.
        Assert.Equal(5, Global.GlobalObj.AvatarEXP[1]);

        // Dragged from its start cell to (470, 530), the hero lands on the cell at (480, 520) and
        // stays half transparent for about a second. The later drag to (300, 360) is refused, and
        // it stays put.
        Do("drag 280 280 470 530");
        Assert.Equal(new Vector2(480, 520), (Vector2)Hero.transform.position);
        Assert.Equal(0.5f, Hero.GetComponent<tk2dSprite>().color.a);
        Wait(1.1f);
        Assert.Equal(1, Hero.GetComponent<tk2dSprite>().color.a);
        Do("drag 480 520 300 360");
        Assert.Equal(new Vector2(480, 520), (Vector2)Hero.transform.position);
    }

    [Fact]
    public void TangTangsSkillsSupplyEnergyAndStopEnemiesThenCoolDown()
    {
        Fresh();
        Global.GlobalObj.AvatarEXP[0] = 1000;
        Stage(1);
        // With 1000 experience and the hero dragged away to (1080, 600), Skill1 spends one card
        // and disables its button while it cools. 2.1 s later the end's health is 17.
        Do("drag 280 280 1080 600");
        Click("/LevelButtomBanner/Skill1");
        Assert.Equal(Define.InitialSkills - 1, Global.GlobalObj.SkillNumber[0][0]);
        Wait(0.02f);
        Assert.False(Get<tk2dUIItem>("/LevelButtomBanner/Skill1").enabled);
        Wait(2.1f);
        Assert.Equal(17, End.EndObj.Health);

        // Skill2 is used once the first enemy is past x 130: that enemy gets a StopDebuff and does
        // not move over 0.5 s. After 8 s Skill1 is ready again while Skill2 still cools.
        Until(() => FirstEnemy != null && FirstEnemy.transform.position.x > 130, 3);
        Click("/LevelButtomBanner/Skill2");
        Wait(2.1f);
        GameObject enemy = FirstEnemy;
        Assert.Contains("StopDebuff(Clone)", Descendants(enemy).Select(c => c.name));
        float x = enemy.transform.position.x;
        Wait(0.5f);
        Assert.Equal(x, enemy.transform.position.x);
        Wait(8);
        Assert.True(Get<tk2dUIItem>("/LevelButtomBanner/Skill1").enabled);
        Assert.False(Get<tk2dUIItem>("/LevelButtomBanner/Skill2").enabled);
    }

    [Fact]
    public void CaiDaosSkillsSpeedUpTowersAndRaiseItsDamage()
    {
        Fresh();
        Global.GlobalObj.SelectedAvatar = EAvatar.CaiDao;
        // With no card for Skill2 its button is disabled. Skill1 puts FastAttackBuff on the tower,
        // not on the hero.
        Global.GlobalObj.SkillNumber[1][1] = 0;
        Stage(1);
        Build("Canna");
        Assert.False(Get<tk2dUIItem>("/LevelButtomBanner/Skill2").enabled);
        Click("/LevelButtomBanner/Skill1");
        Wait(2.1f);
        Assert.Contains("FastAttackBuff(Clone)", Descendants(Find("/Canna1(Clone)")).Select(c => c.name));
        Assert.DoesNotContain("FastAttackBuff(Clone)", Descendants(Hero).Select(c => c.name));

        // One card and a frame enable Skill2, which puts DamageUpBuff on the hero and uses the
        // card.
        Global.GlobalObj.SkillNumber[1][1] = 1;
        Wait(0.02f);
        Click("/LevelButtomBanner/Skill2");
        Wait(2.1f);
        Assert.Contains("DamageUpBuff(Clone)", Descendants(Hero).Select(c => c.name));
        Assert.Equal(0, Global.GlobalObj.SkillNumber[1][1]);
    }

    [Fact]
    public void AMarkedTargetCampFallsPaysLeavesATowerAndWinsTheStage()
    {
        Fresh();
        // Stage 3 has a camp at (880, 440), and the CrystalBall at (880, 360) is built to reach
        // it; tapping the camp marks it. The camp's fall must end the stage. It leaves a Canna1 at
        // (800, 440), counts one KillCulture, pays at least 100 coins and saves stage 3 as won.
        StageWithoutHero(3);
        Build("CrystalBall", 880, 360);
        Wait(3);
        Assert.NotNull(Find("/Camp1"));
        Tap(880, 440);
        Assert.Contains("SelectedTag(Clone)", Descendants(Find("/Camp1")).Select(c => c.name));
        int coins = Coins;
        Until(() => Find("/LevelEndDialog(Clone)") != null, 15);
        Assert.Null(Find("/Camp1"));
        Assert.Equal(new Vector2(800, 440), (Vector2)Find("/Canna1(Clone)").transform.position);
        Assert.Equal(1, Global.GlobalObj.KillCulture);
        Assert.True(Coins >= coins + 100);
        Wait(0.1f);
        Assert.True(Find("/LevelEndDialog(Clone)/LevelEnd(Clone)/Victory").activeSelf);
        Assert.True(Global.GlobalObj.LevelSaveDataDict.ContainsKey(3));
    }

    [Fact]
    public void TheTimedStageCountsDownDrainsTheTotalHealthAndIsLostOnTime()
    {
        Fresh();
        Stage(2);
        // The countdown starts at 30, and the total health bar must drain below 300 wide. After 15
        // s more the countdown's child "5" is hidden, and the stage is lost on time with
        // TimeFailedSprite, left paused.
        Assert.Equal("30", Number("/LevelButtomBanner/CountDown", "TimeNumber"));
        Until(() => Get<tk2dSlicedSprite>("/LevelTopBanner/BloodBanner/Blood").dimensions.x < 300, 10);
        Wait(15);
        Assert.False(Find("/LevelButtomBanner/CountDown/5").activeSelf);
        Until(() => Find("/LevelEndDialog(Clone)") != null, 20);
        Wait(0.1f);
        Assert.True(Find("/LevelEndDialog(Clone)/LevelEnd(Clone)/Failed").activeSelf);
        Assert.Equal(Define.TimeFailedSprite, Sprite("/LevelEndDialog(Clone)/LevelEnd(Clone)/Failed/Text"));
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>The spawns finish on the time limit of their last level while enemies still walk.</summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void AStageWhoseSpawnsFinishWithEnemiesLeftStillEnds(int n)
    {
        Fresh();
        StageWithoutHero(n);
        // Cutting spawn level 1's time limit to 5 s makes the spawns finish while enemies still
        // walk, and the stage must still end, paused.
        Get<Spawn>("/Spawn").MapSpawnConfig[1].MaximumTimeSeconds = 5;
        Until(() => Find("/LevelEndDialog(Clone)") != null, 60);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AWonStageSavesAndNextLoadsTheFollowingOne()
    {
        Fresh();
        Stage(1);
        // Canna and Crossbow defend stage 1 to a win. The end offers the next stage, and the save
        // already holds stage 1's key. Share's please-wait dialog closes before Next loads stage
        // 2.
        Build("Canna");
        Build("Crossbow", 480, 440);
        Until(() => Find("/LevelEndDialog(Clone)") != null, 60);
        Wait(0.1f);
        Assert.True(Find("/LevelEndDialog(Clone)/LevelEnd(Clone)/Victory").activeSelf);
        Assert.Equal(Define.LevelEndNextLevelText, Sprite("/LevelEndDialog(Clone)/LevelEnd(Clone)/Next/Text"));
        Assert.Contains("\"LevelSaveDataDict\":{\"1\"", PlayerPrefs.GetString("Save"));
        Click("/LevelEndDialog(Clone)/LevelEnd(Clone)/Share");
        Wait(0.1f);
        Click("/PleaseWaitDialog(Clone)/PleaseWait(Clone)/Close");
        Wait(0.1f);
        Click("/LevelEndDialog(Clone)/LevelEnd(Clone)/Next");
        Assert.Equal("2", Scene);
    }

    [Fact]
    public void AStageLostAtZeroHealthOffersARetryThatSpendsAHeart()
    {
        Fresh();
        StageWithoutHero(1);
        // At health 1 the first enemy to reach the end loses the stage at wave 00 of 02. Next then
        // reads as Retry, reloads stage 1 and spends a heart.
        End.EndObj.Health = 1;
        Until(() => Find("/LevelEndDialog(Clone)") != null, 20);
        Wait(0.1f);
        const string dialog = "/LevelEndDialog(Clone)/LevelEnd(Clone)";
        Assert.True(Find(dialog + "/Failed").activeSelf);
        Assert.Equal(Define.KillEnemyFailedSprite, Sprite(dialog + "/Failed/Text"));
        Assert.Equal("00", Number(dialog + "/Failed/Text", "CurrentWaveNumber"));
        Assert.Equal("02", Number(dialog + "/Failed/Text", "TotalWaveNumber"));
        Assert.Equal(Define.LevelEndRetryText, Sprite(dialog + "/Next/Text"));
        Click(dialog + "/Next");
        Assert.Equal("1", Scene);
        Assert.Equal(Define.InitialHearts - 1, Global.GlobalObj.Hearts);
    }

    [Fact]
    public void HomeFromTheEndGoesBackToTheMap()
    {
        Fresh();
        StageWithoutHero(1);
        // At health 0 the stage ends within 2 s. Home returns to the map without spending a heart,
        // and stage 1 still shows its mode sprite, because nothing was saved.
        End.EndObj.Health = 0;
        Until(() => Find("/LevelEndDialog(Clone)") != null, 2);
        Wait(0.1f);
        Click("/LevelEndDialog(Clone)/LevelEnd(Clone)/Home");
        Assert.Equal("Map", Scene);
        Assert.Equal(Define.LevelModeKillEnemySprite, Sprite("/GameMap/LevelButton/1/ButtonGraphic"));
        Assert.Equal(Define.InitialHearts, Global.GlobalObj.Hearts);
    }

    [Fact]
    public void DiamondsTradeForCoinsInAStage()
    {
        Fresh();
        Stage(1);
        Click("/LevelTopBanner/CoinsBanner/AddCoins");
        Wait(0.1f);
        const string dialog = "/ExchangeCoinsDialog(Clone)/ExchangeCoins(Clone)";
        // Add, Add, Reduce, Add leaves two steps: the diamond pad reads 80, and the exchange gives
        // 200 coins (300 to 500) for 20 diamonds.
        Click(dialog + "/CoinsPad/Add");
        Click(dialog + "/CoinsPad/Add");
        Click(dialog + "/CoinsPad/Reduce");
        Click(dialog + "/CoinsPad/Add");
        Wait(0.02f);
        Assert.Equal("80", Number(dialog + "/DiamondPad", "DiamondNumber"));
        Click(dialog + "/Exchange");
        Assert.Equal(500, Coins);
        Assert.Equal(Define.InitialDiamonds - 20, Global.GlobalObj.Diamonds);
    }

    [Fact]
    public void TooFewDiamondsForCoinsOpensTheDiamondTip()
    {
        Fresh();
        Stage(1);
        // 5 diamonds cannot pay for a single Add step, so the diamond tip opens.
        Global.GlobalObj.Diamonds = 5;
        Click("/LevelTopBanner/CoinsBanner/AddCoins");
        Wait(0.1f);
        Click("/ExchangeCoinsDialog(Clone)/ExchangeCoins(Clone)/CoinsPad/Add");
        Wait(0.1f);
        Assert.NotNull(Find("/TipsBuyDiamondDialog(Clone)"));
    }
}
