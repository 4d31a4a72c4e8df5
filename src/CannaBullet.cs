/*
 * Moves in a straight line to a fixed Target point; on arrival it damages TargetHurtable and calls
 * Hit only if that object still exists, then destroys itself.
 */
using UnityEngine;

public class CannaBullet : Bullet
{
	internal GameObject TargetHurtable;
	
	private void Update()
	{
		if (transform.position == Target)
		{
			if (TargetHurtable)
			{
				Hurtable Hurtable = TargetHurtable.GetComponent<Hurtable>();
				Hurtable.Hurt(HurtValue);
				Hit();
			}
			Destroy(this.gameObject);
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
		}
	}
	
	public virtual void Hit()
	{
		
	}
}
