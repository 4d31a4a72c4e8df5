/*
 * Registers a builder for every scene with Host and builds each scene from code, creating objects
 * through Obj, Sprite, Button, Box, Add and Digits and filling the fields that the game scripts
 * read. Prefabs.Build runs before any registration, so builders can use ready prefabs, sounds and
 * level configs. Every builder starts with Common, which adds the camera and the GlobalPrefab
 * object holding all dialog and effect prefabs, and then adds its own UI. Stage builders read the
 * LevelConfig mode of Prefabs.LevelConfigs[n] to choose their banners, camps and spawn waves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static B;

/// <summary>
/// The scene builders: each makes the objects of one scene with the components and field values
/// that the Unity editor would have saved, and the tags that the scripts test.
/// </summary>
public static class Scenes
{
    /// <summary>The stages' road: waypoints, and the boxes that cover it.</summary>
    public static readonly Vector2[] Road = { new Vector2(80, 360), new Vector2(640, 360), new Vector2(640, 200), new Vector2(1200, 200) };

    public static void Register()
    {
        Prefabs.Build();
        Host.RegisterScene("Start", StartScene);
        Host.RegisterScene("Loading", () => Add<Loading>(Obj("Loading")));
        Host.RegisterScene("Map", Map);
        for (int n = 1; n <= Define.LevelCount; n++)
        {
            // A fresh copy is needed on each pass because a for-loop variable is shared by all
            // iterations. If the lambda captured n, every stage scene would read its final value,
            // Define.LevelCount + 1.
            int level = n;
            Host.RegisterScene(n.ToString(), () => Stage(level));
        }
    }

    /// <summary>
    /// Objects that every scene needs. The camera sits at (640, 360) at z −10, the centre of the
    /// 1280×720 area that the backgrounds span.
    /// </summary>
    static void Common()
    {
        Add<Camera>(Obj("Main Camera", null, 640, 360, -10));
        GameObject g = Obj("GlobalPrefab");
        Add<GlobalPrefab>(g, p =>
        {
            p.PleaseWaitDialogPrefab = Prefabs.PleaseWait; p.StartTimerDialogPrefab = Prefabs.StartTimer;
            p.LevelMenuDialogPrefab = Prefabs.LevelMenu; p.TipsBuyGoldDialogPrefab = Prefabs.TipsBuyGold;
            p.TipsBuyDiamondDialogPrefab = Prefabs.TipsBuyDiamond; p.ExchangeCoinsDialogPrefab = Prefabs.ExchangeCoins;
            p.LevelEndDialogPrefab = Prefabs.LevelEnd; p.TowerIntroduceDialogPrefab = Prefabs.TowerIntroduce;
            p.DailyRewardDialogPrefab = Prefabs.DailyReward; p.ExchangeHeartDialogPrefab = Prefabs.ExchangeHeart;
            p.ExpendHeartDialogPrefab = Prefabs.ExpendHeart; p.BuyDiamondDialogPrefab = Prefabs.BuyDiamond;
            p.PaymentDialogPrefab = Prefabs.Payment;
            p.SelectedTagPrefab = Prefabs.SelectedTag; p.SelectedGroundPrefab = Prefabs.SelectedGround;
            p.TowerUIPrefab = Prefabs.TowerUI; p.CanNotClickPrefab = Prefabs.CanNotClick; p.IncomePrefab = Prefabs.Income;
            p.AvatarShadowPrefab = Prefabs.AvatarShadow; p.EnemyHurtPrefab = Prefabs.EnemyHurt;
            p.SpawnEffect = Prefabs.SpawnEffect; p.DieEffect = Prefabs.DieEffect; p.LevelUpEffect = Prefabs.LevelUpEffect;
        });
        // No AudioSource is added here, so one must come along with GlobalPrefab. If there is
        // none, GetComponent gives null and this line throws.
        g.GetComponent<AudioSource>().clip = Prefabs.Sound("Music");
        g.GetComponent<AudioSource>().loop = true;
    }

    static void StartScene()
    {
        Common();
        Add<GameStart>(Obj("GameStart"));
        GameObject background = Sprite("Background", null, 640, 360, 1280, 720);
        foreach (string b in new[] { "Start", "SwitchAccount", "ShowUserCenter", "ShowAppBBS" }) Button(b, background);
        GameObject sdk = Obj("UnionSDKCallBack");
        Add<GUIText>(sdk);
        Add<UnionSDKCallBackClz>(sdk);
    }

    static void Map()
    {
        Common();
        GameObject map = Obj("GameMap");
        Add<GameMap>(map);
        GameObject background = Obj("Background", map);
        // Four 640-wide strips at x 320, 960, 1600 and 2240 join into a 2560-wide map, twice the
        // width of the view.
        for (int i = 0; i < 4; i++) Sprite("Map" + i, background, 320 + 640 * i, 360, 640, 720);
        GameObject buttons = Obj("LevelButton", map);
        GameObject roads = Obj("Road", map);
        for (int n = 1; n <= Define.LevelCount; n++)
        {
            // Level buttons step 120 along x from 100 and zigzag between y 400 for odd levels and
            // 480 for even ones. Level 3, for example, sits at (340, 400).
            GameObject b = Box(Obj(n.ToString(), buttons, 100 + 120 * (n - 1), n % 2 == 0 ? 480 : 400), 67, 55);
            Add<tk2dUIItem>(b);
            Add<LevelButton>(b, l => l.LevelCfg = Prefabs.LevelConfigs[n]);
            GameObject graphic = Sprite("ButtonGraphic", b, 0, 0, 67, 55);
            Sprite("Buttom", graphic);
            Sprite("MissionComplete", graphic, 0, 0, 40, 40, false);
            // There is one road piece fewer than buttons. Piece n sits at 160 + 120(n − 1), midway
            // between buttons n and n + 1, and its width of 120 spans the gap; piece 1, for
            // example, lies at 160, between 100 and 220.
            if (n < Define.LevelCount) Sprite(n.ToString(), roads, 160 + 120 * (n - 1), 440, 120, 20);
        }
        GameObject heart = Obj("HeartBar", null, 200, 680);
        Add<HeartBar>(heart);
        Button("Add", heart); Sprite("Full", heart);
        GameObject timer = Sprite("Timer", heart);
        Digits(timer, "MinuteNumber", 2); Digits(timer, "SecondNumber", 2);
        Digits(Sprite("HeartLogo", heart), "HeartNumber", 1);
        GameObject drop = Button("DropDown", null, 1200, 680);
        GameObject bar = Obj("Bar", drop, 0, -60, 0, null, false);
        Add<DropDown>(drop, d => d.DropDownBar = bar);
        // dialogs and names are paired by index and must stay in the same order. Button i sits
        // 50·i lower in the bar, so BuyDiamond ends at −150.
        GameObject[] dialogs = { Prefabs.Achievement, Prefabs.AvatarPad, Prefabs.Help, Prefabs.BuyDiamond };
        string[] names = { "Achievement", "AvatarPad", "Help", "BuyDiamond" };
        for (int i = 0; i < 4; i++)
        {
            GameObject dialog = dialogs[i];
            Add<ButtonOpenDialog>(Button(names[i], bar, 0, -50 * i), o => o.Dialog = dialog);
        }
    }

    /// <summary>
    /// Builds level n, and the mode of its config decides what is live. Camps exist only in
    /// DestoryCulture, the wave banner only in KillEnemy, the blood banner in every other mode, and
    /// the countdown only in Time.
    /// </summary>
    static void Stage(int n)
    {
        Common();
        GameObject config = Prefabs.LevelConfigs[n];
        LevelConfig.LevelMode mode = config.GetComponent<LevelConfig>().Mode;
        GameObject target = null;
        if (mode == LevelConfig.LevelMode.DestoryCulture)
        {
            target = Camp("Camp1", 880, 440, 120, new CultureToTower { X = 800, Y = 440, Tower = Prefabs.Towers["Canna"] });
            Camp("Camp2", 1040, 520, 120, new CultureToTower { X = 1040, Y = 440, Tower = Prefabs.Towers["Pumpkin"] });
        }
        // Level 1 introduces the first two towers, levels 2 to 8 the tower at their own index
        // (level 5 gives TowerNames[5]), and later levels none. TowerNames therefore needs at
        // least nine entries.
        string[] intro = n == 1 ? Prefabs.TowerNames.Take(2).ToArray() : n <= 8 ? new[] { Prefabs.TowerNames[n] } : new string[0];
        Add<GameCtrl>(Obj("GameCtrl"), g =>
        {
            g.LevelConfigPrefab = config; g.DestoryCultureModeTarget = target; g.Coins = 300; g.Avatars = Prefabs.Heroes;
            g.TowerIntroduceContents = intro.Select(t => new TowerIntroduceContent { Logo = t + "Logo", Name = t + "Name", Text = t + "Text" }).ToList();
            g.OpenMenu = Prefabs.Sound("OpenMenu"); g.CloseMenu = Prefabs.Sound("CloseMenu"); g.TargetSelect = Prefabs.Sound("TargetSelect");
        });

        GameObject top = Obj("LevelTopBanner", null, 640, 680, Define.SceneUIZ);
        Button("Pause", top); Button("Resume", top, 0, 0, false); Button("1x", top); Button("2x", top, 0, 0, false); Button("Menu", top);
        GameObject coins = Sprite("CoinsBanner", top);
        Add<CoinsBanner>(coins);
        Digits(coins, "CoinsNumber", 9);
        Button("AddCoins", coins);
        Sprite("Pausing", top, 0, 0, 40, 40, false);
        Sprite("Wave", Obj("WaveBanner", top, 0, 0, 0, null, mode == LevelConfig.LevelMode.KillEnemy));
        GameObject blood = Obj("BloodBanner", top, 0, 0, 0, null, mode != LevelConfig.LevelMode.KillEnemy);
        Sprite("LogoCamp", blood); Sprite("LogoBoss", blood);
        Add<LevelBlood>(Sliced("Blood", blood, 300, 20));

        GameObject bottom = Obj("LevelButtomBanner", null, 640, 40, Define.SceneUIZ);
        for (int i = 1; i <= 2; i++)
        {
            GameObject skill = Button("Skill" + i, bottom, 100 * i);
            Digits(Sprite("RedPoint", skill), "SkillNumber", 2);
            Sliced("CoolingDown", skill, Define.SkillCoolingDownMaskLength, 0);
            Sprite("ButtonGraphic", skill);
        }
        Sprite("Avatar", bottom);
        GameObject countDown = Obj("CountDown", bottom, 400, 0, 0, null, mode == LevelConfig.LevelMode.Time);
        Add<CountDown>(countDown, c => c.CountDownSeconds = 30);
        Digits(countDown, "TimeNumber", 3);
        for (int i = 0; i <= 10; i++) Sprite(i.ToString(), countDown);
        Animated(Obj("FlashRadLight", countDown, 0, 0, 0, null, false), Clip("Flash", 5, false, "Flash0", "Flash1"));

        Obj("AvatarStub", null, 280, 280, Define.AvatarZ);
        GameObject end = Obj("EndHealth", null, 1200, 200);
        Digits(end, "HealthNumber", 2);
        Add<End>(end, e => e.Health = 10);

        // The three boxes are 80 thick and cover the legs of Road: x 80 to 680 at y 360, the
        // vertical leg at x 640 from y 200 to 360, and x 600 to 1200 at y 200. Each box overlaps
        // the next at a corner.
        GameObject road = Obj("Road", null, 0, 0, Define.RoadZ);
        Box(Obj("1", road, 380, 360, 0, "Road"), 600, 80);
        Box(Obj("2", road, 640, 280, 0, "Road"), 80, 160);
        Box(Obj("3", road, 900, 200, 0, "Road"), 600, 80);

        Add<Spawn>(Obj("Spawn"), s =>
        {
            s.Road = Road;
            // The first config sends three normal enemies, after a delay of 1 s and 2 s apart, and
            // carries a 20-second limit only in Time mode. The second sends two normal enemies and
            // then, after 4 s, one boss.
            s.MapSpawnConfig = new[]
            {
                new LevelSpawnConfig { MaximumTimeSeconds = mode == LevelConfig.LevelMode.Time ? 20 : 0, WaveConfig = new[] { Wave(Prefabs.NormalEnemy, 1, 2, 3) } },
                new LevelSpawnConfig { WaveConfig = new[] { Wave(Prefabs.NormalEnemy, 1, 2, 2), Wave(Prefabs.BossEnemy, 4, 1, 1) } },
            };
        });
    }

    /// <summary>
    /// Arguments come in the order delay, interval, number. Wave(e, 1, 2, 3) therefore means three
    /// of e, with DelaySeconds 1 and IntervalSeconds 2.
    /// </summary>
    static SpawnConfig Wave(GameObject enemy, int delay, int interval, int number)
    {
        return new SpawnConfig { Enemy = enemy, DelaySeconds = delay, IntervalSeconds = interval, Number = number };
    }

    static GameObject Camp(string name, float x, float y, int health, CultureToTower tower)
    {
        GameObject camp = Obj(name, null, x, y, Define.CultureZ, "Culture");
        Box(camp, 80, 80);
        // The sprite is chosen by the object's name, so Camp1 and Camp2 need sprites of those
        // names.
        Add<tk2dSprite>(camp, s => { s.SetSprite(name); s.size = new Vector2(80, 80); });
        Add<Hurtable>(camp, h => { h.Coin = 100; h.EXP = 20; h.MaxHealth = health; });
        Prefabs.BloodBar(camp, 60);
        Add<Culture>(camp, c => c.CultureToTowers = new[] { tower });
        return camp;
    }
}
