/*
 * Holds the whole player save as one static instance, serialised with Json.NET to the PlayerPrefs
 * key Save. The static constructor loads it on first use and falls back to defaults when the save
 * is missing or cannot be parsed; Save writes it back and Reset replaces it while keeping the
 * sound settings. Tick and UseHeart run hearts that regenerate over time up to
 * Define.InitialHearts.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using Newtonsoft.Json;

public class Global {
  public int Diamonds;
  public int Hearts;

  public int SellTower;
  public int BuildTower;
  public int LevelupTower;
  
  public int KillEnemy;
  public int KillBoss;
  public int KillCulture;

  public int GetCoin;
  public int GetDiamond;

  public int GetGoldRabbitAward;
  public int GetCleanCultureAward;
  public int GetColorDiamondAward;

  public Dictionary<String, int> MayGetAchievementLevel;

  public Dictionary<ushort, LevelSaveData> LevelSaveDataDict;

  public EAvatar SelectedAvatar;
  public int[] AvatarEXP;
  /// <summary>
  /// Indexed by EAvatar and then skill slot 0 or 1; each value is the remaining uses of that skill.
  /// </summary>
  public int[][] SkillNumber;

  public DateTime DailyRewardLastDate;
  public byte DailyRewardDays;

  public bool InfiniteHearts;
  public DateTime LastGetHeartTime;

  public HashSet<String> TowerExhibit;

  public bool Music, Effect;

  public static Global GlobalObj;

  /// <summary>
  /// Json.NET builds through this constructor, so defaults are set first and saved fields overwrite
  /// them; fields absent from the JSON keep these defaults.
  /// </summary>
  [JsonConstructor]
  private Global() {
    Diamonds = Define.InitialDiamonds;
    Hearts = Define.InitialHearts;

    MayGetAchievementLevel = new Dictionary<String, int>();

    LevelSaveDataDict = new Dictionary<ushort, LevelSaveData>();

    AvatarEXP = new int[(int)EAvatar.End];
    SkillNumber = new int[(int)EAvatar.End][];
    for (int i = 0; i < (int)EAvatar.End; i++) {
      SkillNumber[i] = new int[2];
      for (int j = 0; j < 2; j++) {
        SkillNumber[i][j] = Define.InitialSkills;
      }
    }

    // MinValue makes the first map visit count as a new day for the daily reward.
    DailyRewardLastDate = DateTime.MinValue.Date;

    LastGetHeartTime = DateTime.Now;

    TowerExhibit = new HashSet<String>();

    Music = true;
    Effect = true;
  }

  static Global() {
    UnityEngine.Random.seed = Environment.TickCount;
    // A missing or unparsable save leaves GlobalObj null or throws; either way a fresh default
    // instance is used.
    try {
      String JsonString = PlayerPrefs.GetString("Save");
      GlobalObj = JsonConvert.DeserializeObject<Global>(JsonString);
    } catch (Exception) {
    }
    
    if (GlobalObj == null) {
      GlobalObj = new Global();
    }
  }

  public static void Save() {
    String JsonString = JsonConvert.SerializeObject(GlobalObj);
    PlayerPrefs.SetString("Save", JsonString);
    PlayerPrefs.Save();
  }

  public static void Reset() {
    bool Music = GlobalObj.Music;
    bool Effect = GlobalObj.Effect;

    GlobalObj = new Global();

    GlobalObj.Music = Music;
    GlobalObj.Effect = Effect;

    Save();
  }

  public static void Tick() {
    if (GlobalObj.Hearts < Define.InitialHearts) {
      // Whole intervals elapsed since LastGetHeartTime become hearts. With a 600 s interval, 1500
      // s gives 2 hearts, and unless that fills the cap the clock is set to 300 s ago so the
      // partial interval carries over.
      int RecoverHeart = (int)(DateTime.Now - GlobalObj.LastGetHeartTime).TotalSeconds / Define.RecoverHeartIntervalSeconds;
      if (RecoverHeart > 0) {
        GlobalObj.Hearts += RecoverHeart;
        if (GlobalObj.Hearts >= Define.InitialHearts) {
          GlobalObj.Hearts = Define.InitialHearts;
          GlobalObj.LastGetHeartTime = DateTime.Now;
        } else { 
          GlobalObj.LastGetHeartTime = DateTime.Now - TimeSpan.FromSeconds((DateTime.Now - GlobalObj.LastGetHeartTime).TotalSeconds % Define.RecoverHeartIntervalSeconds);
        }
        Save();
      }
    } else {
      // At full hearts the clock tracks now, so regeneration counts from when a heart is first
      // spent.
      GlobalObj.LastGetHeartTime = DateTime.Now;
    }
  }

  public static void UseHeart() {
    if (GlobalObj.Hearts > 0) {
      // Spending from a full stack starts the regeneration clock; the save is written even when no
      // heart was left.
      if (GlobalObj.Hearts == Define.InitialHearts) {
        GlobalObj.LastGetHeartTime = DateTime.Now;
      }      
      GlobalObj.Hearts--;
    }
    Save();
  } 
}
