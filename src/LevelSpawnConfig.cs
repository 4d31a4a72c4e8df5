/*
 * Serializable wave list for one level plus a time limit that Spawn honours only when positive.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelSpawnConfig
{
    #region 公有变量
    public SpawnConfig[] WaveConfig;

    public int MaximumTimeSeconds;
    #endregion
}
