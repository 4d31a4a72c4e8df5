using UnityEngine;

// 增幅术：伤害增幅
public class DamageUpBuff : Buff
{
	/// <summary>
	/// Multiplier on the damage of the hero that carries it; CaiDao applies it to each hit.
	/// </summary>
	public float DamageUpRatio;
}
