/*
 * A Pumpkin variant whose Hit gives each struck enemy the BulletDebuff slowdown. Only the first
 * SpeedDownDebuff child is checked: a weaker one is destroyed and replaced, while an equal or
 * stronger one is left alone.
 */
using UnityEngine;

public class MoonShadow : Pumpkin {

	public GameObject BulletDebuff;

	public override void Hit (Hurtable hurtable)
	{
		if(hurtable.tag != "Enemy")
		{
			return;
		}
		GameObject g = null;
		for(int i=0;i<hurtable.transform.childCount;i++)
		{			
			g = hurtable.transform.GetChild(i).gameObject;
			if(g.tag != "SpeedDownDebuff")
			{
				g = null;
				continue;
			}
			SpeedDownDebuff tempSpeedDownDebuff = g.GetComponent<SpeedDownDebuff>();
			if(tempSpeedDownDebuff.Level >= BulletDebuff.GetComponent<SpeedDownDebuff>().Level)
				{break;}
			else
			{
				Destroy(g);g = null;break;
			}
		}
		// g is null here if no debuff child was found or if a weaker one was just destroyed.
		if(g == null)
		{
			g = (GameObject)Instantiate(BulletDebuff);
			g.transform.parent = hurtable.transform;
			g.transform.localPosition = new Vector3(0, 0, Define.DebuffFloatZ);
		}
	}
}
