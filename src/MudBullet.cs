/*
 * CannaBullet whose Hit slows enemy targets: it attaches a copy of BulletDebuff unless the enemy
 * already has a SpeedDownDebuff of equal or higher Level, and replaces one of lower Level.
 */
using UnityEngine;

public class MudBullet : CannaBullet
{
	public GameObject BulletDebuff;
	
	public override void Hit ()
	{
		// Non-enemy targets still took the base damage; they just get no slow.
		if (TargetHurtable.tag != "Enemy")
		{
			return;
		}
	
		GameObject go = null;
		for (int i = 0; i < TargetHurtable.transform.childCount; i++)
		{
			go = TargetHurtable.transform.GetChild(i).gameObject;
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
			go.transform.parent = TargetHurtable.transform;
			go.transform.localPosition = new Vector3(0, 0, Define.DebuffFloatZ);
		}
	}
}
