/*
 * Avatar that fires CannaBullets and has two skills. Attack spawns the bullet inactive at an
 * offset chosen by Direction and stores it in FiringBullet, and the attack animation's trigger
 * activates it. Each skill uses up one charge in Global's SkillNumber, spawns its effect prefab
 * configured from SkillData at SkillLevel, starts its cooldown and disables its button.
 */
using UnityEngine;

public class TangTang : Avatar
{
	private GameObject FiringBullet;
	
	public Vector2[] BallPosition;
	
	protected override void Attack (GameObject target)
	{
		Status = AvatarStatus.Attacking;
		Cooling = 0;
		Animator.Play(AttackAniClip[Direction]);
		FiringBullet = Instantiate(TowerBullet) as GameObject;
		FiringBullet.SetActive(false);
		CannaBullet Bullet = FiringBullet.GetComponent<CannaBullet>();
		Bullet.TargetHurtable = target.gameObject;
		Bullet.Target = new Vector3(target.transform.position.x, target.transform.position.y, Bullet.transform.position.z);
		Bullet.HurtValue = HurtValue;
		
		// BallPosition needs an entry for each Direction; the Vector2 cast drops z, which is then
		// taken from the bullet prefab.
		Vector3 V3 = (Vector2)transform.position + BallPosition[Direction];
		V3.z = Bullet.transform.position.z;
		Bullet.transform.position = V3;
		if (Global.GlobalObj.Effect)
		{
			AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
		}
	}
	
	protected override void AttackingTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip, int trigger)
	{
		FiringBullet.SetActive(true);
	}

	
	// 技能1 传送能量
	protected override void OnSkill1Clicked ()
	{
		Global.GlobalObj.SkillNumber[(int)EAvatar.TangTang][0]--;
		GameObject go = Instantiate(Skill[0]) as GameObject;
		go.GetComponent<SupplyEnergy>().SupplyValue = (byte)SkillData[SkillLevel].Skill1;
		SkillCoolingDown[0] = SkillCoolingDownTime[0];
		SkillButton[0].enabled = false;
	}
	
	// 技能2 减速当前场景的敌人
	protected override void OnSkill2Clicked ()
	{
		Global.GlobalObj.SkillNumber[(int)EAvatar.TangTang][1]--;
		GameObject go = Instantiate(Skill[1]) as GameObject;
		go.GetComponent<StopEnemy>().LiveTime = SkillData[SkillLevel].Skill2;
		SkillCoolingDown[1] = SkillCoolingDownTime[1];
		SkillButton[1].enabled = false;
	}
}
