/*
 * Per-level saved results: mission completion flags, award tier and a clear-award flag.
 */
using UnityEngine;

public class LevelSaveData {
  public bool ClearAward;
  public bool[] MissionStatus = new bool[3];
  public LevelAward Award;
}
