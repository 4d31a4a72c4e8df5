using UnityEngine;
using System.Xml.Serialization;
/// <summary>
/// Plain int fields start at zero and are never range-checked, so negatives pass.
/// </summary>
public class test
{
/// <summary>
/// 钻石
/// </summary>
public int Diamond;
/// <summary>
/// 出售枪
/// </summary>
 public int SellGun;
/// <summary>
/// 生产枪
/// </summary>
 public int BuildGun;
/// <summary>
/// 升级枪
/// </summary>
 public int LevelupGun;

}
