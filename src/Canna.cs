/*
 * Turret tower that turns its Img sprite toward a target at a capped rate and, once aimed with
 * Cooling at 1 or more, spawns an inactive CannaBullet at the muzzle. The bullet waits in
 * FiringBullet until the firing animation's completion callback, hooked up in Start, activates it.
 * Update returns early while that animation plays, so the pending bullet is not replaced.
 */
using UnityEngine;

public class Canna : Tower
{
	private GameObject FiringBullet;
	
	private int GunRadius;		// 炮台长度
	private int BulletRadius;	// 子弹半径
	
	// 每1秒炮台能转动的角度
	public float Palstance;
	
	void Start ()
	{
		base.Start();
		Animator.AnimationCompleted = FiringComplete;
		tk2dSprite sprite = Img.GetComponent<tk2dSprite>();
		Bounds bounds = sprite.CurrentSprite.GetBounds();
		// The cast applies before the division, so a height of 37.8 becomes 37 and then 37 / 2 =
		// 18 in integer math.
		GunRadius = (int)bounds.size.y / 2;
		sprite = TowerBullet.GetComponent<tk2dSprite>();
		bounds = sprite.CurrentSprite.GetBounds();
		BulletRadius = (int)bounds.size.y / 2;
	}
	
	void Update ()
	{
		base.Update();
		
		if (Animator.Playing)
		{
			return;
		}
		
		GameObject target = null;
		if (InRangeTarget.Contains(TargetHurtable) && TargetHurtable)
		{
			target = TargetHurtable;
		}
		else
		{
			int Distance = int.MaxValue;
			foreach (GameObject each in InRangeTarget)
			{
				if (!each)
				{
					continue;
				}
				if (each.tag != "Enemy")
				{
					continue;
				}
				Enemy EnemyCom = each.GetComponent<Enemy>();
				// Remaining path is the distance to the current waypoint plus every later road
				// segment, each truncated to int; 30 to the waypoint then segments of 50 and 40
				// gives 120, and the smallest total wins.
				int TempDistance = (int)Vector2.Distance(EnemyCom.transform.position, new Vector2(EnemyCom.Road[EnemyCom.CurrentPoint].x, EnemyCom.Road[EnemyCom.CurrentPoint].y));
				for (int i = EnemyCom.CurrentPoint; i < EnemyCom.Road.Length - 1; i++)
				{
					TempDistance +=  (int)Vector2.Distance(new Vector2(EnemyCom.Road[i].x, EnemyCom.Road[i].y), new Vector2(EnemyCom.Road[i + 1].x, EnemyCom.Road[i + 1].y));
				}
				if (TempDistance < Distance)
				{
					Distance = TempDistance;
					target = each;
				}
			}
		}
		
		if (target != null)
		{
			// 已瞄准目标则攻击，否则旋转
			Vector3 v1 = Img.up, v2 = target.transform.position - transform.position;
			v2.z = 0;
			float	angle = Vector2.Angle(v1, v2);
			// The sign of the cross product's z picks the turn direction: negative turns
			// clockwise, zero or positive counterclockwise.
			float multiple = Vector3.Cross(v1, v2).z;
			multiple = multiple < 0 ? -1 : 1;
			float FastAttack = 1;
			// Only the first child tagged FastAttackBuff counts, so several such buffs do not
			// stack.
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform tran = transform.GetChild(i);
				if (tran.tag == "FastAttackBuff")
				{
					FastAttack = tran.GetComponent<FastAttackBuff>().FastAttackRatio;
					break;
				}
			}
			
			float rotateAngle = Palstance * Time.deltaTime * FastAttack;
			// With Palstance 180, a 0.02 s frame and ratio 1 the step is 3.6 degrees, so a 10
			// degree gap takes two partial turns and then a snap, with a possible shot, on the
			// third frame.
			if ( rotateAngle < angle)
			{
				rotateAngle = multiple * rotateAngle;
				Img.Rotate(new Vector3(0, 0, rotateAngle));
			}
			else
			{
				// 已瞄准目标
				rotateAngle = multiple * angle;
				Img.Rotate(new Vector3(0, 0, rotateAngle));
				if (Cooling >= 1)
				{
					Cooling = 0;
					Animator.Play();
					FiringBullet = Instantiate(TowerBullet) as GameObject;
					FiringBullet.SetActive(false);
					CannaBullet Bullet = FiringBullet.GetComponent<CannaBullet>();
					Bullet.TargetHurtable = target.gameObject;
					// The target's position is copied once, so the bullet flies to where the
					// target stood at firing time.
					Bullet.Target = new Vector3(target.transform.position.x, target.transform.position.y, Bullet.transform.position.z);
			
					v1 = new Vector3(transform.position.x, transform.position.y, Bullet.transform.position.z);
					// Starts the bullet at the tower centre and pushes it GunRadius + BulletRadius
					// toward the target so it appears at the barrel tip.
					Bullet.transform.position = Vector3.MoveTowards(v1, Bullet.Target, GunRadius + BulletRadius);
					if (Global.GlobalObj.Effect)
					{
						AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
					}
				}
			}
		}
	}

	private void FiringComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip)
	{
		FiringBullet.SetActive(true);
	}
}
