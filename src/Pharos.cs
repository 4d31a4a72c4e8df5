/*
 * Once cooled, fires one bullet at the selected target when it is in range, otherwise at the enemy
 * with the least road left. The bullet is spawned at the tower and rotated to face the target,
 * with no turning of the tower or animation.
 */
using UnityEngine;

public class Pharos : Tower {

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
			// each truncated to int. The smallest value wins, and ties keep the first enemy.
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
			bullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,bullet.transform.position.z);
			Vector3 v1 = Vector3.up;
			v1.z = 0;
			Vector3 v2 =  target.transform.position- this.transform.position;
			v2.z = 0;
			float A = Vector2.Angle(v1,v2);
			float C = Vector3.Cross(v1,v2).z;
			C = C<0 ? -1 : 1;
			// Only the rotation is set here: the signed angle from world up turns the bullet's up
			// axis toward the target.
			bullet.transform.rotation = Quaternion.Euler(new Vector3(0,0,A*C));
			if(Global.GlobalObj.Effect)
				AudioSource.PlayClipAtPoint(Shot, Vector3.zero);
		}
	}
}
