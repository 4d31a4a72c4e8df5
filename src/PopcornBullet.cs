/*
 * Flies to Target, then leaves a Sputtering copy at the arrival point and destroys itself; it
 * deals no damage itself.
 */
using UnityEngine;

public class PopcornBullet : Bullet
{
	public GameObject Sputtering;
	
	void Update ()
	{
		if (transform.position == Target)
		{
			GameObject go = Instantiate(Sputtering) as GameObject;
			go.transform.position = transform.position;
			Destroy(this.gameObject);
		}
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
		}
	}
}
