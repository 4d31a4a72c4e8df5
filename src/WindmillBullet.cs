/*
 * Flies to Target and vanishes there, passing through whatever it touches. Each Hurtable entered
 * is damaged, and an Enemy also gets a BulletDebuff copy unless it already has a SpeedDownDebuff
 * of equal or higher Level.
 */
using UnityEngine;

public class WindmillBullet : Bullet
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
		if (Hurtable.tag != "Enemy")
		{
			return;
		}
		GameObject go = null;
		// Only the first SpeedDownDebuff child is checked; go is left non-null only when that one
		// is kept, otherwise a new one is added.
		for (int i = 0; i < Hurtable.transform.childCount; i++)
		{
			go = Hurtable.transform.GetChild(i).gameObject;
			if (go.tag != "SpeedDownDebuff")
			{
				go = null;
			}
			else
			{
				SpeedDownDebuff C = go.GetComponent<SpeedDownDebuff>();
				if (C.Level >= BulletDebuff.GetComponent<SpeedDownDebuff>().Level)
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
