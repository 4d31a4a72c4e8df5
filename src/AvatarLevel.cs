/*
 * Plain serializable record of three integer fields for one level.
 */
using UnityEngine;
using System;

[Serializable]
public class AvatarLevel  {
	public int EXP;
	public int HurtValue ;
	public int SkillLevel;

}
