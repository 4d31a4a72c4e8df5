using System;
using UnityEngine;

/// <summary>
/// Inspector entry pairing a tower prefab with the integer world position where a destroyed camp
/// places it.
/// </summary>
[Serializable]
public class CultureToTower
{
    #region 公有变量
    /// <summary>
    /// 塔的X坐标
    /// </summary>
    public int X;
    /// <summary>
    /// Y
    /// </summary>
    public int Y;
    /// <summary>
    /// 塔的样子
    /// </summary>
    public GameObject Tower;
    #endregion
}
