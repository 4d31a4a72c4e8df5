/*
 * Builds, once, the template objects that scenes copy from: markers and effects, towers with their
 * bullets, debuffs and construct buttons, the two heroes with their skill effects, the dialogs,
 * two enemy kinds and one level config per stage. Build runs the steps in the order the data
 * needs. Towers fill Constructs before the level configs read it, and Heroes is set before the
 * avatar dialog copies it. Everything is made while Host.PrefabMode is on. The public fields and
 * dictionaries are how other code reaches the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static B;

/// <summary>
/// The prefabs that the Unity editor would hold: dialogs, markers and effects, towers with their
/// bullets and buffs, heroes with their skills, enemies and the stages' level configs. They live
/// outside the scene, made once.
/// </summary>
public static class Prefabs
{
    public static readonly string[] TowerNames = { "Canna", "Crossbow", "CrystalBall", "Pharos", "Popcorn", "Pumpkin", "MoonShadow", "RPG", "Windmill" };
    public static GameObject PleaseWait, StartTimer, LevelMenu, TipsBuyGold, TipsBuyDiamond, ExchangeCoins, LevelEnd,
        TowerIntroduce, DailyReward, ExchangeHeart, ExpendHeart, BuyDiamond, Payment, Achievement, AvatarPad, Help;
    public static GameObject SelectedTag, SelectedGround, TowerUI, CanNotClick, Income, AvatarShadow, EnemyHurt,
        SpawnEffect, DieEffect, LevelUpEffect;
    public static GameObject NormalEnemy, BossEnemy;
    public static GameObject[] Heroes;
    public static readonly Dictionary<string, GameObject> Towers = new Dictionary<string, GameObject>();
    public static readonly Dictionary<string, GameObject> Constructs = new Dictionary<string, GameObject>();
    public static GameObject[] LevelConfigs;

    public static void Build()
    {
        // LevelConfigs is assigned last, so it serves as the built flag and later calls return at
        // once.
        if (LevelConfigs != null) return;
        // The finally turns prefab mode off even when a step throws. A failed build leaves
        // LevelConfigs null, so a later call runs every step again.
        Host.PrefabMode = true;
        try
        {
            Markers();
            TowersAndBullets();
            HeroesAndSkills();
            Dialogs();
            NormalEnemy = Enemy("Enemy", 30, 80, 10, 5, 1, false);
            BossEnemy = Enemy("Boss", 100, 50, 50, 20, 5, true);
            // Index 0 stays empty so that stage n sits at index n.
            LevelConfigs = new GameObject[Define.LevelCount + 1];
            for (int n = 1; n <= Define.LevelCount; n++)
            {
                // Modes cycle through the values 0, 2, 1 cast to LevelMode: stage 1 gets 0, stage
                // 2 gets 2, stage 3 gets 1, and stage 4 starts over at 0. Every stage offers the
                // construct buttons of all nine towers, in TowerNames order.
                LevelConfig.LevelMode mode = (LevelConfig.LevelMode)new[] { 0, 2, 1 }[(n - 1) % 3];
                LevelConfigs[n] = Obj("LevelConfig" + n);
                Add<LevelConfig>(LevelConfigs[n], c => { c.Mode = mode; c.Constructs = TowerNames.Select(t => Constructs[t]).ToArray(); });
            }
        }
        finally { Host.PrefabMode = false; }
    }

    /// <summary>
    /// Each call makes a new clip object, so two sounds with the same name are separate clips.
    /// </summary>
    public static AudioClip Sound(string name) { return new AudioClip(name); }

    static GameObject Dialog(GameObject content)
    {
        // The content is not parented to the wrapper. The wrapper sits at scene UI depth and
        // reaches the content only through ModalDialog.Dialog, while the content itself is moved
        // to 640, 360.
        GameObject d = Obj(content.name + "Dialog", null, 0, 0, Define.SceneUIZ);
        Add<ModalDialog>(d, m => m.Dialog = content);
        content.transform.localPosition = new Vector3(640, 360, 0);
        return d;
    }

    static GameObject CloseButton(GameObject parent, string name = "Close")
    {
        // An 80 by 40 button with ClickToCloseDialog. It is named Close unless a name is given, as
        // with Start for the timer.
        GameObject b = Button(name, parent);
        Add<ClickToCloseDialog>(b);
        return b;
    }

    static GameObject DigitPad(GameObject parent, string name, string digits, int count, params string[] buttons)
    {
        // The pad sprite gets count digits named digits0 onward and one button per extra name, all
        // as direct children.
        GameObject pad = Sprite(name, parent);
        Digits(pad, digits, count);
        foreach (string b in buttons) Button(b, pad);
        return pad;
    }

    static void Dialogs()
    {
        GameObject c = Obj("PleaseWait"); Sprite("Text", c); CloseButton(c);
        PleaseWait = Dialog(c);

        c = Obj("StartTimer"); Sprite("Text", c); CloseButton(c, "Start");
        StartTimer = Dialog(c);

        c = Obj("LevelMenu");
        Add<LevelMenu>(c);
        foreach (string b in new[] { "Continue", "Reset", "ReturnToMap", "Share" }) Button(b, c);
        LevelMenu = Dialog(c);

        c = Obj("TowerIntroduce");
        Add<TowerIntroduce>(c);
        Sprite("Logo", c); Sprite("Name", c); Sprite("Text", c); Button("Close", c);
        TowerIntroduce = Dialog(c);

        c = Obj("ExpendHeart");
        Add<ExpendHeart>(c);
        Digits(c, "Number", 1);
        ExpendHeart = Dialog(c);

        c = Obj("Payment");
        Add<Payment>(c);
        Sprite("Text", c);
        Payment = Dialog(c);

        c = Obj("BuyDiamond");
        // Goods pair by index: 60 diamonds for 6 RMB, 300 for 30, 680 for 68 and 1280 for 128. The
        // dialog also gets a nine-digit diamond bar and four pads. Each pad has a four-digit
        // diamond count and an Exchange button holding a four-digit RMB number.
        Add<BuyDiamond>(c, b => b.OpenGoods = new[] { 60, 300, 680, 1280 }.Select((d, i) => new Goods { Diamonds = d, RMB = new[] { 6, 30, 68, 128 }[i] }).ToArray());
        Button("Close", c);
        DigitPad(c, "DiamondBar", "DiamondNumber", 9);
        for (int i = 0; i < 4; i++)
        {
            GameObject pad = DigitPad(c, "Pad" + i, "DiamondNumber", 4);
            Digits(Button("Exchange", pad), "RMBNumber", 4);
        }
        BuyDiamond = Dialog(c);

        c = Obj("TipsBuyGold"); Sprite("Text", c); CloseButton(c);
        // This runs after BuyDiamond is built because the setup reads the field's value at this
        // moment. Run any earlier, both Buy buttons would get null.
        Add<ButtonOpenDialog>(Button("Buy", c), b => b.Dialog = BuyDiamond);
        TipsBuyGold = Dialog(c);
        c = Obj("TipsBuyDiamond"); Sprite("Text", c); CloseButton(c);
        Add<ButtonOpenDialog>(Button("Buy", c), b => b.Dialog = BuyDiamond);
        TipsBuyDiamond = Dialog(c);

        c = Obj("ExchangeCoins");
        Add<ExchangeCoins>(c, e => { e.OneButtonCoinsNumber = 100; e.OneDiamondCoinsNumber = 10; });
        Button("Close", c); Button("Exchange", c);
        DigitPad(c, "DiamondPad", "DiamondNumber", 9, "Add");
        DigitPad(c, "CoinsPad", "CoinsNumber", 9, "Reduce", "Add");
        ExchangeCoins = Dialog(c);

        c = Obj("ExchangeHeart");
        Add<ExchangeHeart>(c, e => e.OneHeartDiamondsNumber = 20);
        Button("Close", c); Button("Exchange", c);
        DigitPad(c, "DiamondPad", "DiamondNumber", 9, "Add");
        DigitPad(c, "HeartPad", "HeartNumber", 9, "Reduce", "Add");
        ExchangeHeart = Dialog(c);

        c = Obj("LevelEnd");
        // Victory and Failed each hold a ClassPad with text. Only Failed carries the two-digit
        // current and total wave counters, under its tip text.
        Add<LevelEnd>(c, l => { l.Win = Sound("Win"); l.Lose = Sound("Lose"); l.Cup = Sound("Cup"); });
        GameObject victory = Obj("Victory", c);
        Sprite("Text", Obj("ClassPad", victory));
        GameObject failed = Obj("Failed", c);
        Sprite("Text", Obj("ClassPad", failed));
        GameObject tip = Sprite("Text", failed);
        Digits(tip, "CurrentWaveNumber", 2);
        Digits(tip, "TotalWaveNumber", 2);
        GameObject next = Button("Next", c);
        Sprite("Logo", next); Sprite("Text", next);
        Button("Home", c); Button("Share", c);
        LevelEnd = Dialog(c);

        c = Obj("DailyReward");
        DailyRewardType[] days = { DailyRewardType.Diamond, DailyRewardType.SupplyEnergy, DailyRewardType.Diamond, DailyRewardType.StopEnemy,
            DailyRewardType.FastAttack, DailyRewardType.DamageUp, DailyRewardType.Diamond };
        // Seven days, one per pad below. Diamond days give 10 times the day's place and other days
        // give 1, so day 1 gives 10, day 3 gives 30 and day 7 gives 70, all of which fit in a
        // byte.
        Add<DailyReward>(c, d => d.Content = days.Select((t, i) => new DailyRewardContent { Type = t, Number = (byte)(t == DailyRewardType.Diamond ? 10 * (i + 1) : 1) }).ToArray());
        for (int i = 0; i < 7; i++)
        {
            GameObject pad = Obj("Pad" + i, c);
            Sprite("Item", pad);
            Digits(pad, "ItemNumber", 2);
            // The Already and Selected marks start inactive.
            Sprite("Already", pad, 0, 0, 40, 40, false);
            Sprite("Selected", pad, 0, 0, 40, 40, false);
        }
        Button("Get", c);
        DailyReward = Dialog(c);

        c = Obj("Achievement");
        Add<Achievement>(c);
        foreach (string b in new[] { "Close", "LeftButton", "RightButton" }) Button(b, c);
        Sprite("Left", c); Sprite("Right", c);
        // Six achievement rows. Each has an enabled and a disabled get button, both with a
        // two-digit number, plus an icon with a 76 by 76 border and a 200 by 20 progress pad with
        // a three-digit percent.
        for (int i = 0; i < 6; i++)
        {
            GameObject a = Obj("Achievement" + i, c);
            Digits(Button("GetButton", a), "Number", 2);
            Digits(Sprite("GetButtonDisabled", a), "Number", 2);
            GameObject icon = Sprite("Icon", a);
            Sliced("Border", icon, 76, 76);
            Sprite("Name", a); Sprite("Text", a);
            GameObject pad = Sliced("EXPPad", a, 200, 20);
            Digits(pad, "PercentNumber", 3);
            Sliced("EXPBar", pad, 200, 20);
        }
        Achievement = Dialog(c);

        c = Obj("AvatarPad");
        // Avatars takes the Heroes array from HeroesAndSkills, which Build runs before Dialogs.
        // Built any earlier, this field would be null.
        Add<AvatarPad>(c, a => { a.Avatars = Heroes; a.AvatarUpgrade = Sound("AvatarUpgrade"); });
        Button("Close", c); Button("Play", c); Button("Upgrade", c); Button("DogButton", c);
        Sprite("AvatarSelected", Button("RabbitButton", c));
        Sprite("RabbitSelected", c); Sprite("DogSelected", c);
        GameObject border = Obj("AvatarBorder", c);
        Sprite("Rabbit", border); Sprite("Dog", border);
        GameObject content = Obj("Content", c);
        Sprite("Name", content); Sprite("SpeedValue", content); Sprite("Text", content);
        Digits(content, "LevelNumber", 2); Digits(content, "AttackNumber", 3);
        GameObject exp = Obj("EXPPad", content);
        Digits(exp, "CurrentEXPNumber", 6); Digits(exp, "MaxEXPNumber", 6);
        // Skill1 and Skill2 each get a one-digit level and a red point with a two-digit count.
        for (int i = 1; i <= 2; i++)
        {
            GameObject skill = Sprite("Skill" + i, content);
            Digits(skill, "LevelNumber", 1);
            Digits(Sprite("RedPoint", skill), "SkillNumber", 2);
        }
        AvatarPad = Dialog(c);

        c = Obj("Help");
        // Each tower's help entry uses sprite names made from the tower name, so Canna gives
        // CannaName, CannaText, CannaLogo and CannaThumbnail.
        Add<Help>(c, h => h.TowerContents = TowerNames.Select(t => new TowerContent { Name = t + "Name", Text = t + "Text", Logo = t + "Logo", Thumbnail = t + "Thumbnail" }).ToList());
        Button("Close", c);
        GameObject help = Obj("Help", c);
        foreach (string b in new[] { "EnemySelect", "TowerSelect", "LeftButton", "RightButton" }) Button(b, help);
        Sprite("Left", help); Sprite("Right", help);
        GameObject page = Obj("Page", help);
        Sprite("Page0", page); Sprite("Page1", page);
        GameObject enemy = Obj("Enemy", c);
        Button("HelpSelect", enemy); Button("TowerSelect", enemy);
        GameObject tower = Obj("Tower", c);
        Button("HelpSelect", tower); Button("EnemySelect", tower);
        Sprite("Logo", tower); Sprite("Name", tower); Sprite("Text", tower);
        GameObject bar = Obj("Bar", tower);
        Button("LeftButton", bar); Button("RightButton", bar); Sprite("Left", bar); Sprite("Right", bar);
        // Six tower pads sit in the bar, each with a 113 by 113 sliced graphic, a logo and a
        // Selected mark that starts hidden.
        for (int i = 0; i < 6; i++)
        {
            GameObject pad = Button("Pad" + i, bar);
            Sliced("ButtonGraphic", pad, 113, 113);
            Sprite("Logo", pad);
            Sprite("Selected", pad, 0, 0, 40, 40, false);
        }
        Help = Dialog(c);
    }

    static GameObject Effect(string name, int frames)
    {
        GameObject e = Obj(name);
        // The clip plays once at 10 fps through frames name0 to name(frames-1). For example,
        // DieEffect with 5 frames uses DieEffect0 to DieEffect4.
        Animated(e, Clip(name, 10, true, Enumerable.Range(0, frames).Select(i => name + i).ToArray()));
        Add<PlayAnimation>(e);
        return e;
    }

    static void Markers()
    {
        SelectedTag = Sprite("SelectedTag", null);
        SelectedGround = Obj("SelectedGround", null, 0, 0, Define.PopupUIZ);
        // Built with Obj and an explicit sprite because Sprite always places at z 0. This gives
        // the popup depth and an 80 by 80 sprite.
        Add<tk2dSprite>(SelectedGround, s => { s.SetSprite("SelectedGround"); s.size = new Vector2(80, 80); });
        TowerUI = Obj("TowerUI", null, 0, 0, Define.PopupUIZ);
        Add<TowerUI>(TowerUI);
        // Upgrade sits 60 above and Sell 60 below the centre. Each has an 80 by 40 solid box and a
        // three-digit price.
        Digits(Box(Button("Upgrade", TowerUI, 0, 60), 80, 40), "CoinsNumber", 3);
        Digits(Box(Button("Sell", TowerUI, 0, -60), 80, 40), "CoinsNumber", 3);
        // Find looks up TowerUI's direct children by name, so this must run after both buttons
        // exist.
        foreach (string b in new[] { "Upgrade", "Sell" }) TowerUI.transform.Find(b).gameObject.tag = "UI";
        CanNotClick = Effect("CanNotClick", 5);
        Income = Obj("Income", null, 0, 0, Define.PopupUIZ);
        Add<Income>(Income, i => { i.UpLength = 40; i.Speed = 40; });
        Digits(Sprite("Coin", Income), "Number", 3);
        // The Reward line starts inactive, 20 above the coin line.
        Digits(Sprite("Reward", Income, 0, 20, 40, 40, false), "Number", 3);
        AvatarShadow = Obj("AvatarShadow", null, 0, 0, Define.AvatarShadowZ);
        Add<tk2dSprite>(AvatarShadow, s => s.size = new Vector2(80, 80));
        EnemyHurt = Effect("EnemyHurt", 3);
        DieEffect = Effect("DieEffect", 5);
        SpawnEffect = Obj("SpawnEffect");
        for (int i = 0; i < 4; i++) Sprite("Ring" + i, SpawnEffect);
        // All four rings share one RingScale that holds three timed steps.
        Add<RingScale>(SpawnEffect, r => r.Step = new List<RingScaleStep> { new RingScaleStep { Seconds = 0.1f, Scale = 0.5f },
            new RingScaleStep { Seconds = 0.2f, Scale = 1 }, new RingScaleStep { Seconds = 0.3f, Scale = -1 } });
        LevelUpEffect = Obj("LevelUpEffect", null, 0, 0, Define.PopupUIZ);
        Animated(Obj("Light", LevelUpEffect), Clip("LevelUp", 10, true, "LevelUp0", "LevelUp1", "LevelUp2", "LevelUp3"));
        Add<PlayChildAnimation>(LevelUpEffect);
    }

    static GameObject Buff<T>(string name, string tag, Action<T> init) where T : Buff
    {
        // Buff prefabs are root sprites named after the buff. Kinds that share a tag share a name
        // there: both slow debuffs and the stop debuff use SpeedDownDebuff.
        GameObject b = Sprite(name, null);
        b.tag = tag;
        Add<T>(b, init);
        return b;
    }

    static GameObject Bullet<T>(string name, Action<T> init, float w = 0, float h = 0, bool sliced = false) where T : Bullet
    {
        // Every bullet is a root at bullet depth tagged Bullet. A sliced bullet is drawn w by h;
        // any other gets a 16 by 16 sprite. A trigger box is added only when w is above 0, so
        // CannaBullet, MudBullet, PopcornBullet and TangTangBall get none.
        GameObject b = Obj(name, null, 0, 0, Define.BulletZ, "Bullet");
        if (sliced) Add<tk2dSlicedSprite>(b, s => { s.SetSprite(name); s.size = new Vector2(20, 20); s.dimensions = new Vector2(w, h); });
        else Add<tk2dSprite>(b, s => { s.SetSprite(name); s.size = new Vector2(16, 16); });
        if (w > 0) Box(b, w, h, true);
        Add<T>(b, init);
        return b;
    }

    static GameObject Splash(string name, float radius, int hurt)
    {
        // A three-frame once effect tagged Bullet. Its trigger circle of the given radius carries
        // SputteringRange with the hurt value.
        GameObject s = Effect(name, 3);
        s.tag = "Bullet";
        Circle(s, radius);
        Add<SputteringRange>(s, r => r.HurtValue = hurt);
        return s;
    }

    static GameObject Tower<T>(string name, int level, int price, float rate, float range, GameObject bullet, GameObject next, Action<T> init = null) where T : Tower
    {
        // The root is named from name and level, for example Canna1, and is tagged Tower with an
        // 80 by 80 solid box. The fire clip is set as the default but does not play on start. The
        // Range child sits under the image, with a trigger circle of radius range and a range by
        // range sprite.
        GameObject root = Obj(name + level, null, 0, 0, Define.TowerZ, "Tower");
        Box(root, 80, 80);
        GameObject img = Sprite("Tower", root, 0, 0, 40, 60);
        Animated(img, Clip(name + "Fire", 10, true, name + "Fire0", name + "Fire1", name + "Fire2"), false);
        GameObject r = Obj("Range", img, 0, 0, Define.RangeSpriteZ, "Range");
        Circle(r, range);
        Add<FireRange>(r);
        Sprite("RangeSprite", r, 0, 0, range, range);
        Add<T>(root, t =>
        {
            // The sell price is half the buy price, rounded down by integer division, so 150 gives
            // 75. The per-type setup runs after the shared values, so init can override them.
            t.PriceBuy = price; t.PriceSell = price / 2; t.Rate = rate; t.TowerBullet = bullet; t.NextLevel = next;
            t.Shot = Sound(name + "Shot");
            if (init != null) init(t);
        });
        return root;
    }

    static void TowersAndBullets()
    {
        // These prefabs are shared. slow is used by MudBullet, WindmillBullet and level 1
        // MoonShadow, and burn by the crossbow arrows.
        GameObject slow = Buff<SpeedDownDebuff>("SlowDebuff", "SpeedDownDebuff", b => { b.Level = 1; b.LiveTime = 2; b.SpeedDownCoefficient = 0.5f; });
        GameObject slow2 = Buff<SpeedDownDebuff>("SlowDebuff2", "SpeedDownDebuff", b => { b.Level = 2; b.LiveTime = 2; b.SpeedDownCoefficient = 0.6f; });
        GameObject burn = Buff<HurtDebuff>("BurnDebuff", "HurtDebuff", b => { b.Level = 1; b.LiveTime = 2; b.HartValuePreSecond = 5; });
        GameObject canna = Bullet<CannaBullet>("CannaBullet", b => { b.Speed = 400; b.HurtValue = 12; });
        GameObject mud = Bullet<MudBullet>("MudBullet", b => { b.Speed = 400; b.HurtValue = 18; b.BulletDebuff = slow; });
        GameObject arrow = Bullet<CrossbowBullet>("CrossbowBullet", b => { b.Speed = 500; b.HurtValue = 8; b.BulletDebuff = burn; }, 10, 30);
        // The CrystalBall laser is a bare 8 by 10 sliced sprite with no tag, no collider and no
        // Bullet component.
        GameObject laser = Obj("Laser");
        Add<tk2dSlicedSprite>(laser, s => { s.size = new Vector2(8, 10); s.dimensions = new Vector2(8, 10); });
        GameObject beam = Bullet<PharosBullet>("PharosBullet", b => { b.LiveTime = 0.5f; b.HurtValue = 15; }, 20, 300, true);
        // Shifting the 20 by 300 box up by half its height makes it span from the origin to 300
        // above it, instead of being centred on the origin.
        beam.GetComponent<BoxCollider2D>().offset = new Vector2(0, 150);
        GameObject pop = Bullet<PopcornBullet>("PopcornBullet", b => { b.Speed = 300; b.Sputtering = Splash("PopcornSplash", 60, 15); });
        GameObject wave = Effect("PumpkinWave", 3);
        GameObject rocket = Bullet<RPGBullet>("RPGBullet", b => { b.Speed = 350; b.HurtValue = 20; }, 12, 24);
        GameObject explosion = Splash("Explosion", 50, 20);
        // The explosion is a child of the rocket prefab and starts inactive.
        explosion.transform.parent = rocket.transform;
        explosion.SetActive(false);
        GameObject wind = Bullet<WindmillBullet>("WindmillBullet", b => { b.Speed = 300; b.HurtValue = 6; b.BulletDebuff = slow; }, 30, 30);

        // Each tower builds its level 2 first, passed as level 1's NextLevel; level 2 has no next.
        // These calls go to the two-argument Add below, which stores the level 1 root under the
        // tower name.
        Add("Canna", Tower<Canna>("Canna", 1, 100, 1, 160, canna, Tower<Canna>("Canna", 2, 150, 1.2f, 180, mud, null, t => t.Palstance = 360), t => t.Palstance = 360));
        Add("Crossbow", Tower<Crossbow>("Crossbow", 1, 120, 1, 180, arrow, Tower<Crossbow>("Crossbow", 2, 180, 1, 200, arrow, null, t => { t.Palstance = 360; t.BulletNumber = 3; t.AngleInterval = 15; }),
            t => { t.Palstance = 360; t.BulletNumber = 1; t.AngleInterval = 20; }));
        Add("CrystalBall", Tower<CrystalBall>("CrystalBall", 1, 150, 1, 140, laser, Tower<CrystalBall>("CrystalBall", 2, 200, 1, 160, laser, null, t => { t.MaxTarget = 3; t.HurtPreSecond = 20; }),
            t => { t.MaxTarget = 2; t.HurtPreSecond = 15; }));
        Add("Pharos", Tower<Pharos>("Pharos", 1, 130, 0.8f, 200, beam, Tower<Pharos>("Pharos", 2, 180, 1, 220, beam, null)));
        Add("Popcorn", Tower<Popcorn>("Popcorn", 1, 140, 0.7f, 180, pop, Tower<Popcorn>("Popcorn", 2, 190, 0.9f, 200, pop, null)));
        Add("Pumpkin", Tower<Pumpkin>("Pumpkin", 1, 120, 0.8f, 120, wave, Tower<Pumpkin>("Pumpkin", 2, 170, 1, 130, wave, null, t => t.HurtValue = 15), t => t.HurtValue = 10));
        Add("MoonShadow", Tower<MoonShadow>("MoonShadow", 1, 140, 0.8f, 120, wave, Tower<MoonShadow>("MoonShadow", 2, 190, 1, 130, wave, null, t => { t.HurtValue = 10; t.BulletDebuff = slow2; }),
            t => { t.HurtValue = 6; t.BulletDebuff = slow; }));
        Add("RPG", Tower<RPG>("RPG", 1, 160, 0.6f, 220, rocket, Tower<RPG>("RPG", 2, 220, 0.8f, 240, rocket, null, t => t.Palstance = 240), t => t.Palstance = 180));
        Add("Windmill", Tower<Windmill>("Windmill", 1, 110, 1, 160, wind, Tower<Windmill>("Windmill", 2, 160, 1.2f, 180, wind, null)));
    }

    static void Add(string name, GameObject tower)
    {
        Towers[name] = tower;
        // Also makes the tower's build button: a root sprite named Construct plus the tower name,
        // such as ConstructCanna. It gets an 80 by 80 box, the UI tag, a UI item and a three-digit
        // price. The name also picks the TowerIcon sprite. Adding the same name again replaces
        // both dictionary entries.
        GameObject b = Box(Sprite("Construct" + name, null), 80, 80);
        b.tag = "UI";
        Add<tk2dUIItem>(b);
        Digits(b, "CoinsNumber", 3);
        Add<Construct>(b, c => { c.ConstructTower = tower; c.TowerIcon = name + "Icon"; c.Build = Sound("Build"); });
        Constructs[name] = b;
    }

    static GameObject SkillEffect<T>(string name, Action<T> init) where T : MonoBehaviour
    {
        // Skill effects are roots centred at 640, 360 at skill depth. The zero-width bar's local x
        // of -640 puts its origin at world x 0.
        GameObject s = Obj(name, null, 640, 360, Define.SkillZ);
        GameObject bar = Sliced("Bar", s, 0, 60);
        bar.transform.localPosition = new Vector3(-640, 0, 0);
        Sprite("Pad", s); Sprite("Logo", s);
        Add<T>(s, init);
        return s;
    }

    static void HeroesAndSkills()
    {
        GameObject supply = Sprite("SupplyEnergy", null, 640, 360);
        // Sprite places at z 0, so the position is set again to move the object to skill depth.
        supply.transform.localPosition = new Vector3(640, 360, Define.SkillZ);
        Sprite("Light", supply, 0, 0, 40, 40, false);
        Add<SupplyEnergy>(supply);
        // Each skill's buff or debuff prefab is built inside the setup and is reached only through
        // that field.
        GameObject stop = SkillEffect<StopEnemy>("StopEnemy", s => s.DebuffPrefab = Buff<SpeedDownDebuff>("StopDebuff", "SpeedDownDebuff", b => { b.Level = 9; b.SpeedDownCoefficient = 1; }));
        GameObject fast = SkillEffect<FastAttack>("FastAttack", s => s.BuffPrefab = Buff<FastAttackBuff>("FastAttackBuff", "FastAttackBuff", b => b.FastAttackRatio = 2));
        GameObject damage = SkillEffect<DamageUp>("DamageUp", s => s.BuffPrefab = Buff<DamageUpBuff>("DamageUpBuff", "DamageUpBuff", b => b.DamageUpRatio = 2));
        GameObject ball = Bullet<CannaBullet>("TangTangBall", b => { b.Speed = 400; });
        // TangTang shoots TangTangBall and has SupplyEnergy and StopEnemy. CaiDao has no bullet
        // and has FastAttack and DamageUp. Each pair of value arrays gives three SkillData rows.
        Heroes = new[]
        {
            Hero<TangTang>("TangTang", ball, new[] { supply, stop }, new[] { 3f, 5, 7 }, new[] { 2f, 3, 4 }, t => t.BallPosition = new[] { new Vector2(0, 30), new Vector2(-30, 0), new Vector2(0, -30), new Vector2(30, 0) }),
            Hero<CaiDao>("CaiDao", null, new[] { fast, damage }, new[] { 5f, 6, 8 }, new[] { 5f, 6, 8 }, t => t.AttackAngle = 60),
        };
    }

    static GameObject Hero<T>(string name, GameObject bullet, GameObject[] skills, float[] skill1, float[] skill2, Action<T> init) where T : Avatar
    {
        GameObject root = Obj(name, null, 0, 0, Define.AvatarZ, "Avatar");
        Box(root, 80, 80);
        Add<tk2dSprite>(root, s => s.size = new Vector2(80, 80));
        string[] sides = { "Up", "Left", "Down", "Right" };
        // StandbyUp is the default and does not play on start. The other clips follow in this
        // order: StandbyLeft, StandbyDown, StandbyRight, then AttackUp, AttackLeft, AttackDown,
        // AttackRight. Standby clips loop at 5 fps. Attack clips play once at 10 fps and raise an
        // event on their middle frame, from its "1!" name.
        Animated(root, Clip(name + "StandbyUp", 5, false, name + "StandbyUp0", name + "StandbyUp1"), false,
            sides.Skip(1).Select(d => Clip(name + "Standby" + d, 5, false, name + "Standby" + d + "0", name + "Standby" + d + "1"))
                .Concat(sides.Select(d => Clip(name + "Attack" + d, 10, true, name + "Attack" + d + "0", name + "Attack" + d + "1!", name + "Attack" + d + "2"))).ToArray());
        GameObject r = Obj("Range", root, 0, 0, Define.RangeSpriteZ, "Range");
        Circle(r, 200);
        Add<FireRange>(r);
        Sprite("RangeSprite", r, 0, 0, 200, 200);
        Add<T>(root, a =>
        {
            a.Rate = 1; a.MoveTime = 1; a.TowerBullet = bullet; a.Shot = Sound(name + "Shot");
            a.SkillSpriteName = new[] { name + "Skill1", name + "Skill2" };
            a.AvatarHeadSpriteName = name + "Head";
            a.Skill = skills;
            a.SkillCoolingDownTime = new[] { 10f, 15 };
            // Five levels. EXP thresholds are 0, 100, 300, 600 and 1000. HurtValue is 10 plus 5
            // per level, from 10 to 30. SkillLevel is the level index halved and rounded down: 0,
            // 0, 1, 1, 2.
            a.LevelData = new[] { 0, 100, 300, 600, 1000 }.Select((e, i) => new AvatarLevel { EXP = e, HurtValue = 10 + 5 * i, SkillLevel = i / 2 }).ToArray();
            // SkillData pairs the two arrays by index, so skill2 must be at least as long as
            // skill1 or this throws.
            a.SkillData = skill1.Select((s, i) => new SkillNumeric { Skill1 = s, Skill2 = skill2[i] }).ToArray();
            // These name arrays keep the sides order Up, Left, Down, Right, matching the clip
            // names built above.
            a.StandbyAni = sides.Select(d => name + "Standby" + d).ToArray();
            a.AttackAni = sides.Select(d => name + "Attack" + d).ToArray();
            // init is called with no null check, so every caller must pass one. It runs last and
            // can override the shared values.
            init(a);
        });
        return root;
    }

    static GameObject Enemy(string name, int health, float speed, int coin, int exp, int hurt, bool boss)
    {
        // The root takes a 40 by 40 solid box and Hurtable with health, coin and EXP. The walk
        // clips play on the child named Animator.
        GameObject root = Obj(name, null, 0, 0, Define.EnemyZ, "Enemy");
        Box(root, 40, 40);
        Add<Hurtable>(root, h => { h.Coin = coin; h.EXP = exp; h.MaxHealth = health; });
        GameObject anim = Obj("Animator", root);
        Animated(anim, Clip(name + "Up", 8, false, name + "Up0", name + "Up1"), false,
            Clip(name + "Side", 8, false, name + "Side0", name + "Side1"), Clip(name + "Down", 8, false, name + "Down0", name + "Down1"));
        BloodBar(root, 40);
        Add<Enemy>(root, e =>
        {
            e.Speed = speed; e.HurtValue = hurt; e.Boss = boss;
            // Side fills both the second and the fourth place, so the four entries use three
            // clips.
            e.MoveAni = new[] { name + "Up", name + "Side", name + "Down", name + "Side" };
            e.EnemySpawn = Sound("EnemySpawn"); e.EnemyEnd = Sound("EnemyEnd"); e.EnemyDie = new[] { Sound("EnemyDie") };
        });
        return root;
    }

    public static void BloodBar(GameObject parent, float width)
    {
        // The bar sits 30 above the parent at blood-bar depth and is drawn width by 6.
        Sliced("Blood", Obj("BloodBar", parent, 0, 30, Define.BloodBarFromTargetZ), width, 6);
    }
}
