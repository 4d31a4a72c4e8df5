/*
 * Once cooled, and with at least one enemy within FireRange, damages everything close enough at
 * once. It calls Hit on each victim so that subclasses can add effects, then spawns TowerBullet at
 * the tower.
 */
using UnityEngine;

public class Pumpkin : Tower {

	public float HurtValue;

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
		bool HaveTarget = false;
		if(InRangeTarget.Contains(TargetHurtable) && TargetHurtable)
		{
			HaveTarget = true;
		}
		else
		{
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
				if(Vector2.Distance(this.transform.position,t.transform.position)<=FireRange)
				{
					HaveTarget = true;
					break;
				}
			}
		}
		if(HaveTarget)
		{
			Cooling = 0;
			// The damage pass does not filter by tag; it hits every object in InRangeTarget within
			// FireRange.
			foreach(var t in InRangeTarget)
			{
				if(!t)
				{
					continue;
				}
				if(Vector2.Distance(this.transform.position,t.transform.position)<=FireRange)
				{
					Hurtable enemy = t.GetComponent<Hurtable>();
					enemy.Hurt(HurtValue);
					Hit(enemy);
				}
			}
			Cooling = 0;
			GameObject bullet = (GameObject)Instantiate(TowerBullet);
			bullet.transform.position = this.transform.position;
			if(Global.GlobalObj.Effect)
				AudioSource.PlayClipAtPoint(Shot, Vector3.zero);

		}
	}

	/// <summary>
	/// Empty hook called after each damage; MoonShadow overrides it.
	/// </summary>
	public virtual void Hit(Hurtable enemy)
	{

	}
}
