using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes as a player would, through its typed commands, with a saved game
/// of the tests' own.
/// </summary>
public static class World
{
    static bool ready;

    /// <summary>A new saved game, then the scene (through Start once, as the game begins).</summary>
    public static void Fresh(string scene = null)
    {
        if (!ready)
        {
            PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Program.Init(_ => { });
            ready = true;
        }
        GameCtrl.CloseCurrentLevel();
        Global.Reset();
        foreach (AchievementGroup g in Achievement.AchievementRule) Global.GlobalObj.MayGetAchievementLevel[g.Name] = 0;
        Global.GlobalObj.DailyRewardLastDate = DateTime.Now.Date;
        Time.timeScale = 1;
        HeartBar.OpenExchange = false;
        UnionSDK.Pays = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        if (Host.Find("/UnionSDKCallBack") == null) Load("Start");
        UnionSDKCallBackClz.UnionSDKCallbackObj = null;
        Host.Errors.Clear();
        if (scene != null) Load(scene);
    }

    public static void Load(string scene)
    {
        Host.LoadScene(scene);
        Program.Settle();
    }

    /// <summary>Loads a stage, closes its introductions and starts it.</summary>
    public static void Stage(int n)
    {
        Load(n.ToString());
        Begin();
    }

    /// <summary>Closes a loaded stage's introductions and starts it.</summary>
    public static void Begin()
    {
        while (Find("/TowerIntroduceDialog(Clone)") != null) { Click("/TowerIntroduceDialog(Clone)/TowerIntroduce(Clone)/Close"); Wait(0.1f); }
        Click("/StartTimerDialog(Clone)/StartTimer(Clone)/Start");
    }

    public static string Do(string command) { return Program.Run(command); }
    public static void Click(string path) { Assert.Equal("", Do("click " + path)); }
    public static void Tap(float x, float y) { Do("tap " + x + " " + y); }
    public static void Wait(float seconds) { Do("wait " + seconds); }
    public static GameObject Find(string path) { return Host.Find(path); }
    public static T Get<T>(string path) where T : class { return Find(path).GetComponent<T>(); }
    public static string Scene { get { return Application.loadedLevelName; } }
    public static int Coins { get { return GameCtrl.GameCtrlObj.Coins; } }
    public static string Sprite(string path) { return Get<tk2dBaseSprite>(path).spriteName; }

    /// <summary>The number that the row of digits name0, name1, ... under path shows.</summary>
    public static string Number(string path, string name)
    {
        Transform parent = Find(path).transform;
        return string.Concat(Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
            .Where(t => t.name.StartsWith(name) && t.name.Length > name.Length && char.IsDigit(t.name[name.Length]) && t.gameObject.activeSelf)
            .Select(t => t.GetComponent<tk2dSpriteAnimator>().CurrentFrame));
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; !condition(); t += Host.FrameSeconds)
        {
            Assert.True(t < seconds, "not within " + seconds + " s");
            Host.Frame();
        }
        Program.Settle();
    }
}
