/*
 * Energy orb that scales in over 0.6 s and shows its light child from 0.8 s. From 1.6 to 2 s it
 * shrinks, fades and flies to the root object EndHealth; after 2 s it adds SupplyValue to that
 * End's Health and destroys itself.
 */
using UnityEngine;

public class SupplyEnergy : MonoBehaviour
{
	private float Timer = 0;
	private GameObject Light;
	private tk2dSprite Sprite;
	private Vector3 Target;
	private float Speed;
	private End  Health;
	internal byte SupplyValue;
	

	void Start ()
	{
		transform.localScale = new Vector3(0, 0, 1);
		Light = transform.GetChild(0).gameObject;
		Sprite = GetComponent<tk2dSprite>();
		Transform t = transform.Find("/EndHealth");
		Target = new Vector3(t.position.x, t.position.y, transform.position.z);
		// Speed covers the start distance in the 0.4 s flight phase: 200 units gives 500 per
		// second.
		Speed = Vector2.Distance(t.position, transform.position) / 0.4f;	
		Health = t.GetComponent<End>();
	}
	
	void Update ()
	{
		Timer += Time.deltaTime;
		
		if (Timer <= 0.6f)
		{
			float rate = Timer / 0.6f;
			transform.localScale = new Vector3(rate, rate, 1);
		}
		else if (Timer > 0.6f && Timer <= 0.8f)
		{
			transform.localScale = Vector3.one;
		}
		else if (Timer > 0.8f && Timer <= 1.6f)
		{
			if (!Light.activeSelf)
			{
				Light.SetActive(true);
			}
		}
		else if (Timer > 1.6f && Timer <= 2)
		{
			float rate = (2 - Timer) / 0.4f;
			transform.localScale = new Vector3(rate, rate, 1);
			Sprite.color = new Color(1, 1, 1, rate);
			transform.position = Vector3.MoveTowards(transform.position, Target, Time.deltaTime * Speed);
		}
		else if (Timer > 2)
		{
			Health.Health += SupplyValue;
			Destroy(this.gameObject);
		}
	}
}
