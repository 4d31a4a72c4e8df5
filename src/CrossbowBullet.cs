/*
 * Flies to Target and vanishes there, but on touching any collider with a Hurtable it deals
 * damage, destroys itself and attaches a copy of BulletDebuff unless the victim already has a
 * HurtDebuff of equal or higher Level.
 */
using UnityEngine;

public class CrossbowBullet : Bullet
{
	public GameObject BulletDebuff;
	
	private void Update()
	{
		if (transform.position == Target)
		{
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
		Destroy(this.gameObject);
		
		GameObject go = null;
		// Only the first HurtDebuff child is checked: a lower-level one is destroyed and replaced,
		// otherwise go stays set and nothing is added.
		for (int i = 0; i < Hurtable.transform.childCount; i++)
		{
			go = Hurtable.transform.GetChild(i).gameObject;
			if (go.tag != "HurtDebuff")
			{
				go = null;
			}
			else
			{
				HurtDebuff C = go.GetComponent<HurtDebuff>();
				if (C.Level >= BulletDebuff.GetComponent<HurtDebuff>().Level)
				{
					break;
				}
				else
				{
					Destroy(go);
					go = null;
					break;
				}
			}
		}
		if (go == null)
		{
			go = Instantiate(BulletDebuff) as GameObject;
			go.transform.parent = Hurtable.transform;
			go.transform.localPosition = new Vector3(0, 0, Define.DebuffFloatZ);
		}
	}
}
