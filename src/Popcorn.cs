/*
 * Once cooled, lobs one bullet at the selected target when it is in range, otherwise at the enemy
 * with the least road left, and plays the tower animation.
 */
using UnityEngine;

public class Popcorn : Tower {

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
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
			// each truncated to int.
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
			Animator.Play();
			GameObject bullet = (GameObject)Instantiate(TowerBullet);

			Bullet popcornBullet = bullet.GetComponent<Bullet>();
			// The bullet's Target is the enemy's current position itself, kept at the bullet
			// prefab's depth.
			popcornBullet.Target = new Vector3(target.transform.position.x,target.transform.position.y,popcornBullet.transform.position.z);
			popcornBullet.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,popcornBullet.transform.position.z);

			if(Global.GlobalObj.Effect)
				AudioSource.PlayClipAtPoint(Shot, Vector3.zero);

		}
	}
}
