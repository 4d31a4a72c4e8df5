/*
 * Buff holding the ratio Canna multiplies into its per-frame turning step.
 */
using UnityEngine;

// 增幅术：攻速增幅
public class FastAttackBuff : Buff
{
	public float FastAttackRatio;
}
