/*
 * Turns the tower image toward a target at a capped angular speed and, once aimed and cooled,
 * plays the firing animation. The bolts are spawned only when tk2d reports that the animation has
 * completed. Update stores TargetPos when the animation starts and FiringComplete reads it, so the
 * shots aim where the enemy was at that moment.
 */
using UnityEngine;

public class Crossbow : Tower {

	public int BulletNumber;
	public int AngleInterval;
	private Vector3 TargetPos;
	public float Palstance;
	// Use this for initialization
	void Start () {
		base.Start();
		// Shots are spawned at the end of the firing clip. Animator is set in Tower.Start, so
		// base.Start must run before this line.
		Animator.AnimationCompleted = FiringComplete;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
		// While the firing clip plays, the tower neither turns nor starts another shot.
		if(Animator.Playing)
		{
			return;
		}
		GameObject target = null;
		if(InRangeTarget.Contains(TargetHurtable) && TargetHurtable)
		{
			target = TargetHurtable;
		}
		else
		{
			// Without a usable selected target, picks the enemy with the least road left: the
			// distance to its current waypoint plus every later segment, each truncated to int.
			// Ties keep the first enemy found.
			int minDistance = int.MaxValue;
			foreach(var t in InRangeTarget)
			{
				if(!t)
				{
					continue;
				}
				if(t.tag!="Enemy")
				{
					continue;
				}
				Enemy enemy = t.GetComponent<Enemy>();
				int distance = (int)Vector2.Distance(enemy.transform.position,new Vector2(enemy.Road[enemy.CurrentPoint].x,enemy.Road[enemy.CurrentPoint].y));
				for(int i = enemy.CurrentPoint;i<enemy.Road.Length-1;i++)
				{
					distance+=(int)Vector2.Distance(new Vector2(enemy.Road[i].x,enemy.Road[i].y),new Vector2(enemy.Road[i+1].x,enemy.Road[i+1].y));
				}
				if(distance<minDistance)
				{
					minDistance = distance;
					target = t;
				}
			}
		}
		if(target!=null)
		{
			Vector3 v1 = Img.up;
			Vector3 v2 =  target.transform.position- this.transform.position;
			v2.z = 0;
			float J = Vector2.Angle(v1,v2);
			float C = Vector3.Cross(v1,v2).z;
			C = C<0 ? -1 : 1;
			float r = 1;
			for(int i = 0;i<this.transform.childCount;i++)
			{
				Transform c = this.transform.GetChild(i);
				if(c.tag=="FastAttackBuff")
				{
					r = c.GetComponent<FastAttackBuff>().FastAttackRatio;
					break;
				}
			}
			// This is the turn step for the frame in degrees. For example, Palstance 180 at
			// deltaTime 0.02 with no buff gives 3.6. If the remaining angle J is larger, only that
			// step is taken; otherwise the image snaps onto the target and may fire.
			float A = Palstance*Time.deltaTime*r;
			if(A < J)
			{
				A = C*A;
				Img.Rotate(new Vector3(0,0,A));
			}
			else
			{
				A = C*J;
				Img.Rotate(new Vector3(0,0,A));
				if(Cooling>=1)
				{
					Cooling = 0;
					Animator.Play();
					TargetPos = new Vector3(target.transform.position.x,target.transform.position.y,TowerBullet.transform.position.z);
				}
			}
		}
	}
	
	void FiringComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip animationClip)
	{
		// BulletNumber selects the spread: one bolt, a pair at plus and minus AngleInterval/2, or
		// three at minus, zero and plus AngleInterval. Any other value spawns nothing but still
		// plays the sound.
		if(BulletNumber==1)
		{
			GameObject bullet = (GameObject)Instantiate(TowerBullet);
			Bullet bulletScr = bullet.GetComponent<Bullet>();
			Vector3 v1 = new Vector3(this.transform.position.x,this.transform.position.y,bulletScr.transform.position.z);
			Vector3 v2 =  TargetPos - v1;
			// The bolt heads for a point DiagonalLength past the tower along the aim line, not for
			// the enemy itself.
			bulletScr.Target = v2.normalized*Define.DiagonalLength + v1;
			bulletScr.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,bulletScr.transform.position.z);
			v1=bulletScr.transform.up;
			float A = Vector2.Angle(v1,v2);
			float C = Vector3.Cross(v1,v2).z;
			C = C<0 ? -1 : 1;
			bulletScr.transform.rotation = Quaternion.Euler(new Vector3(0,0,A*C));
		}
		else if(BulletNumber==2)
		{
			Vector3 v1 = new Vector3(this.transform.position.x,this.transform.position.y,TargetPos.z);
			for(int i=-1;i<2;i+=2)
			{
				GameObject bullet = (GameObject)Instantiate(TowerBullet);
				Bullet bulletScr = bullet.GetComponent<Bullet>();
				Vector3 v2 = bulletScr.transform.up;
				// The offset is added to the unsigned angle before the sign is applied, so the
				// pair stays symmetric around the aim line. With AngleInterval 20, the bolts sit
				// 10 degrees to each side.
				float A = Vector2.Angle(v2, (TargetPos - v1))+i*AngleInterval/2f;
				float C = Vector3.Cross(v2, (TargetPos - v1)).z;
				C = C<0 ? -1 : 1;
				bulletScr.transform.rotation = Quaternion.Euler(new Vector3(0,0,A*C));
				Vector3 v3 = bulletScr.transform.up*Define.DiagonalLength + v1;
				// Each bolt's Target lies DiagonalLength along its own rotated heading.
				bulletScr.Target = (v3 - v1).normalized*Define.DiagonalLength + v1;
				bulletScr.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,bulletScr.transform.position.z);
			}
		}
		else if(BulletNumber==3)
		{
			Vector3 v1 = new Vector3(this.transform.position.x,this.transform.position.y,TargetPos.z);
			for(int i=-1;i<2;i++)
			{
				GameObject bullet = (GameObject)Instantiate(TowerBullet);
				Bullet bulletScr = bullet.GetComponent<Bullet>();
				Vector3 v2 = bulletScr.transform.up;
				float A = Vector2.Angle(v2, (TargetPos - v1))+i*AngleInterval;
				float C = Vector3.Cross(v2, (TargetPos - v1)).z;
				C = C<0 ? -1 : 1;
				bulletScr.transform.rotation = Quaternion.Euler(new Vector3(0,0,A*C));
				Vector3 v3 = bulletScr.transform.up*Define.DiagonalLength + v1;
				bulletScr.Target = (v3 - v1).normalized*Define.DiagonalLength + v1;
				bulletScr.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,bulletScr.transform.position.z);
			}
		}


		if(Global.GlobalObj.Effect)
			AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
	}
}
