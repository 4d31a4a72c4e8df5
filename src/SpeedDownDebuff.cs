/*
 * Slow debuff whose Level decides whether a bullet replaces it.
 */
using UnityEngine;

public class SpeedDownDebuff : Buff
{
	public float SpeedDownCoefficient;
}
