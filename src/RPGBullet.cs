/*
 * Hurts every Hurtable it passes through on the way to Target; on arrival, if HitTarget is set,
 * its first child is released as a standalone object.
 */
using UnityEngine;

public class RPGBullet : Bullet
{
	internal bool HitTarget;
	
	void Update ()
	{
		if (transform.position == Target)
		{
			if (HitTarget)
			{
				GameObject go = transform.GetChild(0).gameObject;
				go.SetActive(true);
				// Unparenting first keeps the child alive when the bullet is destroyed.
				go.transform.parent = null;
			}
			Destroy(this.gameObject);
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Hurtable Hurtable = other.GetComponent<Hurtable>();
		if (Hurtable == null)
		{
			return;
		}
		Hurtable.Hurt(HurtValue);
	}
}
