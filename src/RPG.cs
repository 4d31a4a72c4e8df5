/*
 * Turns the tower image toward a target at a capped angular speed, as Crossbow does, but fires its
 * rocket straight from Update once aimed and cooled. With a selection set, the rocket aims at the
 * target's exact position and is flagged HitTarget. Otherwise it flies DiagonalLength along the
 * aim line.
 */
using UnityEngine;

public class RPG : Tower {
	

	public float Palstance;
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();

		// There is no cooldown check before aiming, so the image keeps tracking while cooling.
		GameObject target = null;
		if(InRangeTarget.Contains(TargetHurtable) && TargetHurtable)
		{
			target = TargetHurtable;
		}
		else
		{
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
			Vector3 v2 =  (target.transform.position- this.transform.position);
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
			// For example, Palstance 90 at deltaTime 0.02 turns 1.8 degrees a frame until the
			// remaining angle is smaller. Then the image snaps onto the target and may fire.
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

					GameObject bullet = (GameObject)Instantiate(TowerBullet);
					RPGBullet rpgBullet = bullet.GetComponent<RPGBullet>();
					v1 = new Vector3(this.transform.position.x,this.transform.position.y,rpgBullet.transform.position.z);
					v2 = new Vector3(target.transform.position.x,target.transform.position.y,rpgBullet.transform.position.z);

					// Any non-null selection takes this branch, including one that is out of range
					// and was replaced by the least-road enemy. The rocket then aims at the chosen
					// target's position.
					if(TargetHurtable!=null)
					{
						rpgBullet.Target = v2;
						rpgBullet.HitTarget = true;
					}
					else
					{
						rpgBullet.Target = (v2 - v1).normalized*Define.DiagonalLength + v1;
					}
					rpgBullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,rpgBullet.transform.position.z);
					// The flat offset is used so that the rocket's rotation matches the aim line.
					v2 = v2 - v1;
					v1=rpgBullet.transform.up;
					A = Vector2.Angle(v1,v2);
					C = Vector3.Cross(v1,v2).z;
					C = C<0 ? -1 : 1;
					rpgBullet.transform.rotation = Quaternion.Euler(new Vector3(0,0,A*C));
					if(Global.GlobalObj.Effect)
						AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
				}
			}
		}
	}
}
