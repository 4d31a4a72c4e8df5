/*
 * Once cooled, fires one WindmillBullet toward the selected target when it is in range, otherwise
 * toward the enemy with the least road left. The bullet aims at a point DiagonalLength past the
 * tower along that line.
 */
using UnityEngine;

public class Windmill : Tower {

	// Update is called once per frame
	void Update () {
		base.Update();
		if(Cooling<1)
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
			// Remaining road is the distance to the current waypoint plus every later segment,
			// each truncated to int. Ties keep the first enemy found.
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
			Cooling = 0;
			GameObject bullet = (GameObject)Instantiate(TowerBullet);
			WindmillBullet windmillBullet = bullet.GetComponent<WindmillBullet>();
			Vector3 v1 = new Vector3(this.transform.position.x,this.transform.position.y,windmillBullet.transform.position.z);
			// Both points share the bullet prefab's z, so the direction is flat and normalizing it
			// gives a unit step in the plane.
			Vector3 v2 =  new Vector3(target.transform.position.x,target.transform.position.y,windmillBullet.transform.position.z) - v1;
			windmillBullet.Target = v2.normalized*Define.DiagonalLength + v1;
			windmillBullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,windmillBullet.transform.position.z);
			if(Global.GlobalObj.Effect)
				AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
		}
	}
}
