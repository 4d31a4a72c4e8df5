using System;
using UnityEngine;

[Serializable]
public class RingScaleStep
{
    #region 公有变量
    /// <summary>
    /// 到达此步的时间（秒）
    /// </summary>
    public float Seconds;
    /// <summary>
    /// 此步的缩放，小于0时销毁
    /// </summary>
    public float Scale;
    #endregion
}
