using UnityEngine;

// 增幅术：伤害增幅
public class DamageUpBuff : Buff
{
	/// <summary>
	/// Multiplier read by code that is not shown here.
	/// </summary>
	public float DamageUpRatio;
}
